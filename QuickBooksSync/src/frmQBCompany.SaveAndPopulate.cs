/*
 * Loads and saves one QuickBooks company's settings and fills the form's grids with customers,
 * notes and items for review. Saving copies the path, service URL, key, token, sync flags and
 * chosen default accounts onto a company object, then stores it in `_Company` and `_CompanyID`.
 * The remote-service grid loaders use that company's URL, key and token, so they need a company to
 * have been saved or loaded first. The other loaders read QuickBooks data through static calls on
 * the customer and item types. Each loader clears its grid, fills it row by row, and keeps going
 * past rows that fail.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CactusControls;
using Logs;
using Newtonsoft.Json;

namespace QuickBooksSync
{
    public partial class frmQBCompany : Form
    {
        #region "Form Event"

        /// <summary>
        /// Saves only when a company file path is given; otherwise it shows an error and changes
        /// nothing.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (txtCompanyFilePath.Text != "")
                {
                    Log.Add("Save company file: " + txtCompanyFilePath.Text);
                    QBCompany objQBCompany = new QBCompany();

                    // An existing company is reloaded first, so any stored value not set below
                    // keeps its saved value. A new company starts from a blank object.
                    if (_CompanyID > 0)
                    {
                        objQBCompany = QBCompany.GetCompany(_CompanyID);
                    }

                    // The ID is written even when it is 0, so a new company is saved with ID 0.
                    objQBCompany.ID = _CompanyID;
                    objQBCompany.Path = txtCompanyFilePath.Text;
                    objQBCompany.URL = txtAPIURL.Text;
                    objQBCompany.Key = txtQBDKey.Text;
                    objQBCompany.Token = txtQBDToken.Text;

                    objQBCompany.IsUpdateCustomer = chkCustomer.Checked;
                    objQBCompany.IsUpdateItem = chkItem.Checked;

                    DropdownItem dropdownItem = new DropdownItem();

                    if (ddlIncomeAccount.SelectedItem != null)
                    {
                        dropdownItem = (DropdownItem)ddlIncomeAccount.SelectedItem;
                        objQBCompany.IncomeAccount = dropdownItem.Value.ToString();
                    }

                    if (ddlAssetAccount.SelectedItem != null)
                    {
                        dropdownItem = (DropdownItem)ddlAssetAccount.SelectedItem;
                        objQBCompany.AssetAccount = dropdownItem.Value.ToString();
                    }

                    if (ddlCOGSAccount.SelectedItem != null)
                    {
                        dropdownItem = (DropdownItem)ddlCOGSAccount.SelectedItem;
                        objQBCompany.COGSAccount = dropdownItem.Value.ToString();
                    }

                    if (ddlNonInventoryExpAcc.SelectedItem != null)
                    {
                        dropdownItem = (DropdownItem)ddlNonInventoryExpAcc.SelectedItem;
                        objQBCompany.NonInventoryExpAccount = dropdownItem.Value.ToString();
                    }

                    if (ddlNonInventoryIncomeAcc.SelectedItem != null)
                    {
                        dropdownItem = (DropdownItem)ddlNonInventoryIncomeAcc.SelectedItem;
                        objQBCompany.NonInventoryIncomeAccount = dropdownItem.Value.ToString();
                    }

                    if (ddlServiceExpAcc.SelectedItem != null)
                    {
                        dropdownItem = (DropdownItem)ddlServiceExpAcc.SelectedItem;
                        objQBCompany.ServiceExpenseAccount = dropdownItem.Value.ToString();
                    }

                    if (ddlServiceIncomeAcc.SelectedItem != null)
                    {
                        dropdownItem = (DropdownItem)ddlServiceIncomeAcc.SelectedItem;
                        objQBCompany.ServiceIncomeAccount = dropdownItem.Value.ToString();
                    }

                    if (ddlDiscountAccount.SelectedItem != null)
                    {
                        dropdownItem = (DropdownItem)ddlDiscountAccount.SelectedItem;
                        objQBCompany.DiscountAccount = dropdownItem.Value.ToString();
                    }

                    if (ddlAccountReceiveable.SelectedItem != null)
                    {
                        dropdownItem = (DropdownItem)ddlAccountReceiveable.SelectedItem;
                        objQBCompany.ARAccount = dropdownItem.Value.ToString();
                    }

                    if (ddlTaxable.SelectedItem != null)
                    {
                        dropdownItem = (DropdownItem)ddlTaxable.SelectedItem;
                        objQBCompany.Taxable = dropdownItem.Value.ToString();
                    }

                    if (ddlNonTaxable.SelectedItem != null)
                    {
                        dropdownItem = (DropdownItem)ddlNonTaxable.SelectedItem;
                        objQBCompany.NonTaxable = dropdownItem.Value.ToString();
                    }

                    if (ddlAccountDefaultLine.SelectedItem != null)
                    {
                        dropdownItem = (DropdownItem)ddlAccountDefaultLine.SelectedItem;
                        objQBCompany.AccountDefaultLine = dropdownItem.Value.ToString();
                    }

                    // The class import mode is stored as the list position, not as text. So the
                    // order of `ddlAssignClass` entries is part of the saved data, and no
                    // selection stores -1.
                    objQBCompany.ClassImportType = ddlAssignClass.SelectedIndex;

                    // A bound selection supplies the item ID directly. Typed text is matched
                    // against the loaded item list by name, ignoring case and trimming the typed
                    // side only. For example, " freight " matches an item named "Freight". If the
                    // text is empty or the list is empty, the previous default line item is kept.
                    if (ddlItemDefaultLine.SelectedValue != null)
                    {
                        objQBCompany.ItemDefaultLine = ddlItemDefaultLine.SelectedValue.ToString();
                    }
                    else if (ddlItemDefaultLine.Text != "" && _LstQBItem != null && _LstQBItem.Count > 0)
                    {
                        QBItem selectedItem = _LstQBItem.Find(o => o.Name.ToLower() == ddlItemDefaultLine.Text.ToLower().Trim());
                        if (selectedItem != null)
                        {
                            objQBCompany.ItemDefaultLine = selectedItem.Id;
                        }
                        else
                        {
                            // An unknown typed name stops the save before anything is stored, and
                            // `_IsResultOK` stays unchanged.
                            MessageBox.Show("Cannot find \"" + ddlItemDefaultLine.Text + "\" in QuickBooks.", "ElroTix QuickBooks Integration", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                    }                    

                    objQBCompany.Save();
                    // The company ID is taken from the `MaxID` application setting once `Save` has
                    // run, not from the object itself.
                    _CompanyID = QuickBooksSync.Settings1.Default.MaxID;
                    _Company = objQBCompany;
                    MessageBox.Show("Company information saved successfully.", "ElroTix QuickBooks Integration", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Set only after a successful save, so a cancelled or failed save leaves it as
                    // it was.
                    _IsResultOK = true;
                }
                else
                {
                    MessageBox.Show("Please enter QuickBooks company file.", "ElroTix QuickBooks Integration", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                // A failure is logged and shown, so the user knows the settings were not saved.
                Log.Add(ex);
                MessageBox.Show("Cannot save company information.\n" + ex.Message, "ElroTix QuickBooks Integration", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Tabs 0 to 2 hold the settings and show only Save. Every later tab shows Import and Load
        /// Data instead.
        /// </summary>
        private void tabQBCompany_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabQBCompany.SelectedIndex == 0 || tabQBCompany.SelectedIndex == 1 || tabQBCompany.SelectedIndex == 2)
            {
                if (tabQBCompany.SelectedIndex == 0)
                {
                    // The first tab focuses the file path; tabs 1 and 2 focus the service expense
                    // account dropdown.
                    txtCompanyFilePath.Select();
                }
                else
                {
                    ddlServiceExpAcc.Select();
                }
                btnSave.Visible = true;
                btnImport.Visible = false;
                btnLoadData.Visible = false;
            }
            else
            {
                btnSave.Visible = false;
                btnImport.Visible = true;
                btnLoadData.Visible = true;
                // Tabs 3 and 4 label the button "Import" and tabs 5 to 7 label it "Upload". Any
                // tab past 7 keeps whatever label the button had last.
                if (tabQBCompany.SelectedIndex == 3 || tabQBCompany.SelectedIndex == 4)
                {
                    btnImport.Text = "Import";
                }
                else if (tabQBCompany.SelectedIndex == 5 || tabQBCompany.SelectedIndex == 6 || tabQBCompany.SelectedIndex == 7)
                {
                    btnImport.Text = "Upload";
                }
            }
        }

        #endregion

        #region "Functions"

        /// <summary>
        /// Fetches customers from the remote service using the current company's URL, key and
        /// token. `_Company` must be set first, or the outer catch logs the failure and the grid
        /// stays empty.
        /// </summary>
        private void PopulateSFCustomers()
        {
            try
            {
                dgvCustomer.Rows.Clear();

                string result = "";

                List<QuickBooksSync.QBCustomer> listCustomers = ServiceSync.GetListCustomers(ref result, _Company.URL, _Company.Key, _Company.Token);
                if (listCustomers != null && listCustomers.Count > 0)
                {
                    // `rowindex` counts grid rows, separate from `i`, because customers with a
                    // blank name are skipped and get no row.
                    int rowindex = 0;
                    for (int i = 0; i < listCustomers.Count; i++)
                    {
                        try
                        {
                            QBCustomer customer = listCustomers[i];
                            if (!String.IsNullOrWhiteSpace(customer.FullyQualifiedName))
                            {
                                dgvCustomer.Rows.Add();
                                dgvCustomer.Rows[rowindex].Cells["colCustomerID"].Value = customer.ID;
                                dgvCustomer.Rows[rowindex].Cells["colCustomerName"].Value = customer.FullyQualifiedName;
                                dgvCustomer.Rows[rowindex].Cells["colCustomerCompany"].Value = customer.CompanyName;
                                dgvCustomer.Rows[rowindex].Cells["colCustomerEmail"].Value = customer.Email;
                                // An empty phone falls back to the alternate phone. A null phone
                                // is not equal to "", so it is written as is.
                                if (customer.Phone != "")
                                    dgvCustomer.Rows[rowindex].Cells["colCustomerPhone"].Value = customer.Phone;
                                else
                                    dgvCustomer.Rows[rowindex].Cells["colCustomerPhone"].Value = customer.AltPhone;

                                // Customers are also indexed by ID for later lookups; a repeated
                                // ID keeps the last customer seen.
                                hashSFCustomers[customer.ID] = customer;
                                rowindex++;
                            }
                        }
                        catch
                        {
                            // A row added for a failing customer is removed, so the next one
                            // does not overwrite it and leave a blank row at the end.
                            if (dgvCustomer.Rows.Count > rowindex)
                                dgvCustomer.Rows.RemoveAt(rowindex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Add(ex);
            }
        }

        /// <summary>
        /// Loads customer notes into `listCustomerNote`, so the field always reflects the last
        /// load, then shows them in the notes grid.
        /// </summary>
        private void PopulateCustomerNotes()
        {
            try
            {
                dgvCustomerNote.Rows.Clear();
                listCustomerNote = QBCustomer.GetQBCustomerNotes();
                if (listCustomerNote != null && listCustomerNote.Count > 0)
                {
                    int rowindex = 0;
                    foreach (CustomerNote note in listCustomerNote)
                    {
                        try
                        {
                            dgvCustomerNote.Rows.Add();
                            dgvCustomerNote.Rows[rowindex].Cells["colCusNoteListID"].Value = note.QBDID;
                            dgvCustomerNote.Rows[rowindex].Cells["colNote"].Value = note.Note;
                            dgvCustomerNote.Rows[rowindex].Cells["colNoteDate"].Value = note.Timestamp;
                            dgvCustomerNote.Rows[rowindex].Cells["colFullyQualifiedName"].Value = note.FullyQualifiedName;
                            rowindex++;
                        }
                        catch
                        {
                            dgvCustomerNote.Rows.RemoveAt(rowindex);
                        }
                    }
                    // Sorting runs after all rows are added, so the notes appear ordered by
                    // customer name regardless of the order they came back.
                    dgvCustomerNote.Sort(dgvCustomerNote.Columns["colFullyQualifiedName"], ListSortDirection.Ascending);
                }
            }
            catch (Exception ex)
            {
                Log.Add(ex);
            }
        }

        /// <summary>
        /// Reads QuickBooks customers into `hashQBCustomers`, keyed by list ID, replacing whatever
        /// that field held before.
        /// </summary>
        private void PopulateQBCustomers()
        {
            try
            {
                dgvQBCustomer.Rows.Clear();
                hashQBCustomers = new Hashtable();
                hashQBCustomers = QBCustomer.GetQBCustomers();

                if (hashQBCustomers != null && hashQBCustomers.Count > 0)
                {
                    Log.Add("Try to display " + hashQBCustomers.Count + " QB customers");
                    int rowIndex = 0;
                    // Hashtable enumeration has no defined order, which is why the grid is sorted
                    // by name once filling is done.
                    foreach (string listID in hashQBCustomers.Keys)
                    {
                        try
                        {
                            QBCustomer customer = (QBCustomer)hashQBCustomers[listID];
                            dgvQBCustomer.Rows.Add();
                            dgvQBCustomer.Rows[rowIndex].Cells["colQBCusListID"].Value = customer.ListID;
                            dgvQBCustomer.Rows[rowIndex].Cells["colQBCusName"].Value = customer.FullName;

                            // Empty company, email or phone values are not written, so those cells
                            // stay blank instead of holding an empty string.
                            if (!String.IsNullOrEmpty(customer.CompanyName))
                                dgvQBCustomer.Rows[rowIndex].Cells["colQBCusCompany"].Value = customer.CompanyName;
                            if (!String.IsNullOrEmpty(customer.Email))
                                dgvQBCustomer.Rows[rowIndex].Cells["colQBCusEmail"].Value = customer.Email;
                            if (!String.IsNullOrEmpty(customer.Phone))
                                dgvQBCustomer.Rows[rowIndex].Cells["colQBCusPhone"].Value = customer.Phone;

                            rowIndex++;
                        }
                        catch (Exception ex)
                        { Log.Add(ex); }
                    }
                    dgvQBCustomer.Sort(dgvQBCustomer.Columns["colQBCusName"], ListSortDirection.Ascending);
                }
            }
            catch (Exception ex)
            {
                Log.Add(ex);
            }
        }

        /// <summary>
        /// Fetches items from the remote service with the current company's credentials, like the
        /// customer loader, and needs `_Company` set the same way.
        /// </summary>
        private void PopulateSFItems()
        {
            try
            {
                dgvItems.Rows.Clear();

                string result = ""; 
                List<QBItem> listItems = ServiceSync.GetListItems(ref result, _Company.URL, _Company.Key,_Company.Token);

                // The service's result message, whether a list came back, and its size are all
                // logged, so an empty grid can be traced to either the service or the data.
                Log.Add("msg " + result);

                Log.Add("listItems=null " + (listItems == null).ToString());
                if (listItems != null)
                {
                    Log.Add("listItems.cnt " + listItems.Count);
                }

                if (listItems != null && listItems.Count > 0)
                {
                    int rowindex = 0;
                    for (int i = 0; i < listItems.Count; i++)
                    {
                        try
                        {
                            QBItem item = listItems[i];

                            // Items with a blank name are skipped, and `rowindex` advances only
                            // for rows actually added.
                            if (!String.IsNullOrWhiteSpace(item.Name))
                            {
                                dgvItems.Rows.Add();
                                dgvItems.Rows[rowindex].Cells["colItemID"].Value = item.Id;
                                dgvItems.Rows[rowindex].Cells["colItemName"].Value = item.Name;
                                dgvItems.Rows[rowindex].Cells["colItemPartNo"].Value = item.PartNumber;
                                // The format groups thousands and always shows two decimals with
                                // at least one leading digit: 1234.5 becomes "1,234.50" and 0
                                // becomes "0.00". The separators follow the current culture.
                                dgvItems.Rows[rowindex].Cells["colItemPrice"].Value = item.Price.ToString("###,##0.00");
                                dgvItems.Rows[rowindex].Cells["colItemCost"].Value = item.Cost.ToString("###,##0.00");
                                dgvItems.Rows[rowindex].Cells["colItemDescription"].Value = item.Description;
                                dgvItems.Rows[rowindex].Cells["colItemType"].Value = item.ItemType;

                                // Shown items are indexed by ID in `hashSFItems`; a repeated ID
                                // keeps the last item.
                                hashSFItems[item.Id] = item;

                                rowindex++;
                            }
                        }
                        catch
                        {
                            // As with customers, a failing item's row is removed.
                            if (dgvItems.Rows.Count > rowindex)
                                dgvItems.Rows.RemoveAt(rowindex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Add(ex);
            }
        }

        /// <summary>
        /// Reads QuickBooks items into `hashQBItems`, keyed by list ID, and fills the QuickBooks
        /// items grid with the same price and cost format as the remote-service items.
        /// </summary>
        private void PopulateQBItems()
        {
            try
            {
                hashQBItems = new Hashtable();
                dgvQBItems.Rows.Clear();
                hashQBItems = QBItem.GetQBItems();

                if (hashQBItems != null && hashQBItems.Count > 0)
                {
                    int rowIndex = 0;

                    // Rows follow the hashtable's unspecified order, and this grid is not sorted
                    // afterwards.
                    foreach (string listID in hashQBItems.Keys)
                    {
                        try
                        {
                            QBItem item = (QBItem)hashQBItems[listID];
                            dgvQBItems.Rows.Add();
                            dgvQBItems.Rows[rowIndex].Cells["colQBItemListID"].Value = item.Id;
                            dgvQBItems.Rows[rowIndex].Cells["colQBItemName"].Value = item.Name;
                            dgvQBItems.Rows[rowIndex].Cells["colQBItemPartNumber"].Value = item.PartNumber;
                            dgvQBItems.Rows[rowIndex].Cells["colQBItemPrice"].Value = item.Price.ToString("###,##0.00");
                            dgvQBItems.Rows[rowIndex].Cells["colQBItemCost"].Value = item.Cost.ToString("###,##0.00");
                            dgvQBItems.Rows[rowIndex].Cells["colQBItemDesc"].Value = item.Description;
                            dgvQBItems.Rows[rowIndex].Cells["colQBItemType"].Value = item.ItemType;

                            rowIndex++;
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Add(ex);
            }
        }

        /// <summary>
        /// Setting `ThrowException` to false stops the grid from raising or showing its default
        /// error when a cell value does not fit its column. The bad value is then ignored.
        /// </summary>
        private void dgvCustomer_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
        }

        /// <summary>
        /// Copies the select-all box's state into every customer row's select cell. A row whose
        /// cell cannot be set is skipped, and the loop continues.
        /// </summary>
        private void chkCustomerSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (dgvCustomer.Rows.Count > 0)
                {
                    for (int i = 0; i < dgvCustomer.Rows.Count; i++)
                    {
                        try
                        {
                            dgvCustomer.Rows[i].Cells["colCustomerSelect"].Value = chkCustomerSelectAll.Checked;
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same handling as the customer grid: cell value errors in the items grid are suppressed
        /// instead of shown.
        /// </summary>
        private void dgvItems_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
        }

        /// <summary>
        /// Copies the select-all state into every item row's check cell, skipping any row that
        /// throws, so one bad row does not stop the rest.
        /// </summary>
        private void chkSelectAllItems_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (dgvItems.Rows.Count > 0)
                {
                    for (int i = 0; i < dgvItems.Rows.Count; i++)
                    {
                        try
                        {
                            dgvItems.Rows[i].Cells["colItemCheck"].Value = chkSelectAllItems.Checked;
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
        }

        #endregion
    }
}
