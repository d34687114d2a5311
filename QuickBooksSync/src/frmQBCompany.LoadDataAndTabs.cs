/*
 * Event handlers for a QuickBooks company form. Load Data looks at the selected tab page and fills
 * the grid for that page. While it loads, a progress dialog runs on a separate thread, and the
 * user is told when the grid comes back empty. Three check-all boxes copy their state into the
 * select column of every row of one grid. A row of labels acts as a tab strip: each label selects
 * a page by index and highlights itself. The branches in btnLoadData_Click depend on that index
 * mapping (3 to 7).
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace QuickBooksSync
{
    public partial class frmQBCompany : Form
    {
        /// <summary>
        /// Control.Select() makes the combo box the active control again after every text change,
        /// so focus stays on it while the user types.
        /// </summary>
        private void ddlServiceExpAcc_TextChanged(object sender, EventArgs e)
        {
            ddlServiceExpAcc.Select();
        }

        /// <summary>
        /// Only the page indices 3 through 7 load anything. If _CompanyID is positive but
        /// _IsConnectQB is false, or another page is selected, the click does nothing. The prompt
        /// below appears only when _CompanyID is zero or negative.
        /// </summary>
        private void btnLoadData_Click(object sender, EventArgs e)
        {
            try
            {
                if (_CompanyID > 0)
                {
                    if (_IsConnectQB)
                    {
                        // Each branch follows the same order: set the progress label, start
                        // ShowProgress on a new thread, fill the grid on the UI thread, call
                        // progress.ExitDialog, then check for zero rows.
                        if (tabQBCompany.SelectedIndex == 3)  // elrotix customers
                        {
                            try
                            {
                                // The label text is set before the thread starts, so the dialog
                                // shows it as soon as it opens. If starting the thread throws, the
                                // empty catch swallows it and loading still goes ahead.
                                progress.label1.Text = "Loading data ..";
                                System.Threading.Thread t = new System.Threading.Thread(ShowProgress);
                                t.Start();
                            }
                            catch { }
                            // The grid's RowCount is only checked after this call returns, so a
                            // zero count is reported as "not found" whatever the reason the grid
                            // is empty.
                            PopulateSFCustomers();
                            progress.ExitDialog();

                            if (dgvCustomer.RowCount == 0)
                            {
                                MessageBox.Show("Cannot find customers.", "ElroTix QuickBooks Integration", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        else if (tabQBCompany.SelectedIndex == 4) // elrotix Items
                        {
                            try
                            {
                                progress.label1.Text = "Loading data ..";
                                System.Threading.Thread t = new System.Threading.Thread(ShowProgress);
                                t.Start();
                            }
                            catch { }
                            // Same pattern as the customer branch; dgvItems is the grid checked
                            // afterwards.
                            PopulateSFItems();
                            progress.ExitDialog();

                            if (dgvItems.RowCount == 0)
                            {
                                MessageBox.Show("Cannot find items.", "ElroTix QuickBooks Integration", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        else if (tabQBCompany.SelectedIndex == 5)  //qb customers
                        {
                            try
                            {
                                progress.label1.Text = "Loading data ..";
                                System.Threading.Thread t = new System.Threading.Thread(ShowProgress);
                                t.Start();
                            }
                            catch { }
                            // Page 5 is the page lblUploadCustomertoElroTix_Click selects, and
                            // dgvQBCustomer is the grid checked here.
                            PopulateQBCustomers();
                            progress.ExitDialog();

                            if (dgvQBCustomer.RowCount == 0)
                            {
                                MessageBox.Show("Cannot find customers in QuickBooks.", "ElroTix QuickBooks Integration", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }

                        }
                        else if (tabQBCompany.SelectedIndex == 6)  //qb items
                        {
                            try
                            {
                                progress.label1.Text = "Loading data ..";
                                System.Threading.Thread t = new System.Threading.Thread(ShowProgress);
                                t.Start();
                            }
                            catch { }
                            // Page 6 is the page lblUploadItemstoElroTix_Click selects; dgvQBItems
                            // is checked afterwards.
                            PopulateQBItems();
                            progress.ExitDialog();

                            if (dgvQBItems.RowCount == 0)
                            {
                                MessageBox.Show("Cannot find items in QuickBooks.", "ElroTix QuickBooks Integration", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        else if (tabQBCompany.SelectedIndex == 7) // Sync Customer notes to SF
                        {
                            try
                            {
                                progress.label1.Text = "Loading data ..";
                                System.Threading.Thread t = new System.Threading.Thread(ShowProgress);
                                t.Start();
                            }
                            catch { }

                            // Page 7 is the page lblUploadCustomerNotestoService_Click selects;
                            // dgvCustomerNote is checked afterwards.
                            PopulateCustomerNotes();
                            progress.ExitDialog();

                            if (dgvCustomerNote.RowCount == 0)
                            {
                                MessageBox.Show("Cannot find customer notes in QuickBooks.", "ElroTix QuickBooks Integration", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Please setup and save connection with a QuickBooks company file first.", "ElroTix QuickBooks Integration", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Sends the user to page 0, the same page lblCompanyInfo_Click selects. The
                    // label highlight is not updated here.
                    tabQBCompany.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the populate calls or the message boxes ends up here. It is
                // logged and not shown to the user.
                Logs.Log.Add(ex);
            }
        }

        private void dgvQBItems_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Setting ThrowException to false stops the grid from raising the exception when a
            // cell value fails to format or parse, so the bad cell is silently ignored.
            e.ThrowException = false;
        }

        private void chkQBItemCheckAll_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.dgvQBItems.Rows.Count > 0)
                {
                    // Each row has its own try, so a failed assignment on one row does not stop
                    // the others. For example, with 3 rows and the box checked, all three
                    // colQBItemSelect cells become true.
                    for (int i = 0; i < this.dgvQBItems.Rows.Count; i++)
                    {
                        try
                        {
                            this.dgvQBItems.Rows[i].Cells["colQBItemSelect"].Value = chkQBItemCheckAll.Checked;
                        }
                        catch { }
                    }
                }
            }
            catch
            {
            }
        }

        private void chkQBCustomerCheckAll_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (dgvQBCustomer.Rows.Count > 0)
                {
                    for (int i = 0; i < dgvQBCustomer.Rows.Count; i++)
                    {
                        try
                        {
                            // Writes the check-all state into the colQBCusCheck column of every
                            // row; unchecking the box clears every row.
                            dgvQBCustomer.Rows[i].Cells["colQBCusCheck"].Value = this.chkQBCustomerCheckAll.Checked;
                        }
                        catch { }
                    }
                }
            }
            catch
            {
            }
        }

        private void dgvQBCustomer_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Same suppression as dgvQBItems_DataError, applied to the QuickBooks customer grid.
            e.ThrowException = false;
        }

        private void chkEnableClasses_CheckedChanged(object sender, EventArgs e)
        {
            // The handler reacts only when the checkbox has focus. Setting Checked from code,
            // while the checkbox is not focused, leaves ddlAssignClass untouched.
            if (chkEnableClasses.Focused)
            {
                if (chkEnableClasses.Checked)
                {
                    ddlAssignClass.Enabled = true;
                }
                else
                {
                    ddlAssignClass.Enabled = false;
                    // Resetting to index 0 requires the combo box to hold at least one item; on an
                    // empty list, SelectedIndex = 0 throws ArgumentOutOfRangeException.
                    ddlAssignClass.SelectedIndex = 0;
                }
            }
        }

        private void txtAPIURL_DoubleClick(object sender, EventArgs e)
        {
            // The API URL box is editable only between a double-click and the moment it loses
            // focus.
            txtAPIURL.ReadOnly = false;
        }

        private void txtAPIURL_Leave(object sender, EventArgs e)
        {
            // Leaving the box locks it again, so the next edit needs another double-click.
            txtAPIURL.ReadOnly = true;
        }

        private void dgvCustomerNote_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Suppresses grid data errors for the customer notes grid, as in the other DataError
            // handlers.
            e.ThrowException = false;
        }

        private void chkSelectAllNotes_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (dgvCustomerNote.Rows.Count > 0)
                {
                    for (int i = 0; i < dgvCustomerNote.Rows.Count; i++)
                    {
                        try
                        {
                            // Copies the select-all state into colSelectCustomerNotes for each
                            // row, with the same per-row try as the other check-all handlers.
                            this.dgvCustomerNote.Rows[i].Cells["colSelectCustomerNotes"].Value = chkSelectAllNotes.Checked;
                        }
                        catch { }
                    }
                }
            }
            catch
            {
            }
        }

        #region================ Label Tabs ===================

        /// <summary>
        /// Each label handler sets one page index and repaints all eight labels:
        /// SystemColors.Control for the chosen one, white for the rest. A new label means one more
        /// line in every handler.
        /// </summary>
        private void lblCompanyInfo_Click(object sender, EventArgs e)
        {
            tabQBCompany.SelectedIndex = 0;
            lblCompanyInfo.BackColor = SystemColors.Control;
            lblImportSettings.BackColor = Color.White;
            lblAccountSettings.BackColor = Color.White;
            lblImportCustomer.BackColor = Color.White;
            lblImportItemsIntoQB.BackColor = Color.White;
            lblUploadCustomertoElroTix.BackColor = Color.White;
            lblUploadItemstoElroTix.BackColor = Color.White;
            lblUploadCustomerNotestoService.BackColor = Color.White;
        }

        private void lblImportSettings_Click(object sender, EventArgs e)
        {
            // Index 1; lblImportSettings gets the highlight.
            tabQBCompany.SelectedIndex = 1;
            lblCompanyInfo.BackColor = Color.White;
            lblImportSettings.BackColor = SystemColors.Control;
            lblAccountSettings.BackColor = Color.White;
            lblImportCustomer.BackColor = Color.White;
            lblImportItemsIntoQB.BackColor = Color.White;
            lblUploadCustomertoElroTix.BackColor = Color.White;
            lblUploadItemstoElroTix.BackColor = Color.White;
            lblUploadCustomerNotestoService.BackColor = Color.White;
        }

        private void lblAccountSettings_Click(object sender, EventArgs e)
        {
            // Index 2; lblAccountSettings gets the highlight.
            tabQBCompany.SelectedIndex = 2;
            lblCompanyInfo.BackColor = Color.White;
            lblImportSettings.BackColor = Color.White;
            lblAccountSettings.BackColor = SystemColors.Control;
            lblImportCustomer.BackColor = Color.White;
            lblImportItemsIntoQB.BackColor = Color.White;
            lblUploadCustomertoElroTix.BackColor = Color.White;
            lblUploadItemstoElroTix.BackColor = Color.White;
            lblUploadCustomerNotestoService.BackColor = Color.White;
        }

        private void lblImportCustomer_Click(object sender, EventArgs e)
        {
            // Index 3 is the page whose Load Data branch calls PopulateSFCustomers.
            tabQBCompany.SelectedIndex = 3;
            lblCompanyInfo.BackColor = Color.White;
            lblImportSettings.BackColor = Color.White;
            lblAccountSettings.BackColor = Color.White;
            lblImportCustomer.BackColor = SystemColors.Control;
            lblImportItemsIntoQB.BackColor = Color.White;
            lblUploadCustomertoElroTix.BackColor = Color.White;
            lblUploadItemstoElroTix.BackColor = Color.White;
            lblUploadCustomerNotestoService.BackColor = Color.White;
        }

        private void lblImportItemsIntoQB_Click(object sender, EventArgs e)
        {
            // Index 4 is the page whose Load Data branch calls PopulateSFItems.
            tabQBCompany.SelectedIndex = 4;
            lblCompanyInfo.BackColor = Color.White;
            lblImportSettings.BackColor = Color.White;
            lblAccountSettings.BackColor = Color.White;
            lblImportCustomer.BackColor = Color.White;
            lblImportItemsIntoQB.BackColor = SystemColors.Control;
            lblUploadCustomertoElroTix.BackColor = Color.White;
            lblUploadItemstoElroTix.BackColor = Color.White;
            lblUploadCustomerNotestoService.BackColor = Color.White;
        }

        private void lblUploadCustomertoElroTix_Click(object sender, EventArgs e)
        {
            // Index 5 is the page whose Load Data branch calls PopulateQBCustomers.
            tabQBCompany.SelectedIndex = 5;
            lblCompanyInfo.BackColor = Color.White;
            lblImportSettings.BackColor = Color.White;
            lblAccountSettings.BackColor = Color.White;
            lblImportCustomer.BackColor = Color.White;
            lblImportItemsIntoQB.BackColor = Color.White;
            lblUploadCustomertoElroTix.BackColor = SystemColors.Control;
            lblUploadItemstoElroTix.BackColor = Color.White;
            lblUploadCustomerNotestoService.BackColor = Color.White;
        }

        private void lblUploadItemstoElroTix_Click(object sender, EventArgs e)
        {
            // Index 6 is the page whose Load Data branch calls PopulateQBItems.
            tabQBCompany.SelectedIndex = 6;
            lblCompanyInfo.BackColor = Color.White;
            lblImportSettings.BackColor = Color.White;
            lblAccountSettings.BackColor = Color.White;
            lblImportCustomer.BackColor = Color.White;
            lblImportItemsIntoQB.BackColor = Color.White;
            lblUploadCustomertoElroTix.BackColor = Color.White;
            lblUploadItemstoElroTix.BackColor = SystemColors.Control;
            lblUploadCustomerNotestoService.BackColor = Color.White;
        }

        private void lblUploadCustomerNotestoService_Click(object sender, EventArgs e)
        {
            // Index 7 is the page whose Load Data branch calls PopulateCustomerNotes.
            tabQBCompany.SelectedIndex = 7;
            lblCompanyInfo.BackColor = Color.White;
            lblImportSettings.BackColor = Color.White;
            lblAccountSettings.BackColor = Color.White;
            lblImportCustomer.BackColor = Color.White;
            lblImportItemsIntoQB.BackColor = Color.White;
            lblUploadCustomertoElroTix.BackColor = Color.White;
            lblUploadItemstoElroTix.BackColor = Color.White;
            lblUploadCustomerNotestoService.BackColor = SystemColors.Control;
        }
        #endregion================ End ===================

        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit Dispose (disposing true)
            // and only if it was created. base.Dispose then runs in every case so the form
            // releases its own resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
