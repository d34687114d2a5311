/*
 * Main window of a tray application that copies customers, items, invoices and payments from a web
 * service into QuickBooks company files through the QBFC COM library, and reports customer and
 * item list IDs back to the service. Companies are picked with grid check boxes. Sync Now shows
 * one dlgSyncProgessnew per checked company. Auto sync copies the checked companies into
 * _HashSelected, hides the form and lets timer1 start AutoSyncWorker, which runs
 * ConnectQuickBooksFile and SyncData per company and saves the run's start time. The flags
 * _IsAutoRunning and _IsStop are shared by the UI thread and the worker, keep runs from
 * overlapping, and let Stop or Disable end a run early.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using QBFC13Lib;
using System.Runtime.InteropServices;
using QuickBooksSync;

namespace QuickBooksSync
{
    public partial class frmMain : Form
    {
        #region Win32 API
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(int handle);

        /// <summary>
        /// Builds a rounded-rectangle region from the two corners and the ellipse size.
        /// MainInitializeComponent passes the whole window with 4 by 4 pixel corners, and
        /// Region.FromHrgn turns the handle into the clip region of the borderless form.
        /// </summary>
        [DllImport("Gdi32.dll")]
        private static extern IntPtr CreateRoundRectRgn(

            int nLeftRect,     // x-coordinate of upper-left corner
            int nTopRect,      // y-coordinate of upper-left corner
            int nRightRect,    // x-coordinate of lower-right corner
            int nBottomRect,   // y-coordinate of lower-right corner
            int nWidthEllipse, // width of ellipse
            int nHeightEllipse // height of ellipse
        );
        #endregion


        /// <summary>
        /// Drag state for moving the borderless window. picTopleft_MouseDown sets it,
        /// picTopleft_MouseMove reads it and picTopleft_MouseUp clears it. The three top picture
        /// boxes share these handlers, so a drag can start on any of them.
        /// </summary>
        bool dragStarted = false;
        /// <summary>
        /// Press position in the pressed control's own coordinates, not the screen's. MouseMove
        /// compares later positions in that same control against it.
        /// </summary>
        int startX = 0;
        int startY = 0;



       
       #region Methods
 /// <summary>
 /// Must run after the designer's InitializeComponent, because it reads Width and Height set there
 /// and writes to picLogo, which is created there. The region is built from the size at this moment
 /// and is not rebuilt here when the form is resized.
 /// </summary>
 private void MainInitializeComponent()
        {

                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                Region = System.Drawing.Region.FromHrgn(CreateRoundRectRgn(0, 0, Width, Height, 4, 4));
                picLogo.Image = Image.FromStream(Constants.cAssembly.GetManifestResourceStream("QuickBooksSync.Images.logo.png"));
         
        }

        #endregion





        /// <summary>
        /// Records where the button went down. e.Button is not checked, so any mouse button starts
        /// a drag.
        /// </summary>
        private void picTopleft_MouseDown(object sender, MouseEventArgs e)
        {
            this.dragStarted = true;
            this.startX = e.X;
            this.startY = e.Y;
        }

        /// <summary>
        /// Moves the window by the distance the pointer has moved since the press. The control
        /// moves with the window, so after each move the pointer sits near the press point again.
        /// Pressed at X 10, a move event at X 15 adds 5 to Left, and the next event reads about 10
        /// again.
        /// </summary>
        private void picTopleft_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.dragStarted)
            {
                // Both branches add e.X - startX to Left; the split only keeps each subtraction
                // positive. With startX 10 and e.X 4, Left drops by 6. The same holds for Top
                // below.
                if (this.startX < e.X)
                    this.Left += (e.X - this.startX);
                else
                    this.Left -= (this.startX - e.X) ;

                if (this.startY < e.Y)
                    this.Top += (e.Y - this.startY);
                else
                    this.Top -= (this.startY - e.Y);
            }
        }

        /// <summary>
        /// Ends the drag. Without this, later mouse moves over the top bar would keep dragging the
        /// window with no button held.
        /// </summary>
        private void picTopleft_MouseUp(object sender, MouseEventArgs e)
        {
            this.dragStarted = false;
        }

        /// <summary>
        /// Minimizes but keeps the taskbar button. Only enabling auto sync hides the form into the
        /// tray.
        /// </summary>
        private void picbtnMinimize_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
            
            
        }

        /// <summary>
        /// Shared by the close icon, the Exit button and the tray menu's Exit item. Close raises
        /// frmMain_FormClosing, which asks for confirmation and can cancel.
        /// </summary>
        private void picbtnClose_Click(object sender, EventArgs e)
        {
            this.Close();
             
        }


        #region Constructor
        /// <summary>
        /// Designer controls must exist before MainInitializeComponent reads the size and writes
        /// picLogo, so the order of the two calls matters.
        /// </summary>
        public frmMain()
        {
            InitializeComponent();
            MainInitializeComponent();
            try
            {
                // Sets the icon sizes again to the designer's 14 by 14 and 16 by 10. Any exception
                // here is ignored and construction goes on.
                closeIcon1.Size = new Size(14, 14);
                minimizeIcon1.Size = new Size(16, 10);

            }
            catch { }
        }
        #endregion

        #region Program Behavior
        /// <summary>
        /// Every listed company by ID. PopulateQBCompanies fills it, and Sync Now and auto sync use
        /// it to turn checked grid rows into QBCompany objects. Entries are written by key and the
        /// table is not cleared here, so a reload replaces the entry that has the same ID.
        /// </summary>
        private Hashtable _HashCompanies = new Hashtable();

        /// <summary>
        /// The companies that were checked when auto sync was enabled, keyed by the ID parsed from
        /// the grid. The worker reads only this copy, so ticking boxes later changes nothing until
        /// auto sync is disabled and enabled again.
        /// </summary>
        private Hashtable _HashSelected = new Hashtable();

        /// <summary>
        /// True from the tick that starts AutoSyncWorker until AutoSyncWorker_RunWorkerCompleted.
        /// It blocks overlapping runs, keeps NotifyProgress animating, and decides whether Stop or
        /// Disable sets _IsStop.
        /// </summary>
        private bool _IsAutoRunning = false;

        /// <summary>
        /// Stop request read by the worker loops. Set by mnuStop and by disabling auto sync only
        /// while an auto run is active, so that it ends that run and keeps timer1 stopped after it;
        /// cleared when auto sync is enabled and after each run.
        /// </summary>
        private bool _IsStop = false;



        /// <summary>
        /// One Progress instance for the whole process. It is static so ShowProgress can reach it
        /// without a frmMain. btnExport_Click calls ExitDialog on it.
        /// </summary>
        public static Progress progress = new Progress();

        /// <summary>
        /// Shows the shared progress window modally, which blocks the calling thread until it
        /// closes. Any exception from showing it is swallowed.
        /// </summary>
        public static void ShowProgress()
        {
            try
            {
                progress.ShowDialog();

            }
            catch { }
        }


        private void frmMain_Load(object sender, EventArgs e)
        {
            // Mono raises Load each time the handle is created, and ShowInTaskbar re-creates it,
            // so the body runs only the first time.
            this.Load -= frmMain_Load;
            try
            {

                // Appends " V" and the assembly's product version to the designer's title text.
                // The Load handler is removed just above, so the suffix is added only once even
                // when Load is raised again.
                this.lblTitle.Text += " V" + this.ProductVersion ;

                this.Activate();
                // Fills the grid and _HashCompanies before the auto start below, because
                // btnAutorun_Click reads the checked rows.
                this.PopulateQBCompanies();





                // Enabling and then stopping leaves timer1 off. Only btnAutorun_Click and
                // AutoSyncWorker_RunWorkerCompleted start it.
                timer1.Enabled = true;
                timer1.Stop();

                if (Settings1.Default.AutoStart)
                {
                    // The null sender marks this as an automatic start, which skips the "select a
                    // company" warning in btnAutorun_Click. It runs once the window is up, as
                    // hiding it while Load runs hangs Mono.
                    BeginInvoke(new MethodInvoker(() => btnAutorun_Click(null, null)));
                }



            }
            catch (Exception ex) { Logs.Log.Add(ex); }


        }


        /// <summary>
        /// get companies stored in database
        /// </summary>
        private void PopulateQBCompanies()
        {
            try
            {
                // Clears the rows so that a reload after adding, editing or deleting starts from
                // an empty grid. With AllowUserToAddRows off, row i is the row just added for
                // list[i].
                dgvCompanies.Rows.Clear();

                // QBCompany.GetCompanies supplies the stored company files. An empty list leaves
                // the grid empty and skips EndEdit.
                List<QBCompany> list = QBCompany.GetCompanies();

                if (list.Count > 0)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        try
                        {
                            // Logs each company as it is loaded, with its path and saved
                            // selection.
                            Logs.Log.Add("Populate company: " + list[i].Path + " selected: " + list[i].IsSelected.ToString());

                            // Keyed by ID, so the value later read from the hidden colCompanyID
                            // cell finds the full QBCompany again.
                            _HashCompanies[list[i].ID] = list[i];
                            dgvCompanies.Rows.Add();
                            // colCompanyID is hidden. The ID in it is the only link between a row
                            // and its QBCompany.
                            dgvCompanies.Rows[i].Cells["colCompanyID"].Value = list[i].ID;
                            dgvCompanies.Rows[i].Cells["colCompanyPath"].Value = list[i].Path;
                            // Restores the saved selection into the check box. Sync Now and auto
                            // sync read it back as the text "True".
                            dgvCompanies.Rows[i].Cells["colChecked"].Value = list[i].IsSelected;
                            // The Delete and Configuration texts are what the user clicks.
                            // dgvCompanies_CellContentClick tells them apart by column name.
                            dgvCompanies.Rows[i].Cells["colDelete"].Value = "Delete";
                            dgvCompanies.Rows[i].Cells["colEdit"].Value = "Configuration";
                        }
                        catch { }

                    }

                    // Commits any pending cell edit once all rows are filled.
                    dgvCompanies.EndEdit();
                }


            }
            catch (Exception ex)
            {
                // A failure in GetCompanies or Rows.Clear ends the reload here. A failure in a
                // single row was already swallowed inside the loop and that row was skipped.
                Logs.Log.Add(ex);
            }
        }


        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {



                // The close icon, the Exit button and the tray Exit item all arrive here, so
                // closing always needs an OK, even when the form is hidden in the tray.
                DialogResult result = MessageBox.Show("Are you sure you want to close this application?", "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);



                if (result == DialogResult.OK)
                {
                    // Ends the shared QuickBooks connection and releases the manager before the
                    // process exits. If either call throws, the empty catch leaves e.Cancel false
                    // and the form still closes.
                    QBHelpers.QBCommunication.QBSessionManager.CloseConnection();
                    QBHelpers.QBCommunication.ReleaseManager();

                    e.Cancel = false;
                }
                else
                {
                    // Cancel keeps the window open, along with any timer1 schedule and any run in
                    // progress.
                    e.Cancel = true;
                }

            }
            catch { }

        }


        private void btnAddNewCompany_Click(object sender, EventArgs e)
        {
            try
            {

                // ID 0 opens frmQBCompany for a new company. The grid is reloaded whatever the
                // dialog returns, unlike the Configuration link, which reloads only on OK.
                frmQBCompany frm = new frmQBCompany(0);
                frm.ShowDialog();

                PopulateQBCompanies();

            }
            catch (Exception ex)
            {
                Logs.Log.Add(ex);
            }
        } 


        #region Function

        /// <summary>
        /// Flips the check box in the current row and returns its new state. A null value counts as
        /// false, so an unset box becomes true. The value is compared through ToString, so only
        /// "True" and "False" are flipped; any other value is left as it is and false is returned.
        /// </summary>
        private bool ToggleSelected()
        {
            try
            {
                // Clicking a cell makes its row current, so CurrentRow is the row of the clicked
                // check box. With no current row the lookup throws, the error is logged and false
                // is returned.
                DataGridViewCheckBoxCell ckb = (DataGridViewCheckBoxCell)dgvCompanies.Rows[dgvCompanies.CurrentRow.Index].Cells["colChecked"];

                if (ckb.Value == null)
                    ckb.Value = false;

                switch (ckb.Value.ToString())
                {
                    case "True":
                        ckb.Value = false;
                        break;
                    case "False":
                        ckb.Value = true;
                        break;
                }

                // Reads the value just written: true becomes false and returns false, while false
                // or null becomes true and returns true.
                if (ckb.Value.ToString() == "True")
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logs.Log.Add(ex);
            }
            return false;

        }
        #endregion

        /// <summary>
        /// Handles clicks on the check box, Configuration and Delete cells, choosing by column
        /// name. Clicks in the path column are only logged.
        /// </summary>
        private void dgvCompanies_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                Logs.Log.Add("Selected company: " + dgvCompanies.Rows[e.RowIndex].Cells["colCompanyPath"].Value);
                if (dgvCompanies.Columns[e.ColumnIndex].Name == "colChecked")
                {
                    // An empty ID cell gives 0, and IDs of 0 or less are ignored. A value that is
                    // not a number makes int.Parse throw into the outer catch, which logs it.
                    int comID = (dgvCompanies.Rows[e.RowIndex].Cells["colCompanyID"].Value != null) ? int.Parse(dgvCompanies.Rows[e.RowIndex].Cells["colCompanyID"].Value.ToString()) : 0;
                    if (comID > 0)
                    {
                        // Only ID and IsSelected are set on this new object before UpdateSelected
                        // saves the check state.
                        QBCompany com = new QBCompany();
                        com.ID = comID;
                        // The state returned by ToggleSelected is what UpdateSelected stores.
                        com.IsSelected = this.ToggleSelected();
                        com.UpdateSelected();

                    }

                }
                else if (dgvCompanies.Columns[e.ColumnIndex].Name == "colEdit")
                {
                    // The same ID parsing as for the check box. The edit dialog opens only for a
                    // positive ID.
                    int comID = (dgvCompanies.Rows[e.RowIndex].Cells["colCompanyID"].Value != null) ? int.Parse(dgvCompanies.Rows[e.RowIndex].Cells["colCompanyID"].Value.ToString()) : 0;
                    if (comID > 0)
                    {
                        frmQBCompany frm = new frmQBCompany(comID);
                        // The grid is reloaded only when the edit dialog returns OK.
                        if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            this.PopulateQBCompanies();
                        }
                    }
                }
                else if (dgvCompanies.Columns[e.ColumnIndex].Name == "colDelete")
                {
                    // Asks before deleting. The ID is parsed only after Yes.
                    DialogResult result = MessageBox.Show("Do you want delete this Company?", "ElroTix QuickBooks Integration", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (result == DialogResult.Yes)
                    {
                        try
                        {

                            int comID = (dgvCompanies.Rows[e.RowIndex].Cells["colCompanyID"].Value != null) ? int.Parse(dgvCompanies.Rows[e.RowIndex].Cells["colCompanyID"].Value.ToString()) : 0;

                            // Deletes the stored company first and removes the row after. If
                            // either step throws, the empty catch leaves the row in place, and the
                            // _HashCompanies entry stays in all cases.
                            QBCompany.Delete(comID);

                            dgvCompanies.Rows.RemoveAt(e.RowIndex);

                        }
                        catch
                        {

                        }
                    }
                }


            }
            catch (Exception ex)
            {
                Logs.Log.Add(ex);
            }
        }

        /// <summary>
        /// Opens a QuickBooks session on filePath and returns true only when BeginSession succeeds.
        /// Returns false without trying for an empty path or a name that does not end in .qbw
        /// (compared case-insensitively). An exception's message is passed back in msg.
        /// </summary>
        internal bool ConnectQuickBooksFile(ref string msg ,string filePath , bool isKillQB)
        {
            // Stays false unless every step up to BeginSession completes.
            bool ret = false;
            try
            {
                // A path such as C:\Books\Company.QBW passes, because the test is on the
                // lower-cased text. An empty path or a .qbb file returns false with msg left
                // unchanged. A null path throws inside the try, and its message goes to msg.
                if (filePath != "" && filePath.ToLower().EndsWith(".qbw"))
                {

                    // Only when several companies are synced, each process whose lower-cased name
                    // contains "qbw32" is killed before connecting. The first failure stops that
                    // pass and is ignored.
                    if(isKillQB)
                    {
                        try
                        {

                            foreach (System.Diagnostics.Process p in System.Diagnostics.Process.GetProcesses())
                            {
                                if (p.ProcessName.ToLower().Contains("qbw32"))
                                {
                                    p.Kill();
                                }
                            }

                        }
                        catch { }
                    }

					// Both setup calls run on every connection, with the realm name and the
					// highest qbXML version from Constants.
					QbXml.Api.Init("", Constants.cRealmName, Constants.maxQBXmlVersion);
					QBHelpers.QBCommunication.CreateInstance(Constants.maxQBXmlVersion);
					// A new session manager is created on every call, so each company gets its own
					// manager instance; the previous one's session and connection are ended first.
					try
					{
						QBHelpers.QBCommunication.QBSessionManager?.EndSession();
						QBHelpers.QBCommunication.QBSessionManager?.CloseConnection();
					}
					catch { }
					QBHelpers.QBCommunication.QBSessionManager = new QBSessionManagerClass();
					// Constants.cQBCountry is cleared each time a company file is connected.
					Constants.cQBCountry = "";

					// Opens a ctLocalQBD connection, which is QuickBooks Desktop on this machine,
					// under the application name given here.
					QBHelpers.QBCommunication.QBSessionManager.OpenConnection2("{00000000-0000-0000-0000-000000000000}", "ElroTix QuickBooks Integration", ENConnectionType.ctLocalQBD);
					// omDontCare opens the file in whichever mode QuickBooks allows. A wrong,
					// missing or unavailable file throws here into the catch below.
					QBHelpers.QBCommunication.QBSessionManager.BeginSession(filePath, ENOpenMode.omDontCare);

					// Logs the name of the file QuickBooks actually opened.
					Logs.Log.Add("Opened file: " + QBHelpers.QBCommunication.QBSessionManager.GetCurrentCompanyFileName());

					ret = QBHelpers.QBCommunication.QBSessionManager != null;
                }
            }
            catch (Exception ex)
            {
                // Only the message is kept; the exception is not logged here. Callers log msg when
                // false comes back, as AutoSyncWorker_DoWork does.
                msg = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// Syncs one company in four stages: customers, items, invoices, then payments. Each stage
        /// is fetched from the service with comp.URL, comp.Key and comp.Token and written through
        /// the QuickBooks session that ConnectQuickBooksFile must have opened. Each record has its
        /// own try, so one failure is logged and the loop goes on. Results go to a daily text log.
        /// This runs on the worker thread, so tray updates go through BeginInvoke.
        /// </summary>
        internal void SyncData(QBCompany comp, DateTime  lastExportDate)
        {


            // Declared outside the try so the finally can dispose it on every exit, including the
            // early returns in the invoice and payment loops.
            System.IO.StreamWriter fs = null;
            try
            {
                try
                {
                    string err = "";

                    // Appends to SyncLogs\Sync(MM-dd-yyyy).txt under the program folder, so every
                    // run on the same day shares one file. btnAutorun_Click creates the folder. If
                    // it is missing, the constructor throws into the outer catch and nothing is
                    // synced.
                    fs = new StreamWriter(Application.StartupPath + "\\SyncLogs\\Sync(" + DateTime.Today.ToString("MM-dd-yyyy") + ").txt", true);

                    fs.WriteLine(" Autorun started sync at " + System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")); 
                    fs.WriteLine(" ------------------------------ ");

                    // get customer list from service
                    List<QBCustomer> customers = ServiceSync.GetListCustomers(ref err,comp.URL, comp.Key, comp.Token);
                    // A null or empty customer list skips straight to items.
                    if (customers != null && customers.Count > 0)
                    {
                        // Currency and customer tax settings are read from the open file once per
                        // sync, before any customer is added, and kept in Constants.
                        Constants.HashQBCurrencies = QBCurrency.GetQBCurrency();
                        Constants.IsMultiCurrency = QBCurrency.CheckSetCurrency();
                        Constants.IsUsingCustomerTaxCode = QBCustomer.CheckUsingCustomerTaxCode();
                        fs.WriteLine(" Import new Customers into QuickBooks."); 
                        foreach (QBCustomer cus in customers)
                        {
                            try
                            {
                                // Records without a service ID are skipped without a log line.
                                if (cus != null && cus.ID != "")
                                {
                                    // Looks the customer up by full name and ListID. Null means
                                    // there is no match in QuickBooks, so the customer is added.
                                    QBCustomer customer = QBCustomer.Exist(ref err,cus.FullyQualifiedName, cus.ListID, false);
                                    if (customer == null)
                                    {

                                        ICustomerRet customerRet = cus.Add(ref err);
                                        if (customerRet != null)
                                        {
                                            // New customers are reported with isJob false.
                                            // Existing customers send cus.IsJob instead.
                                            bool isJob = false;
                                            // Reports the new QuickBooks ListID back to the
                                            // service. Only the exact reply "Success" leads to a
                                            // local synced record.
                                            string msgAPI = ServiceSync.UpdateCustomerQBID(ref err,customerRet.ListID.GetValue(), cus.ID, comp.URL, comp.Key, comp.Token, isJob);

                                            if (msgAPI == "Success")
                                            {
                                                // QBCustomerSynced keeps the QuickBooks ID and a
                                                // time stamp in MM-dd-yyyy HH:mm:ss form.
                                                QBCustomerSynced customerSynced = new QBCustomerSynced();
                                                customerSynced.QBID = customerRet.ListID.GetValue();
                                                customerSynced.SyncedDate = System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                QBCustomerSynced.Save(customerSynced);
                                            }
                                            else
                                            {
                                                // Write log
                                                fs.WriteLine(" - Import customer: " + cus.FullyQualifiedName + " into QuickBooks successful but cannot update to service."); 
                                                fs.WriteLine(" - " + err); 
                                            }
                                        }
                                        else
                                        {
                                            // Write log
                                            fs.WriteLine(" - Import customer: " + cus.FullyQualifiedName + "... Failed"); 
                                            fs.WriteLine(" - " + err); 
                                        }
                                    }
                                    else
                                    {
                                        // For a customer that already exists, IsUpdateCustomer
                                        // decides between editing it from the service data and
                                        // only reporting its ListID.
                                        if (comp.IsUpdateCustomer)
                                        {
                                            // A QuickBooks modify request must name the record and
                                            // its current edit sequence, so both are copied from
                                            // the existing customer. If either is empty, the
                                            // update is skipped without a log line.
                                            cus.ListID = customer.ListID;
                                            cus.EditSequence = customer.EditSequence;

                                            if (cus.ListID != "" && cus.EditSequence != "")
                                            {
                                                // The updated record's ListID is reported to the
                                                // service, and a synced record is saved only on
                                                // "Success".
                                                ICustomerRet customerRet = cus.Update(ref err);
                                                if (customerRet != null)
                                                {
                                                    string msgAPI = ServiceSync.UpdateCustomerQBID(ref err,customerRet.ListID.GetValue(), cus.ID, comp.URL, comp.Key, comp.Token, cus.IsJob);

                                                    if (msgAPI == "Success")
                                                    {
                                                        QBCustomerSynced customerSynced = new QBCustomerSynced();
                                                        customerSynced.QBID = customerRet.ListID.GetValue();
                                                        customerSynced.SyncedDate = System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                        QBCustomerSynced.Save(customerSynced);
                                                    }
                                                    else
                                                    {
                                                        // Write log
                                                        fs.WriteLine(" - Import customer: " + cus.FullyQualifiedName + "... Failed"); 
                                                        fs.WriteLine(" - " + err); 
                                                    }
                                                }
                                                else
                                                {
                                                    // Write log
                                                    fs.WriteLine(" - Import customer: " + cus.FullyQualifiedName + "... Failed"); 
                                                    fs.WriteLine(" - " + err); 
                                                }

                                            }

                                        }
                                        else
                                        {
                                            // No edit is made; the ListID of the existing customer
                                            // is reported as it is.
                                            string msgAPI = ServiceSync.UpdateCustomerQBID(ref err,customer.ListID, cus.ID, comp.URL, comp.Key, comp.Token, cus.IsJob);

                                            if (msgAPI == "Success")
                                            {
                                                QBCustomerSynced customerSynced = new QBCustomerSynced();
                                                customerSynced.QBID = customer.ListID;
                                                customerSynced.SyncedDate = System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                QBCustomerSynced.Save(customerSynced);
                                            }else
                                            {
                                                // Write log
                                                fs.WriteLine(" - Import customer: " + cus.FullyQualifiedName + "... Failed"); 
                                                fs.WriteLine(" - " + err); 
                                            }

                                        }
                                    }

                                }

                            }
                            catch (Exception syncError) { Logs.Log.Add(syncError); }

                        }

                    }


                    // err is cleared between stages so a customer error does not carry into the
                    // item fetch.
                    err = "";

                    // A null or empty item list skips straight to invoices.
                    List<QBItem> Items = ServiceSync.GetListItems(ref err,comp.URL, comp.Key, comp.Token);

                    if (Items != null && Items.Count > 0)
                    {
                        fs.WriteLine(" Import new Items into QuickBooks."); 

                        #region code
                        // loop items
                        foreach (QBItem ite in Items)
                        {
                            try
                            {
                                // Items without a service Id are skipped.
                                if (ite != null && ite.Id != "")
                                {
                                    // Cleared for each item, because the add branches below test
                                    // err == "" to tell "name not found" from a lookup that
                                    // failed.
                                    err = "";
                                    // Looks the item up by name only, across all item types. The
                                    // result shows which kind of item, if any, already has that
                                    // name.
                                    IORItemRet itemRes = QBItem.GetItem(ref err,ite.Name);
                                    // ItemType picks the branch. The five handled values are
                                    // "inventory", "service", "noninventory", "discount" and
                                    // "sales tax item", compared exactly, so any other spelling or
                                    // case is skipped with no log line.
                                    if (ite.ItemType == "inventory")
                                    {
                                        // Adds the item when the name is free and the lookup
                                        // itself did not fail.
                                        if (itemRes == null && err == "")
                                        {

                                            IItemInventoryRet itemRet = ite.AddItemInventory(ref err,comp);
                                            if (itemRet != null)
                                            {
                                                      // Write log
                                                fs.WriteLine(" - Import item: " + ite.Name + "... DONE"); 
                                                // The last argument is true on this path and on the
                                                // inventory update path. The service, non-inventory,
                                                // discount and sales tax add and update calls pass
                                                // false.
                                                string resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemRet.ListID.GetValue(), ite.Id, comp.URL, comp.Key, comp.Token, true);
                                                if (resUpdateAPI == "Success")
                                                {
                                                    QBItemSynced itemSynced = new QBItemSynced();
                                                    itemSynced.QBID = itemRet.ListID.GetValue();
                                                    itemSynced.SyncedDate = System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                    QBItemSynced.Save(itemSynced);
                                                }

                                                           
                                            }
                                            else
                                            {
                                                // Write log
                                                fs.WriteLine(" - Import item: " + ite.Name + "... Failed"); 
                                                fs.WriteLine(" - " + err); 
                                            }

                                        }
                                        else
                                        {
                                            // The name is already taken. The item is updated when
                                            // IsUpdateItem is set and the existing item is
                                            // inventory too; otherwise only its ListID is
                                            // reported.
                                            string itemQBID = "";
                                            string resUpdateAPI = "";
                                            if (comp.IsUpdateItem)
                                            {
                                                // A same-name item of another type cannot be changed
                                                // as inventory, so the item is logged as a failure
                                                // instead.
                                                if (itemRes.ItemInventoryRet != null)
                                                {
                                                    // ListID and EditSequence come from the existing
                                                    // record, because QuickBooks needs both to modify
                                                    // it.
                                                    ite.ListID = itemRes.ItemInventoryRet.ListID.GetValue();
                                                    ite.Editsequence = itemRes.ItemInventoryRet.EditSequence.GetValue();

                                                    IItemInventoryRet itemRet = ite.UpdateItemInventory(ref err,comp);
                                                    if (itemRet != null)
                                                    {

                                                        // Write log
                                                        fs.WriteLine(" - Import item: " + ite.Name + "... DONE"); 

                                                        resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemRet.ListID.GetValue(), ite.Id, comp.URL, comp.Key, comp.Token, true);
                                                        if (resUpdateAPI == "Success")
                                                        {
                                                            QBItemSynced itemSynced = new QBItemSynced();
                                                            itemSynced.QBID = itemRet.ListID.GetValue();
                                                            itemSynced.SyncedDate = System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                            QBItemSynced.Save(itemSynced);
                                                        }

                                                    }
                                                    else
                                                    {
                                                        // Write log
                                                        fs.WriteLine(" - Import item: " + ite.Name + "... Failed"); 
                                                        fs.WriteLine(" - " + err); 
                                                    }
                                                }
                                                else
                                                {
                                                    // Write log
                                                    fs.WriteLine(" - Import item: " + ite.Name + "... Failed"); 
                                                    fs.WriteLine(" - " + "Can not import item. Because of same name of different type already exists."); 
                                                }

                                            }
                                            else
                                            {
                                                // Without updating, the ListID of whatever item type
                                                // holds the name is reported. The last argument is
                                                // true for an inventory or non-inventory record and
                                                // false for the other types.
                                                if (itemRes.ItemInventoryRet != null)
                                                {
                                                    itemQBID = itemRes.ItemInventoryRet.ListID.GetValue();
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, true);
                                                }
                                                else if (itemRes.ItemNonInventoryRet != null)
                                                {
                                                    itemQBID = itemRes.ItemNonInventoryRet.ListID.GetValue();
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, true);
                                                }
                                                else if (itemRes.ItemServiceRet != null)
                                                {
                                                    itemQBID = itemRes.ItemServiceRet.ListID.GetValue();
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, false);
                                                }
                                                else if (itemRes.ItemDiscountRet != null)
                                                {
                                                    itemQBID = itemRes.ItemDiscountRet.ListID.GetValue();
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, false);
                                                }
                                                else if (itemRes.ItemSalesTaxRet != null)
                                                {
                                                    itemQBID = itemRes.ItemSalesTaxRet.ListID.GetValue();
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, false);
                                                }
                                                else
                                                {
                                                    // No known type matched, so the text "QBID-Nontype"
                                                    // is sent in place of a ListID and, on "Success",
                                                    // saved as the synced ID.
                                                    itemQBID = "QBID-Nontype";
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, false);

                                                }
                                                // Every path in this branch saves a QBItemSynced
                                                // record only when the service answers "Success".
                                                if (resUpdateAPI == "Success")
                                                {
                                                    QBItemSynced itemSynced = new QBItemSynced();
                                                    itemSynced.QBID = itemQBID;
                                                    itemSynced.SyncedDate = System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                    QBItemSynced.Save(itemSynced);
                                                }
                                            }



                                        }

                                    }
                                    else if (ite.ItemType == "service")
                                    {
                                        // Service items follow the inventory pattern: add when the
                                        // name is free, update only an existing service item,
                                        // otherwise report the ListID of whatever holds the name.
                                        string itemQBID = "";
                                        string resUpdateAPI = "";
                                        if (itemRes == null && err == "")
                                        {

                                            IItemServiceRet itemRet = ite.AddItemService(ref err,comp);
                                            if (itemRet != null)
                                            {

                                                // Write log
                                                fs.WriteLine(" - Import item: " + ite.Name + "... DONE"); 

                                                resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemRet.ListID.GetValue(), ite.Id, comp.URL, comp.Key, comp.Token, false);
                                                if (resUpdateAPI == "Success")
                                                {
                                                    QBItemSynced itemSynced = new QBItemSynced();
                                                    itemSynced.QBID = itemRet.ListID.GetValue();
                                                    itemSynced.SyncedDate = System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                    QBItemSynced.Save(itemSynced);
                                                }
                                            }
                                            else
                                            {
                                                // Write log
                                                fs.WriteLine(" - Import item: " + ite.Name + "... Failed"); 
                                                fs.WriteLine(" - " + err);

                                            }

                                        }
                                        else
                                        {
                                            if (comp.IsUpdateItem)
                                            {
                                                // Only an existing service item can be updated as a
                                                // service. Any other type with the same name is
                                                // logged as a failure.
                                                if (itemRes.ItemServiceRet != null)
                                                {
                                                    ite.ListID = itemRes.ItemServiceRet.ListID.GetValue();
                                                    ite.Editsequence = itemRes.ItemServiceRet.EditSequence.GetValue();

                                                    IItemServiceRet itemRet = ite.UpdateItemService(ref err,comp);
                                                    if (itemRet != null)
                                                    {

                                                        // Write log
                                                        fs.WriteLine(" - Import item: " + ite.Name + "... DONE");

                                                        resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemRet.ListID.GetValue(), ite.Id, comp.URL, comp.Key, comp.Token, false);
                                                        if (resUpdateAPI == "Success")
                                                        {
                                                            QBItemSynced itemSynced = new QBItemSynced();
                                                            itemSynced.QBID = itemRet.ListID.GetValue();
                                                            itemSynced.SyncedDate = System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                            QBItemSynced.Save(itemSynced);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Write log
                                                        fs.WriteLine(" - Import item: " + ite.Name + "... Failed");
                                                        fs.WriteLine(" - " + err);

                                                    }
                                                }
                                                else
                                                {
                                                    // Write log
                                                    fs.WriteLine(" - Import item: " + ite.Name + "... Failed");
                                                    fs.WriteLine(" - " + "Can not import item. Because of same name of different type already exists.");


                                                }
                                            }
                                            else
                                            {

                                                // The same lookup chain as in the inventory branch,
                                                // with the same true and false arguments per type.
                                                if (itemRes.ItemInventoryRet != null)
                                                {
                                                    itemQBID = itemRes.ItemInventoryRet.ListID.GetValue();
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, true);
                                                }
                                                else if (itemRes.ItemNonInventoryRet != null)
                                                {
                                                    itemQBID = itemRes.ItemNonInventoryRet.ListID.GetValue();
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, true);
                                                }
                                                else if (itemRes.ItemServiceRet != null)
                                                {
                                                    itemQBID = itemRes.ItemServiceRet.ListID.GetValue();
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, false);
                                                }
                                                else if (itemRes.ItemDiscountRet != null)
                                                {
                                                    itemQBID = itemRes.ItemDiscountRet.ListID.GetValue();
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, false);
                                                }
                                                else if (itemRes.ItemSalesTaxRet != null)
                                                {
                                                    itemQBID = itemRes.ItemSalesTaxRet.ListID.GetValue();
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, false);
                                                }
                                                else
                                                {
                                                    itemQBID = "QBID-Nontype";
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, false);

                                                }
                                                if (resUpdateAPI == "Success")
                                                {
                                                    QBItemSynced itemSynced = new QBItemSynced();
                                                    itemSynced.QBID = itemQBID;
                                                    itemSynced.SyncedDate = System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                    QBItemSynced.Save(itemSynced);
                                                }

                                            }

                                        }
                                    }
                                    else if (ite.ItemType == "noninventory")
                                    {
                                        // Non-inventory items follow the same pattern. The add and
                                        // update paths pass false as the last argument, while an
                                        // existing non-inventory record found by name is reported
                                        // with true.
                                        string itemQBID = "";
                                        string resUpdateAPI = "";
                                        if (itemRes == null && err == "")
                                        {

                                            IItemNonInventoryRet itemRet = ite.AddItemNonInventory(ref err,comp);
                                            if (itemRet != null)
                                            {

                                                // Write log
                                                fs.WriteLine(" - Import item: " + ite.Name + "... DONE");

                                                resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemRet.ListID.GetValue(), ite.Id, comp.URL, comp.Key, comp.Token, false);
                                                if (resUpdateAPI == "Success")
                                                {
                                                    QBItemSynced itemSynced = new QBItemSynced();
                                                    itemSynced.QBID = itemRet.ListID.GetValue();
                                                    itemSynced.SyncedDate = System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                    QBItemSynced.Save(itemSynced);
                                                }
                                            }
                                            else
                                            {
                                                // Write log
                                                fs.WriteLine(" - Import item: " + ite.Name + "... Failed"); 
                                                fs.WriteLine(" - " + err); 
                                            }
                                        }
                                        else
                                        {
                                            if (comp.IsUpdateItem)
                                            {
                                                // Only an existing non-inventory item can be updated
                                                // here. EditSequence and ListID come from that
                                                // record.
                                                if (itemRes.ItemNonInventoryRet != null)
                                                {
                                                    ite.Editsequence = itemRes.ItemNonInventoryRet.EditSequence.GetValue();
                                                    ite.ListID = itemRes.ItemNonInventoryRet.ListID.GetValue();

                                                    IItemNonInventoryRet itemRet = ite.UpdateItemNonInventory(ref err,comp);
                                                    if (itemRet != null)
                                                    {

                                                               // Write log
                                                        fs.WriteLine(" - Import item: " + ite.Name + "... DONE");


                                                        resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemRet.ListID.GetValue(), ite.Id, comp.URL, comp.Key, comp.Token, false);
                                                        if (resUpdateAPI == "Success")
                                                        {
                                                            QBItemSynced itemSynced = new QBItemSynced();
                                                            itemSynced.QBID = itemRet.ListID.GetValue();
                                                            itemSynced.SyncedDate = System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                            QBItemSynced.Save(itemSynced);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Write log
                                                        fs.WriteLine(" - Import item: " + ite.Name + "... Failed"); 
                                                        fs.WriteLine(" - " + err); 
                                                    }
                                                }
                                                else
                                                {
                                                    // Write log
                                                    fs.WriteLine(" - Import item: " + ite.Name + "... Failed"); 
                                                    fs.WriteLine(" - " + "Can not import item. Because of same name of different type already exists."); 

                                                }
                                            }
                                            else
                                            {
                                                // The same lookup chain as in the inventory branch.
                                                if (itemRes.ItemInventoryRet != null)
                                                {
                                                    itemQBID = itemRes.ItemInventoryRet.ListID.GetValue();
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, true);
                                                }
                                                else if (itemRes.ItemNonInventoryRet != null)
                                                {
                                                    itemQBID = itemRes.ItemNonInventoryRet.ListID.GetValue();
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, true);
                                                }
                                                else if (itemRes.ItemServiceRet != null)
                                                {
                                                    itemQBID = itemRes.ItemServiceRet.ListID.GetValue();
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, false);
                                                }
                                                else if (itemRes.ItemDiscountRet != null)
                                                {
                                                    itemQBID = itemRes.ItemDiscountRet.ListID.GetValue();
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, false);
                                                }
                                                else if (itemRes.ItemSalesTaxRet != null)
                                                {
                                                    itemQBID = itemRes.ItemSalesTaxRet.ListID.GetValue();
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, false);
                                                }
                                                else
                                                {
                                                    itemQBID = "QBID-Nontype";
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, false);

                                                }
                                                if (resUpdateAPI == "Success")
                                                {
                                                    QBItemSynced itemSynced = new QBItemSynced();
                                                    itemSynced.QBID = itemQBID;
                                                    itemSynced.SyncedDate = System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                    QBItemSynced.Save(itemSynced);
                                                }
                                            }
                                        }
                                    }
                                    else if (ite.ItemType == "discount")
                                    {
                                        // Discount items follow the same pattern, with false on
                                        // the add and update paths.
                                        string itemQBID = "";
                                        string resUpdateAPI = "";
                                        if (itemRes == null && err == "")
                                        {

                                            IItemDiscountRet itemRet = ite.AddItemDiscount(ref err,comp);
                                            if (itemRet != null)
                                            {

                                                // Write log
                                                fs.WriteLine(" - Import item: " + ite.Name + "... DONE");

                                                resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemRet.ListID.GetValue(), ite.Id, comp.URL, comp.Key, comp.Token, false);
                                                if (resUpdateAPI == "Success")
                                                {
                                                    QBItemSynced itemSynced = new QBItemSynced();
                                                    itemSynced.QBID = itemRet.ListID.GetValue();
                                                    itemSynced.SyncedDate = System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                    QBItemSynced.Save(itemSynced);
                                                }
                                            }
                                            else
                                            {
                                                // Write log
                                                fs.WriteLine(" - Import item: " + ite.Name + "... Failed"); 
                                                fs.WriteLine(" - " + err);

                                            }
                                        }
                                        else
                                        {
                                            if (comp.IsUpdateItem)
                                            {
                                                // Only an existing discount item can be updated
                                                // here.
                                                if (itemRes.ItemDiscountRet != null)
                                                {
                                                    ite.ListID = itemRes.ItemDiscountRet.ListID.GetValue();
                                                    ite.Editsequence = itemRes.ItemDiscountRet.EditSequence.GetValue();

                                                    IItemDiscountRet itemRet = ite.UpdateItemDiscount(ref err,comp);
                                                    if (itemRet != null)
                                                    {

                                                          // Write log
                                                        fs.WriteLine(" - Import item: " + ite.Name + "... DONE");

                                                        resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemRet.ListID.GetValue(), ite.Id, comp.URL, comp.Key, comp.Token, false);
                                                        if (resUpdateAPI == "Success")
                                                        {
                                                            QBItemSynced itemSynced = new QBItemSynced();
                                                            itemSynced.QBID = itemRet.ListID.GetValue();
                                                            itemSynced.SyncedDate = System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                            QBItemSynced.Save(itemSynced);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Write log
                                                        fs.WriteLine(" - Import item: " + ite.Name + "... Failed"); 
                                                        fs.WriteLine(" - " + err); 
                                                    }
                                                }
                                                else
                                                {
                                                    // Write log
                                                    fs.WriteLine(" - Import item: " + ite.Name + "... Failed"); 
                                                    fs.WriteLine(" - " + "Can not import item. Because of same name of different type already exists"); 

                                                }
                                            }
                                            else
                                            {
                                                // The same lookup chain as in the inventory branch.
                                                if (itemRes.ItemInventoryRet != null)
                                                {
                                                    itemQBID = itemRes.ItemInventoryRet.ListID.GetValue();
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, true);
                                                }
                                                else if (itemRes.ItemNonInventoryRet != null)
                                                {
                                                    itemQBID = itemRes.ItemNonInventoryRet.ListID.GetValue();
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, true);
                                                }
                                                else if (itemRes.ItemServiceRet != null)
                                                {
                                                    itemQBID = itemRes.ItemServiceRet.ListID.GetValue();
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, false);
                                                }
                                                else if (itemRes.ItemDiscountRet != null)
                                                {
                                                    itemQBID = itemRes.ItemDiscountRet.ListID.GetValue();
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, false);
                                                }
                                                else if (itemRes.ItemSalesTaxRet != null)
                                                {
                                                    itemQBID = itemRes.ItemSalesTaxRet.ListID.GetValue();
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, false);
                                                }
                                                else
                                                {
                                                    itemQBID = "QBID-Nontype";
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, false);

                                                }
                                                if (resUpdateAPI == "Success")
                                                {
                                                    QBItemSynced itemSynced = new QBItemSynced();
                                                    itemSynced.QBID = itemQBID;
                                                    itemSynced.SyncedDate = System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                    QBItemSynced.Save(itemSynced);
                                                }
                                            }
                                        }
                                    }
                                    else if (ite.ItemType == "sales tax item")
                                    {
                                        // Sales tax items follow the same pattern, with false on
                                        // the add and update paths.
                                        string itemQBID = "";
                                        string resUpdateAPI = "";
                                        if (itemRes == null && err == "")
                                        {

                                            IItemSalesTaxRet itemRet = ite.AddItemSalesTax(ref err,comp);
                                            if (itemRet != null)
                                            {

                                                // Write log
                                                fs.WriteLine(" - Import item: " + ite.Name + "... DONE"); 

                                                resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemRet.ListID.GetValue(), ite.Id, comp.URL, comp.Key, comp.Token, false);
                                                if (resUpdateAPI == "Success")
                                                {
                                                    QBItemSynced itemSynced = new QBItemSynced();
                                                    itemSynced.QBID = itemRet.ListID.GetValue();
                                                    itemSynced.SyncedDate = System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                    QBItemSynced.Save(itemSynced);
                                                }
                                            }
                                            else
                                            {
                                                // Write log
                                                fs.WriteLine(" - Import item: " + ite.Name + "... Failed"); 
                                                fs.WriteLine(" - " + err); 

                                            }
                                        }
                                        else
                                        {
                                            if (comp.IsUpdateItem)
                                            {
                                                // Only an existing sales tax item can be updated
                                                // here.
                                                if (itemRes.ItemSalesTaxRet != null)
                                                {
                                                    ite.ListID = itemRes.ItemSalesTaxRet.ListID.GetValue();
                                                    ite.Editsequence = itemRes.ItemSalesTaxRet.EditSequence.GetValue();

                                                    IItemSalesTaxRet itemRet = ite.UpdateItemSalesTax(ref err,comp);
                                                    if (itemRet != null)
                                                    {

                                                        // Write log
                                                        fs.WriteLine(" - Import item: " + ite.Name + "... DONE"); 

                                                        resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemRet.ListID.GetValue(), ite.Id, comp.URL, comp.Key, comp.Token, false);
                                                        if (resUpdateAPI == "Success")
                                                        {
                                                            QBItemSynced itemSynced = new QBItemSynced();
                                                            itemSynced.QBID = itemRet.ListID.GetValue();
                                                            itemSynced.SyncedDate = System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                            QBItemSynced.Save(itemSynced);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Write log
                                                        fs.WriteLine(" - Import item: " + ite.Name + "... Failed"); 
                                                        fs.WriteLine(" - " + err); 

                                                    }
                                                }
                                                else
                                                {
                                                    // Write log
                                                    fs.WriteLine(" - Import item: " + ite.Name + "... Failed"); 
                                                    fs.WriteLine(" - " + "Can not import item. Because of same name of different type already exists"); 

                                                }
                                            }
                                            else
                                            {
                                                // The same lookup chain as in the inventory branch.
                                                if (itemRes.ItemInventoryRet != null)
                                                {
                                                    itemQBID = itemRes.ItemInventoryRet.ListID.GetValue();
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, true);
                                                }
                                                else if (itemRes.ItemNonInventoryRet != null)
                                                {
                                                    itemQBID = itemRes.ItemNonInventoryRet.ListID.GetValue();
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, true);
                                                }
                                                else if (itemRes.ItemServiceRet != null)
                                                {
                                                    itemQBID = itemRes.ItemServiceRet.ListID.GetValue();
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, false);
                                                }
                                                else if (itemRes.ItemDiscountRet != null)
                                                {
                                                    itemQBID = itemRes.ItemDiscountRet.ListID.GetValue();
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, false);
                                                }
                                                else if (itemRes.ItemSalesTaxRet != null)
                                                {
                                                    itemQBID = itemRes.ItemSalesTaxRet.ListID.GetValue();
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, false);
                                                }
                                                else
                                                {
                                                    itemQBID = "QBID-Nontype";
                                                    resUpdateAPI = ServiceSync.UpdateItemQBID(ref err,itemQBID, ite.Id, comp.URL, comp.Key, comp.Token, false);

                                                }
                                                if (resUpdateAPI == "Success")
                                                {
                                                    QBItemSynced itemSynced = new QBItemSynced();
                                                    itemSynced.QBID = itemQBID;
                                                    itemSynced.SyncedDate = System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                    QBItemSynced.Save(itemSynced);
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                            catch (Exception syncError) { Logs.Log.Add(syncError); }

                        }

                        #endregion
                    }

                    // The empty list is replaced by the fetch below.
                    List<QBInvoice> invoices = new List<QBInvoice>();
                    err = "";
                    fs.WriteLine(" Import new Invoices into QuickBooks."); 
                    // A null reply only logs "Cannot find new Invoices". An empty list still loads
                    // the lookup tables and shows the start and count balloons.
                    invoices = ServiceSync.GetInvoices(ref err, comp.URL, comp.Key, comp.Token);
                    if (invoices != null)
                    {
                        // The terms, classes and sales tax that this company file already holds,
                        // so that invoices refer to them instead of trying to add them again.
                        Constants.HashQBTerms = QBTerms.GetQBTerms() ?? new Hashtable();
                        Constants.HashQBClass = QBClass.GetAll();
                        Constants.HashQBItemsSalesTax = QBItem.GetItemSalesTaxs() ?? new Hashtable();
                        Constants.HashQBSalesTaxCode = QBSalesTaxCode.GetTaxCodes() ?? new Hashtable();
                        // The tray icon belongs to the UI thread and this code runs on the worker,
                        // so each balloon is queued with BeginInvoke.
                        BeginInvoke(new MethodInvoker(() => notifyGrow.ShowBalloonTip(500, "ElroTix QuickBooks Integration", "Invoice import…", ToolTipIcon.Info)));
                        // Each balloon is followed by a pause as long as its timeout. With one
                        // pause per invoice, 20 invoices add at least 10 seconds to the run.
                        System.Threading.Thread.Sleep(500);
                        for (int i = 0; i < invoices.Count; i++)
                        {
                            try
                            {
                                // Checked before each invoice. Returning here skips the remaining
                                // invoices and all payments, and the finally still closes the log.
                                if (_IsStop)
                                    return;

                                // A new local in each iteration, so each queued balloon lambda
                                // keeps its own invoice.
                                QBInvoice invo = invoices[i];
                                BeginInvoke(new MethodInvoker(() => notifyGrow.ShowBalloonTip(500, "ElroTix QuickBooks Integration", "Invoice #" + invo.InvoiceNo + " import", ToolTipIcon.Info)));
                                System.Threading.Thread.Sleep(500);
                                err = "";

                                // Invoices without lines are not sent to QuickBooks and are logged
                                // as failed.
                                if (invo.listLine.Count > 0)
                                {
                                    // Matched by invoice number. Found means the invoice is
                                    // modified; not found with no error means it is added; a
                                    // lookup error is only logged.
                                    IInvoiceRet ret = QBInvoice.Exist(ref err, invo.InvoiceNo);
                                    if (ret != null)
                                    {
                                        // TxnID and EditSequence of the existing transaction let
                                        // Mod change that invoice instead of adding a second one.
                                        invo.TxnID = ret.TxnID.GetValue();
                                        invo.EditSequence = ret.EditSequence.GetValue();
                                        err = "";
                                        IInvoiceRet modRet = invo.Mod(ref err, comp);
                                        if (modRet != null)
                                        {                
                                            fs.WriteLine(" Transaction Invoice Number: " + invo.InvoiceNo + " ... DONE."); 
                                        }
                                        else
                                        {
                                            fs.WriteLine(" Transaction Invoice Number: " + invo.InvoiceNo + " ... Failed."); 
                                            fs.WriteLine(" - " + err); 
                                        }
                                    }
                                    else if (ret == null && err == "")
                                    {
                                        err = "";

                                        IInvoiceRet addRet = invo.Add(ref err, comp);
                                        if (addRet != null)
                                        {

                                            fs.WriteLine(" Transaction Invoice Number: " + invo.InvoiceNo + " ... DONE."); 
                                        }
                                        else
                                        {

                                            fs.WriteLine(" Transaction Invoice Number: " + invo.InvoiceNo + " ... Failed."); 
                                            fs.WriteLine(" - " + err); 
                                        }
                                    }
                                    else if (err != "")
                                    {
                                        fs.WriteLine(" Transaction Invoice Number: " + invo.InvoiceNo + " ... Failed."); 
                                        fs.WriteLine(" - " + err); 
                                    }

                                }
                                else
                                {
                                    fs.WriteLine(" Transaction Invoice Number: " + invo.InvoiceNo + " ... Failed."); 
                                    fs.WriteLine(" - " + "Cannot import Transaction blank."); 
                                }

                            }
                            catch (Exception syncError) { Logs.Log.Add(syncError); }
                        }

                        // The count covers every fetched invoice, including ones that failed or
                        // were skipped.
                        BeginInvoke(new MethodInvoker(() => notifyGrow.ShowBalloonTip(500, "ElroTix QuickBooks Integration", invoices.Count + " Invoices have been imported.", ToolTipIcon.Info)));
                        System.Threading.Thread.Sleep(500);
                    }
                    else
                    {
                        fs.WriteLine(" Cannot find new Invoices."); 
                    }

                    List<QBPayment> payments = new List<QBPayment>();
                    err = "";
                    // Payments run after invoices, so a stop request during the invoice loop never
                    // reaches them.
                    fs.WriteLine(" Import new Payments into QuickBooks."); 
                    // A null reply only logs "Cannot find new Payments".
                    payments = ServiceSync.GetPayments(ref err, comp.URL, comp.Key, comp.Token);
                    if (payments != null)
                    {
                        // Payment methods are read once before the loop and kept in Constants. A
                        // null result becomes an empty table.
                        Constants.HashQBPaymentMethod = QBPaymentMethod.GetPaymentMethods() ?? new Hashtable();
                        BeginInvoke(new MethodInvoker(() => notifyGrow.ShowBalloonTip(500, "ElroTix QuickBooks Integration", "Payment Import", ToolTipIcon.Info)));
                        System.Threading.Thread.Sleep(500);
                        for (int i = 0; i < payments.Count; i++)
                        {
                            // Checked outside the per-payment try, with the same effect as in the
                            // invoice loop.
                            if (_IsStop)
                                return;
                            try
                            {
                                // A new local in each iteration, so each balloon shows its own
                                // reference number.
                                QBPayment payment = payments[i];
                                BeginInvoke(new MethodInvoker(() => notifyGrow.ShowBalloonTip(500, "ElroTix QuickBooks Integration", "Payment Ref #" + payment.RefNumber + " imported", ToolTipIcon.Info)));
                                System.Threading.Thread.Sleep(500);
                                err = "";

                                // A total of zero or more becomes a received payment. A negative
                                // total becomes a credit memo, followed by a check or a card
                                // refund depending on the method name.
                                if (payment.TotalAmount >= 0)
                                {
                                    IReceivePaymentRet ret = payment.Add(ref err, comp);
                                    if (ret != null)
                                    {

                                        fs.WriteLine(" Payment ref #: " + payment.RefNumber + " ... DONE."); 
                                    }
                                    else
                                    {

                                        fs.WriteLine(" Payment ref #: " + payment.RefNumber + " ... Failed."); 
                                        fs.WriteLine(" -  Failed to add payment: " + err); 
                                    }
                                }
                                else
                                {
                                    // An empty method cannot be matched to a refund type, so the
                                    // payment is logged as failed before any credit memo is made.
                                    if (payment.PaymentMethod != "")
                                    {
                                        // The credit memo is made first, because the check and
                                        // card refund calls below both take it.
                                        ICreditMemoRet cmret = QBCreditMemo.Add(ref err, comp, payment);
                                        if (cmret != null)
                                        {
                                            // check or cash
                                            if (payment.PaymentMethod.ToLower().Contains("check") || payment.PaymentMethod.ToLower().Contains("cash"))
                                            {
                                                // Cash and check are tested first, as lower-case
                                                // substrings, so "Cash" or "Check #12" both lead to
                                                // a check built from the credit memo.
                                                ICheckRet chret = QBCheck.Add(ref err, comp, cmret);
                                                if (chret != null)
                                                {

                                                    fs.WriteLine(" Payment ref #: " + payment.RefNumber + " ... DONE."); 
                                                }
                                                else
                                                {

                                                    fs.WriteLine(" Payment ref #: " + payment.RefNumber + " ... Failed."); 
                                                    fs.WriteLine(" - " + err); 
                                                }
                                            }
                                            else if (payment.PaymentMethod.ToLower().Replace(" ", "").Contains("creditcard") || payment.PaymentMethod.ToLower().Contains("cc") ||
                                                        payment.PaymentMethod.ToLower().Replace(" ", "").Contains("ame") || payment.PaymentMethod.ToLower().Replace(" ", "").Contains("visa") ||
                                                        payment.PaymentMethod.ToLower().Replace(" ", "").Contains("disc") || payment.PaymentMethod.ToLower().Replace(" ", "").Contains("master"))
                                            {
                                                // Card names are matched after spaces are removed:
                                                // "American Express" becomes "americanexpress" and
                                                // matches "ame", and "Master Card" matches "master".
                                                // "cc" is tested before spaces are removed. A method
                                                // that matches neither group gets only the credit
                                                // memo, with no log line.
                                                IARRefundCreditCardRet aRret = QBCreditMemo.Refund(ref err, comp, cmret, payment.PaymentMethod);
                                                if (aRret != null)
                                                {

                                                    fs.WriteLine(" Payment ref #: " + payment.RefNumber + " ... DONE."); 
                                                }
                                                else
                                                {

                                                    fs.WriteLine(" Payment ref #: " + payment.RefNumber + " ... Failed."); 
                                                    fs.WriteLine(" - " + err); 
                                                }
                                            }


                                        }
                                        else
                                        {

                                            fs.WriteLine(" Payment ref #: " + payment.RefNumber + " ... Failed."); 
                                            fs.WriteLine(" - Failed to add credit memo: " + err); 
                                        }
                                    }
                                    else
                                    {

                                        fs.WriteLine(" Payment ref Number: " + payment.RefNumber + " ... Failed."); 
                                        fs.WriteLine(" - Cannot import with empty payment method"); 
                                    }
                                }

                            }
                            catch (Exception syncError) { Logs.Log.Add(syncError); }

                        }
                        // The count covers every fetched payment, whatever each result was.
                        BeginInvoke(new MethodInvoker(() => notifyGrow.ShowBalloonTip(500, "ElroTix QuickBooks Integration", payments.Count + " Payments have been imported.", ToolTipIcon.Info)));
                        System.Threading.Thread.Sleep(500);
                    }
                    else
                    {
                        fs.WriteLine(" Cannot find new Payments."); 
                    }



                }
                catch (Exception ex) { Logs.Log.Add(ex); }

            }
            finally
            {
                // Disposing the writer flushes and closes the daily log on every exit path.
                if (fs != null)
                    fs.Dispose();
            }

        }



        /// <summary>
        /// Sync Now: collects the checked rows and shows one modal dlgSyncProgessnew per company,
        /// in grid order, each closing before the next opens. This path does not touch timer1,
        /// _IsAutoRunning or QBLastExportDate.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            btnExport.Select();
            try
            {
                // The AppStarting cursor shows only while rows are read. It is reset before any
                // dialog or message opens.
                this.Cursor = Cursors.AppStarting;
                bool isSelected = false;
                List<QBCompany> listCompanies = new List<QBCompany>();

                for (int i = 0; i < dgvCompanies.Rows.Count; i++)
                {
                    try
                    {

                        // A row with an empty ID makes int.Parse throw, and the empty catch skips
                        // that row.
                        int comID = int.Parse(dgvCompanies.Rows[i].Cells["colCompanyID"].Value.ToString());

                        // Only a value whose text is "True" counts as checked. Null and false are
                        // skipped.
                        if (dgvCompanies.Rows[i].Cells["colChecked"].Value != null && dgvCompanies.Rows[i].Cells["colChecked"].Value.ToString() == "True")
                        {
                            isSelected = true;
                            // An ID that is missing from _HashCompanies gives an empty QBCompany
                            // rather than null.
                            QBCompany com = _HashCompanies[comID] == null ? new QBCompany() : (QBCompany)_HashCompanies[comID];

                            listCompanies.Add(com);


                        }
                    }
                    catch { }

                }

                // ExitDialog is called on the shared progress window here, again in the branch
                // with nothing selected, and once more after the loop.
                progress.ExitDialog();
                this.Cursor = Cursors.Default;


                if (!isSelected)
                {
                    progress.ExitDialog();
                    this.Cursor = Cursors.Default;
                    MessageBox.Show("Please select a company file first.", "ElroTix QuickBooks Integration", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                else
                {
                    // QuickBooks processes are killed only when more than one company is synced.
                    // With a single company the running QuickBooks is left open.
                    bool isKillQB = true;
                    if (listCompanies.Count == 1)
                        isKillQB = false;


                    for (int i = 0; i < listCompanies.Count; i++)
                    {
                        try
                        {
                            QBCompany comp = listCompanies[i];
                            // The dialog gets the company and isKillQB. ShowDialog(this) blocks
                            // until it closes.
                            dlgSyncProgessnew frm = new dlgSyncProgessnew(comp, isKillQB);
                            frm.ShowDialog(this);

                            try
                            {
                                // After each dialog, when several companies are synced, every
                                // process whose name contains "qbw32" is killed before the next
                                // company. The first failure ends that pass and is ignored.
                                if (isKillQB)
                                {
                                    foreach (System.Diagnostics.Process p in System.Diagnostics.Process.GetProcesses())
                                    {
                                        if (p.ProcessName.ToLower().Contains("qbw32"))
                                        {
                                            p.Kill();
                                        }
                                    }
                                }
                            }
                            catch { }

                        }
                        catch { }

                    }
                }





            }
            catch (Exception ex)
            {

                // Errors collecting rows are logged. Errors from a single dialog or process kill
                // were already swallowed inside the loop.
                Logs.Log.Add(ex);

            }
            progress.ExitDialog();
        }



        private void btnSettings_Click(object sender, EventArgs e)
        {
            try
            {
                // The settings dialog is modal.
                frmSettings frm = new frmSettings();
                frm.ShowDialog();
                // Reloads so timer1_Tick and the next btnAutorun_Click read the saved TimeEvery,
                // TimeHour, TimeMinute and AutoStart. A running timer keeps its old Interval,
                // which is set only when auto sync is enabled.
                Settings1.Default.Reload();
            }
            catch (Exception ex) { Logs.Log.Add(ex); }
        }




        private void notifyGrow_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Undoes the Minimized state, the hidden taskbar button and the Hide applied when auto
            // sync starts. timer1 and the worker are not touched.
            this.WindowState = FormWindowState.Normal;
            this.ShowInTaskbar = true;
            this.Show();
        }

        private void mnuOpen_Click(object sender, EventArgs e)
        {

            // The same restore steps as a double click on the tray icon.
            this.WindowState = FormWindowState.Normal;
            this.ShowInTaskbar = true;
            this.Show();
        }

        /// <summary>
        /// The button text holds the on/off state: "Disable Auto Sync" means auto sync is on.
        /// frmMain_Load also has this called with a null sender when AutoStart is set.
        /// </summary>
        private void btnAutorun_Click(object sender, EventArgs e)
        {
            // Moves focus to the button before the state is changed.
            btnAutorun.Select();
            if (btnAutorun.Text == "Disable Auto Sync")
            {
                // A run already under way is not cut off. It sees _IsStop at its next company,
                // invoice or payment, and AutoSyncWorker_RunWorkerCompleted then leaves timer1
                // stopped.
                timer1.Stop();
                timer1.Enabled = false;
                _IsStop = _IsAutoRunning;
                btnAutorun.Text = "Enable Auto Sync";
            }
            else
            {
                // Cancel returns before the button text changes, so auto sync stays off.
                if (MessageBox.Show("This will start the auto sync process and hide the application in the system tray.", 
                    "ElroTix QuickBooks Integration", 
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) 
                    == System.Windows.Forms.DialogResult.Cancel)
                { 
                    return; 
                }

                // The text changes before the selection check, so the button reads Disable Auto
                // Sync even when the no-company warning follows.
                btnAutorun.Text = "Disable Auto Sync";

                // SyncData appends its log in this folder and does not create it.
                if(!Directory.Exists(Application.StartupPath + "\\SyncLogs"))
                {
                    Directory.CreateDirectory(Application.StartupPath + "\\SyncLogs");
                }
                

                // A new copy of the selection is taken each time auto sync is enabled.
                _HashSelected = new Hashtable();
                bool isSelected = false;

                for (int i = 0; i < dgvCompanies.Rows.Count; i++)
                {
                    try
                    {
                        // Rows whose ID cannot be parsed are logged and left out.
                        int comID = int.Parse(dgvCompanies.Rows[i].Cells["colCompanyID"].Value.ToString());
                        if (dgvCompanies.Rows[i].Cells["colChecked"].Value != null && dgvCompanies.Rows[i].Cells["colChecked"].Value.ToString() == "True")
                        {
                            isSelected = true;
                            // Stores the _HashCompanies entry, which is null if that ID was never
                            // loaded.
                            _HashSelected[comID] = _HashCompanies[comID];

                        }
                    }
                    catch (Exception ex)
                    {
                        Logs.Log.Add(ex);
                    }

                }

                // With a null sender, as from the auto start in frmMain_Load, an empty selection
                // skips the warning and still starts auto sync. The worker then finds no companies
                // and does nothing.
                if (!isSelected && sender != null)
                {
                    System.Threading.Thread.Sleep(200);
                    MessageBox.Show("Please select a company file first.", "ElroTix QuickBooks Integration", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {

                    // Stop in the tray menu can be used from here on.
                    mnuStop.Enabled = true;

                    // Clears any old stop request, so the first run is not cut short.
                    _IsStop = false;
                    // Minimized, out of the taskbar and hidden, the form can be reached only
                    // through the tray icon and its menu.
                    WindowState = FormWindowState.Minimized;
                    ShowInTaskbar = false;
                    this.Hide();
                    notifyGrow.Visible = true;
                    notifyGrow.ShowBalloonTip(1000, "ElroTix QuickBooks Integration", "ElroTix started running", ToolTipIcon.Info);
                    try
                    {

                        // TimeEvery wins when both settings are set. With neither set, the form is
                        // hidden but timer1 never starts. A GetTime result of 0 or less gives an
                        // Interval below 1, which throws; the exception is logged and timer1 stays
                        // stopped.
                        if (!string.IsNullOrEmpty(Settings1.Default.TimeEvery))
                        {
                            // Timer.Interval is in milliseconds, and Constants.GetTime gives
                            // minutes: a result of 5 gives 300000 ms, five minutes.
                            timer1.Interval = Constants.GetTime(Settings1.Default.TimeEvery) * 60000;

                            timer1.Start();
                        }
                        else if (!string.IsNullOrEmpty(Settings1.Default.TimeHour))
                        {
                            // Time-of-day mode checks the clock twice a second. timer1_Tick
                            // compares it with TimeHour and TimeMinute.
                            timer1.Interval = 500;
                            timer1.Start();
                        }


                    }
                    catch (Exception ex) { Logs.Log.Add(ex); }
                }
            }

        }



        #region Timer
        /// <summary>
        /// Fires every TimeEvery interval, or every 500 ms in time-of-day mode. _IsAutoRunning
        /// keeps a second run from starting while one is active; the timer is stopped before the
        /// worker starts and restarted in AutoSyncWorker_RunWorkerCompleted unless a stop was asked for.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (!_IsAutoRunning)
            {
                // In TimeEvery mode every tick starts a run, so the interval itself is the
                // schedule. The next interval is counted from the end of the run, when
                // RunWorkerCompleted restarts timer1.
                if (!string.IsNullOrEmpty(Settings1.Default.TimeEvery))
                {
                    try
                    {
                        // The flag is set and the timer stopped before RunWorkerAsync, so no later
                        // tick can start a second run while the worker is busy.
                        _IsAutoRunning = true;
                        timer1.Stop();

                        AutoSyncWorker.RunWorkerAsync();

                    }
                    catch { }
                }
                else if (!string.IsNullOrEmpty(Settings1.Default.TimeHour))
                {
                    // An unreadable TimeHour falls back to hour 1 and an unreadable TimeMinute to
                    // minute 1, so bad settings schedule the run at 01:01.
                    int hour = 1;
                    try
                    {
                        hour = int.Parse(Settings1.Default.TimeHour);
                    }
                    catch { }
                    int minute = 1;
                    try
                    {
                        minute = int.Parse(Settings1.Default.TimeMinute);
                    }
                    catch { }

                    // With 500 ms ticks this matches during the set minute, e.g. hour 14 and
                    // minute 30 start a run at 14:30 on the 24-hour clock. A run whose start was
                    // saved as QBLastExportDate within that minute is not started again.
                    if (System.DateTime.Now.Hour == hour && System.DateTime.Now.Minute == minute
                        && Settings1.Default.QBLastExportDate < System.DateTime.Today.AddHours(hour).AddMinutes(minute))
                    {
                        // The same start sequence as in TimeEvery mode.
                        _IsAutoRunning = true;
                        timer1.Stop();
                        AutoSyncWorker.RunWorkerAsync();
                    }
                }
            }
        }


        #endregion

        /// <summary>
        /// Runs on a thread-pool thread. It takes the start time, animates the tray icon on a
        /// separate thread, then for each company in _HashSelected connects, syncs and, with
        /// several companies, kills QuickBooks. After the loop it saves the start time as
        /// QBLastExportDate.
        /// </summary>
        private void AutoSyncWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {

                // The designer leaves WorkerSupportsCancellation at its default of false, so only
                // _IsStop can end the run here.
                if (AutoSyncWorker.WorkerSupportsCancellation || _IsStop)
                    return;

                // On the worker thread this is true once the form's handle exists, so the body
                // runs; only the tray icon's balloons below are marshalled to the UI thread.
                if (this.InvokeRequired)
                {
                    string msg = "";
                    // An empty selection, as from an auto start with nothing checked, skips
                    // everything, including saving QBLastExportDate.
                    if (_HashSelected != null && _HashSelected.Count > 0)
                    {
                        // The start time, not the finish time, is what gets saved as
                        // QBLastExportDate. timer1_Tick compares against it.
                        DateTime t = System.DateTime.Now;
                        // A saved date later than DateTime.MinValue replaces this fixed default,
                        // which is passed to SyncData for each company.
                        DateTime lastexport = DateTime.Parse("2000-01-01");
                        if (Settings1.Default.QBLastExportDate > DateTime.MinValue)
                            lastexport = Settings1.Default.QBLastExportDate;

                        // NotifyProgress runs on its own thread and loops while _IsAutoRunning is
                        // true, which lasts until AutoSyncWorker_RunWorkerCompleted.
                        System.Threading.Thread tr = new System.Threading.Thread(new System.Threading.ThreadStart(NotifyProgress));
                        tr.Start();

                        // The same rule as Sync Now: QuickBooks is killed between companies only
                        // when more than one company is selected.
                        bool isKillQB = true;
                        if (_HashSelected.Count == 1)
                            isKillQB = false;


                        foreach (int comID in _HashSelected.Keys)
                        {
                            // A stop request returns before the next company and skips saving
                            // QBLastExportDate.
                            if (_IsStop)
                                return;

                            QBCompany comp = (QBCompany)_HashSelected[comID];
                            // Each balloon is followed by a 300 ms pause, which paces the tray
                            // messages.
                            BeginInvoke(new MethodInvoker(() => notifyGrow.ShowBalloonTip(300, "ElroTix QuickBooks Integration", "Connecting to QuickBooks file... ", ToolTipIcon.Info)));
                            System.Threading.Thread.Sleep(300);

                            // A failed connection is logged with msg and the loop moves on to the
                            // next company.
                            if (ConnectQuickBooksFile(ref msg, comp.Path, isKillQB))
                            {
                                BeginInvoke(new MethodInvoker(() => notifyGrow.ShowBalloonTip(300, "ElroTix QuickBooks Integration", "Starting import... ", ToolTipIcon.Info)));
                                System.Threading.Thread.Sleep(300);
                                // Every company in a run gets the same lastexport value.
                                SyncData(comp, lastexport);
                                BeginInvoke(new MethodInvoker(() => notifyGrow.ShowBalloonTip(300, "ElroTix QuickBooks Integration", "Import Done!", ToolTipIcon.Info)));
                                // With several companies, QuickBooks is killed after each company
                                // that synced. A company whose connection failed leaves it
                                // running.
                                if (isKillQB)
                                {
                                    try
                                    {

                                        foreach (System.Diagnostics.Process p in System.Diagnostics.Process.GetProcesses())
                                        {
                                            if (p.ProcessName.ToLower().Contains("qbw32"))
                                            {
                                                p.Kill();
                                            }
                                        }

                                    }
                                    catch { }
                                }
                            }
                            else
                            {
                                BeginInvoke(new MethodInvoker(() => notifyGrow.ShowBalloonTip(300, "ElroTix QuickBooks Integration", "Cannot connect to QuickBooks file.", ToolTipIcon.Info)));
                                Logs.Log.Add(msg);
                            }

                        }
                        // Saved after all companies, even those that failed to connect. Save
                        // writes it to the stored settings, so later ticks and later starts see
                        // it.
                        Settings1.Default.QBLastExportDate = t;

                        Settings1.Default.Save();

                    }

                }

            }
            catch (Exception ex)
            {
                // An exception ends the whole run here and skips saving QBLastExportDate.
                // AutoSyncWorker_RunWorkerCompleted still runs and restarts timer1.
                Logs.Log.Add(ex);

            }

        }

        /// <summary>
        /// Runs on the UI thread after DoWork ends, whether it returned early, finished or caught
        /// an exception. Clears _IsStop and _IsAutoRunning and restarts timer1 for the next cycle,
        /// unless Disable or Stop was pressed during the run.
        /// </summary>
        private void AutoSyncWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {

                // A completion with _IsAutoRunning already false changes nothing.
                if (_IsAutoRunning)
                {
                    if (!_IsStop)
                        timer1.Start();
                    _IsStop = false;
                    _IsAutoRunning = false;
                    AutoSyncWorker.Dispose();

                }
            }
            catch (Exception ex)
            {
                Logs.Log.Add(ex);
            }

        }

        /// <summary>
        /// Animates the tray icon on its own thread while a run is active. It shows eight frames,
        /// 1.ico to 8.ico, at 200 ms each, so one cycle takes 1.6 seconds. After the run it shows
        /// 64.ico.
        /// </summary>
        public  void NotifyProgress()
        {
            try
            {
                // NotifyIcon draws on the thread that sets it, so every change is handed to the
                // UI thread.
                Invoke(new MethodInvoker(() =>
                {
                    // The designer's tray icon is dropped here. After the run, 64.ico is shown in
                    // its place.
                    notifyGrow.Icon = null;

                    notifyGrow.Visible = true;
                    notifyGrow.BalloonTipTitle = "Syncing...";
                    notifyGrow.BalloonTipIcon = ToolTipIcon.Info;
                }));
                System.Drawing.Icon icon;
                // _IsAutoRunning is checked only between full cycles, so the resting icon can
                // appear up to about 1.6 seconds after the run ends.
                while (_IsAutoRunning)
                {

                    // Invoke, not BeginInvoke, is used because it waits for the UI thread. The
                    // lambda therefore reads icon before the next frame overwrites that shared
                    // variable.
                    for (int i = 1; i < 9; i++)
                    {
                        // Each pass loads the frames again from embedded resources. The using
                        // block closes each stream once its Icon is built.
                        using (System.IO.Stream frame = Constants.cAssembly.GetManifestResourceStream("QuickBooksSync.Images." + i.ToString() + ".ico"))
                            icon = new Icon(frame);
                        // The replaced frame is disposed once the tray shows the new one.
                        Invoke(new MethodInvoker(() => { Icon old = notifyGrow.Icon; notifyGrow.Icon = icon; old?.Dispose(); }));
                        // The 200 ms pause sets the frame rate of the animation.
                        System.Threading.Thread.Sleep(200);
                    }
                }

                try
                {
                    // The resting icon is set in the same way. Any failure leaves the last frame
                    // showing.
                    using (System.IO.Stream frame = Constants.cAssembly.GetManifestResourceStream("QuickBooksSync.Images.64.ico"))
                        icon = new Icon(frame);
                    Invoke(new MethodInvoker(() => { Icon old = notifyGrow.Icon; notifyGrow.Icon = icon; old?.Dispose(); }));
                }
                catch { }
            }
            catch (Exception ex) { Logs.Log.Add(ex); }
        }

        /// <summary>
        /// Sets the stop flag read by the worker while an auto run is active. The customer and
        /// item loops in SyncData do not check it, so a run stops only at the next company,
        /// invoice or payment.
        /// </summary>
        private void mnuStop_Click(object sender, EventArgs e)
        {
            try
            {
                // Set only while a run is active, so pressing Stop between runs leaves no old
                // request to cut short the next run.
                _IsStop = _IsAutoRunning;
                // The UI thread sleeps one second here, and the window does not respond during
                // that time.
                System.Threading.Thread.Sleep(1000);
                // Stopping timer1 here also ends scheduling between runs. The button still reads
                // Disable Auto Sync and the Stop item stays enabled.
                timer1.Stop();
                this.WindowState = FormWindowState.Normal;
                this.ShowInTaskbar = true;
                this.Show();

            }
            catch (Exception ex) { Logs.Log.Add(ex); }
        }

        #endregion

    }
}
