/*
 * Windows Forms dialog that links a company record to a QuickBooks desktop company file and
 * chooses the default accounts, tax codes, default item and class settings for it. For an existing
 * record, Load shows the saved path, URL, key and token and runs ConnectQBFile automatically. A
 * successful connect fills the account, tax-code and item boxes, and the saved list IDs are then
 * looked up in hashAccount and hashTaxCode to reselect them. Connecting first asks a running
 * QuickBooks instance which file it has open and reuses that session; otherwise
 * ConnectQuickBooksFile opens a new session on the typed path. A static Progress dialog runs on
 * its own thread during a connect and is closed before any result is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using QBCommon = QBHelpers.QBCommunication;
using System.Threading;
using System.Diagnostics;
using QBHelpers;
using Logs;
using CactusControls;

namespace QuickBooksSync
{
    public partial class frmQBCompany : Form
    {
        #region Controls

        private PictureBox picTopLeft;
        private PictureBox pictureBox5;
        private PictureBox pictureBox8;
        private PictureBox pictureBox9;
        private PictureBox picTopCenter;
        private PictureBox picTopRight;
        private PictureBox picLogo;
        private Label lblTitle;
        private WhiteButton btnClose;
        private BlueButton btnSave;
        private TextBox txtCompanyFilePath;
        private Label label1;
        private WhiteButton btnBrowser;
        private WhiteButton btnConnecting;
        private Label label2;
        private TextBox txtQBDKey;
        private TextBox txtQBDToken;
        private Label label3;
        private Label label4;
        private GroupBox groupBox2;
        private Label label5;
        private Label label6;
        private Label label7;
        private ComboBox ddlAssetAccount;
        private ComboBox ddlCOGSAccount;
        private ComboBox ddlIncomeAccount;
        private ComboBox ddlNonInventoryExpAcc;
        private Label label8;
        private ComboBox ddlNonTaxable;
        private Label label10;
        private ComboBox ddlTaxable;
        private Label label9;
        private TabControl tabQBCompany;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private GroupBox groupBox4;
        private ComboBox ddlNonInventoryIncomeAcc;
        private ComboBox ddlServiceExpAcc;
        private Label label11;
        private GroupBox groupBox3;
        private GroupBox groupBox1;
        private TabPage tabPage3;
        private TabPage tabPage4;
        private GroupBox groupBox5;
        private ComboBox ddlServiceIncomeAcc;
        private Label label13;
        private DataGridView dgvCustomer;
        private PictureBox pictureBox1;
        private DataGridView dgvItems;
        private BlueButton btnImport;
        private CheckBox chkSelectAllItems;
        private TabPage tabPage5;
        private TabPage tabPage6;
        private DataGridView dgvQBCustomer;
        private DataGridView dgvQBItems;
        private CheckBox chkQBCustomerCheckAll;
        private CheckBox chkQBItemCheckAll;
        private BlueButton btnLoadData;
        private ToolTip toolTip1;
        private GroupBox groupBox7;
        private ComboBox ddlDiscountAccount;
        private Label label16;
        private MinimizeIcon minimizeIcon1;
        private CloseIcon closeIcon1;
        private GroupBox groupBox8;
        private ComboBox ddlAccountReceiveable;
        private Label label14;
        private TabPage tabPage7;
        private CheckBox chkItem;
        private CheckBox chkCustomer;
        private CheckBox chkEnableClasses;
        private ComboBox ddlAssignClass;
        private Label label15;
        private Label label17;
        private ComboBox ddlAccountDefaultLine;
        private GroupBox groupBox9;
        private Label label18;
        private ComboBox ddlItemDefaultLine;
        private Label label19;
        private GroupBox groupBox10;
        private TextBox txtAPIURL;
        private Label label20;
        private Label label21;
        private TabPage tabPage8;
        private DataGridView dgvCustomerNote;
        private GroupBox groupBox11;
        private CheckBox chkSelectAllNotes;
        private GroupBox groupBox12;
        private Label lblCompanyInfo;
        private Label lblUploadCustomerNotestoService;
        private Label lblUploadItemstoElroTix;
        private Label lblUploadCustomertoElroTix;
        private Label lblImportItemsIntoQB;
        private Label lblImportCustomer;
        private Label lblImportSettings;
        private Label lblAccountSettings;
        private Label label22;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private Label label23;
        private Panel panel4;
        private DataGridViewTextBoxColumn colCusNoteListID;
        private DataGridViewCheckBoxColumn colSelectCustomerNotes;
        private DataGridViewTextBoxColumn colNote;
        private DataGridViewTextBoxColumn colNoteDate;
        private DataGridViewTextBoxColumn colFullyQualifiedName;
        private Panel panel5;
        private CheckBox chkCustomerSelectAll;
        private DataGridViewCheckBoxColumn colCustomerSelect;
        private DataGridViewTextBoxColumn colCustomerID;
        private DataGridViewTextBoxColumn colCustomerName;
        private DataGridViewTextBoxColumn colCustomerCompany;
        private DataGridViewTextBoxColumn colCustomerEmail;
        private DataGridViewTextBoxColumn colCustomerPhone;
        private DataGridViewCheckBoxColumn colQBCusCheck;
        private DataGridViewTextBoxColumn colQBCusListID;
        private DataGridViewTextBoxColumn colQBCusName;
        private DataGridViewTextBoxColumn colQBCusCompany;
        private DataGridViewTextBoxColumn colQBCusEmail;
        private DataGridViewTextBoxColumn colQBCusPhone;
        private DataGridViewCheckBoxColumn colItemCheck;
        private DataGridViewTextBoxColumn colItemID;
        private DataGridViewTextBoxColumn colItemName;
        private DataGridViewTextBoxColumn colItemPartNo;
        private DataGridViewTextBoxColumn colItemPrice;
        private DataGridViewTextBoxColumn colItemCost;
        private DataGridViewTextBoxColumn colItemDescription;
        private DataGridViewTextBoxColumn colItemType;
        private DataGridViewCheckBoxColumn colQBItemSelect;
        private DataGridViewTextBoxColumn colQBItemListID;
        private DataGridViewTextBoxColumn colQBItemName;
        private DataGridViewTextBoxColumn colQBItemPartNumber;
        private DataGridViewTextBoxColumn colQBItemPrice;
        private DataGridViewTextBoxColumn colQBItemCost;
        private DataGridViewTextBoxColumn colQBItemDesc;
        private DataGridViewTextBoxColumn colQBItemType;
        private System.ComponentModel.IContainer components = null;

        #endregion Controls

        #region Variable

        /// <summary>
        /// Identifier passed to the constructor; a value above zero makes Load fetch and
        /// auto-connect that saved company, while zero or less treats the dialog as a new entry and
        /// hides the import and load buttons.
        /// </summary>
        private int _CompanyID;
        /// <summary>
        /// Starts as an empty record and is replaced by QBCompany.GetCompany in Load; its Path is
        /// also quoted in the retry prompt of GetPathQBFileOpen.
        /// </summary>
        private QBCompany _Company = new QBCompany();
        /// <summary>
        /// Set true once either connect route succeeds; Load restores saved selections only when it
        /// is true, and nothing in this class sets it back to false.
        /// </summary>
        private bool _IsConnectQB = false;
        /// <summary>
        /// Decides whether the close icon ends the dialog with DialogResult.OK or with a plain
        /// Close.
        /// </summary>
        private bool _IsResultOK = false;
        /// <summary>
        /// Drag state: set by MouseDown and cleared by MouseUp, while startX and startY hold the
        /// press point in the picture box's own coordinates.
        /// </summary>
        bool dragStarted = false;
        int startX = 0;
        int startY = 0;
        /// <summary>
        /// Shared by every account combo box: one entry per ListID, whichever box group the account
        /// was added to.
        /// </summary>
        Hashtable hashAccount = new Hashtable();
        /// <summary>
        /// Item list returned by QBItem.GetListQBItem and bound as the DataSource of
        /// ddlItemDefaultLine.
        /// </summary>
        List<QBItem> _LstQBItem = new List<QBItem>();
        /// <summary>
        /// Sales-tax ListID to DropdownItem, filled by PopulateSalesTaxCode and read by Load to
        /// reselect the saved Taxable and NonTaxable codes.
        /// </summary>
        Hashtable hashTaxCode = new Hashtable();
        /// <summary>
        /// True only while a Retry from the failed-connect prompt is running; it stops
        /// ConnectQBFile from killing QuickBooks processes on that pass, and btnConnecting_Click
        /// resets it.
        /// </summary>
        bool isRetry = false;
        Hashtable hashSFCustomers = new Hashtable();
        List<CustomerNote> listCustomerNote = new List<CustomerNote>();
        Hashtable hashQBCustomers = new Hashtable();
        Hashtable hashSFItems = new Hashtable();
        Hashtable hashQBItems = new Hashtable();

        #endregion Variable

        #region Win32

        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        static extern bool SetForegroundWindow(int handle);
        /// <summary>
        /// Returns a handle to a rounded-rectangle region; the constructor wraps it with
        /// Region.FromHrgn to clip the borderless window's corners.
        /// </summary>
        [DllImport("Gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
        private static extern IntPtr CreateRoundRectRgn
        (
            int nLeftRect,     // x-coordinate of upper-left corner
            int nTopRect,      // y-coordinate of upper-left corner
            int nRightRect,    // x-coordinate of lower-right corner
            int nBottomRect,   // y-coordinate of lower-right corner
            int nWidthEllipse, // width of ellipse
            int nHeightEllipse // height of ellipse
        );

        #endregion Win32

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// This method is called when screen is initializing
        public frmQBCompany(int companyID)
        {
            _CompanyID = companyID;
            InitializeComponent();
            // With the border removed the window has no system title bar, so moving, minimising
            // and closing go through the picture-box and icon handlers below.
            FormBorderStyle = FormBorderStyle.None;
            // The region is built from Width and Height as they are at this point, with 4-pixel
            // ellipse corners; coordinates are relative to the window, so (0,0) is its top-left
            // corner.
            this.Region = Region.FromHrgn(CreateRoundRectRgn(0, 0, Width, Height, 4, 4));
            // The logo is read from a resource embedded in the assembly held by
            // Constants.cAssembly; if the resource is missing, GetManifestResourceStream returns
            // null and Image.FromStream throws, so the constructor fails.
            picLogo.Image = Image.FromStream(Constants.cAssembly.GetManifestResourceStream("QuickBooksSync.Images.logo.png"));
            // Icon sizes are forced after InitializeComponent, and any exception here is ignored
            // so the form still opens.
            try
            {
                closeIcon1.Size = new Size(14, 14);
                minimizeIcon1.Size = new Size(16, 10);
            }
            catch
            { }
        }
        #endregion Constructor

        #region Design Method

        /// <summary>
        /// Starts a drag; e.X and e.Y are relative to the picture box, not the screen.
        /// </summary>
        private void picTopleft_MouseDown(object sender, MouseEventArgs e)
        {
            dragStarted = true;
            startX = e.X;
            startY = e.Y;
        }

        private void picTopleft_MouseMove(object sender, MouseEventArgs e)
        {
            // The picture box moves with the form, so after each shift the pointer is back at its
            // press offset and each move applies only the new difference. Example: pressed at x=10
            // and now at x=25, Left grows by 15; at x=4, Left shrinks by 6.
            if (dragStarted)
            {
                if (startX < e.X)
                    this.Left += e.X - startX;
                else
                    this.Left -= startX - e.X;

                // Same rule vertically: Top moves by e.Y minus startY.
                if (startY < e.Y)
                    this.Top += e.Y - startY;
                else
                    this.Top -= startY - e.Y;
            }
        }

        private void picTopleft_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends the drag so later mouse moves without a pressed button do nothing.
            dragStarted = false;
        }

        private void picbtnMinimize_Click(object sender, EventArgs e)
        {
            // Only minimises; ConnectQBFile puts the window back to Normal after a successful
            // connect.
            WindowState = FormWindowState.Minimized;
        }

        private void picbtnClose_Click(object sender, EventArgs e)
        {
            // Assigning DialogResult closes a modal form and hands OK to the caller of ShowDialog;
            // otherwise Close ends the form with the default result.
            if (_IsResultOK)
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                Close();
            }
        }

        #endregion Design Method

        #region Private Function and Method controller

        /// <summary>
        /// Runs on the worker thread started by ConnectQBFile; ShowDialog blocks that thread until
        /// progress.ExitDialog closes the dialog. Exceptions, for example from showing a dialog
        /// that is already visible, are swallowed.
        /// </summary>
        public static void ShowProgress()
        {
            try 
	        {	        
		        progress.ShowDialog();
	        }
	        catch{}
        }

        /// <summary>
        /// One static Progress instance is shared by every frmQBCompany, so its label text and open
        /// state carry over between connects and between instances.
        /// </summary>
        public static Progress progress = new Progress();
        private void frmQBCompany_Load(object sender, EventArgs e)
        {
            try
            {
                // Flat buttons with a fixed 0 by 1 item size hide the tab headers, so pages change
                // only when code sets SelectedIndex.
                tabQBCompany.Appearance = TabAppearance.FlatButtons;
                tabQBCompany.ItemSize = new Size(0, 1);
                tabQBCompany.SizeMode = TabSizeMode.Fixed;

                // Existing company: the saved path must be non-empty and end in .qbw, compared
                // case-insensitively, or no fields are filled and no connect is tried.
                if (_CompanyID > 0)
                {
                    _Company = QBCompany.GetCompany(_CompanyID);

                    if (_Company.Path != "" && _Company.Path.ToLower().EndsWith(".qbw"))
                    {
                        txtCompanyFilePath.Text = _Company.Path;

                        txtAPIURL.Text = _Company.URL;
                        txtQBDKey.Text = _Company.Key;
                        txtQBDToken.Text = _Company.Token;

                        // Auto mode shows "Loading ...", never shows the success message and stays
                        // silent on failure.
                        ConnectQBFile(true);
                        if (_IsConnectQB)
                        {
                            try
                            {
                                // SelectedItem works because hashAccount returns the same
                                // DropdownItem object that was added to the combo's Items; a saved
                                // ID absent from the connected file leaves that box unselected.
                                if (hashAccount[_Company.IncomeAccount] != null)
                                    ddlIncomeAccount.SelectedItem = hashAccount[_Company.IncomeAccount];
                                if (hashAccount[_Company.COGSAccount] != null)
                                    ddlCOGSAccount.SelectedItem = hashAccount[_Company.COGSAccount];
                                if (hashAccount[_Company.AssetAccount] != null)
                                    ddlAssetAccount.SelectedItem = hashAccount[_Company.AssetAccount];
                                if (hashAccount[_Company.NonInventoryExpAccount] != null)
                                    ddlNonInventoryExpAcc.SelectedItem = hashAccount[_Company.NonInventoryExpAccount];
                                if (hashAccount[_Company.NonInventoryIncomeAccount] != null)
                                    ddlNonInventoryIncomeAcc.SelectedItem = hashAccount[_Company.NonInventoryIncomeAccount];
                                if (hashAccount[_Company.ServiceExpenseAccount] != null)
                                    ddlServiceExpAcc.SelectedItem = hashAccount[_Company.ServiceExpenseAccount];
                                if (hashAccount[_Company.ServiceIncomeAccount] != null)
                                    ddlServiceIncomeAcc.SelectedItem = hashAccount[_Company.ServiceIncomeAccount];
                                if (hashAccount[_Company.DiscountAccount] != null)
                                    ddlDiscountAccount.SelectedItem = hashAccount[_Company.DiscountAccount];
                                if (hashAccount[_Company.ARAccount] != null)
                                    ddlAccountReceiveable.SelectedItem = hashAccount[_Company.ARAccount];
                                if (hashAccount[_Company.AccountDefaultLine] != null)
                                    ddlAccountDefaultLine.SelectedItem = hashAccount[_Company.AccountDefaultLine];

                                // Tax codes are reselected the same way, through the instances
                                // stored in hashTaxCode.
                                if (hashTaxCode[_Company.NonTaxable] != null)
                                    ddlNonTaxable.SelectedItem = hashTaxCode[_Company.NonTaxable];
                                if (hashTaxCode[_Company.Taxable] != null)
                                    ddlTaxable.SelectedItem = hashTaxCode[_Company.Taxable];


                                chkCustomer.Checked = _Company.IsUpdateCustomer;
                                chkItem.Checked = _Company.IsUpdateItem;

                                // The saved class-import type is used directly as the list index:
                                // 0 disables classes and any higher value enables the class box.
                                // An index past the end of the list throws
                                // ArgumentOutOfRangeException, which the surrounding catch
                                // swallows, skipping the lines after it.
                                ddlAssignClass.SelectedIndex = _Company.ClassImportType;
                                if (_Company.ClassImportType > 0)
                                {
                                    chkEnableClasses.Checked = true;
                                    ddlAssignClass.Enabled = true;
                                }
                                else
                                {
                                    chkEnableClasses.Checked = false;
                                    ddlAssignClass.Enabled = false;
                                }

                                // Matched against QBItem.Id through ValueMember, so this needs
                                // PopulateItemDefault to have bound a non-empty list.
                                ddlItemDefaultLine.SelectedValue = _Company.ItemDefaultLine;
                            }
                            catch { }
                        }
                    }
                }
                else
                {
                    // New company: nothing to import or load yet, so those buttons are hidden and
                    // the first page is shown.
                    btnImport.Visible = false;
                    btnLoadData.Visible = false;

                    tabQBCompany.SelectedIndex = 0;
                }
                // Brings the form forward and puts the cursor in the path box, whether or not the
                // auto-connect succeeded.
                Activate();
                txtCompanyFilePath.Select();
            }
            catch (Exception ex)
            {
                Log.Add(ex);
            }
        }

        /// <summary>
        /// Rebuilds the account boxes from every account in the connected file, split by account
        /// type. Accounts payable and non-posting accounts are left out, bank accounts go only to
        /// the default-line box, accounts receivable only to the AR box, and every other type goes
        /// into all eight general boxes.
        /// </summary>
        private void PopulateAccounts()
        {
            try
            {

                // The combo items are cleared, but hashAccount is not.
                ddlAccountReceiveable.Items.Clear();
                ddlAssetAccount.Items.Clear();
                ddlCOGSAccount.Items.Clear();
                ddlIncomeAccount.Items.Clear();
                ddlNonInventoryExpAcc.Items.Clear();
                ddlNonInventoryIncomeAcc.Items.Clear();
                ddlServiceExpAcc.Items.Clear();
                ddlServiceIncomeAcc.Items.Clear();
                ddlDiscountAccount.Items.Clear();
                ddlAccountDefaultLine.Items.Clear();

                // A null list leaves every box empty after the clears above.
                QBFC13Lib.IAccountRetList iAccountRetList = QBAccount.GetAllAccounts();
                if (iAccountRetList != null)
                {
                    for (int i = 0; i < iAccountRetList.Count; i++)
                    {
                        if (iAccountRetList.GetAt(i).AccountType.GetValue() == QBFC13Lib.ENAccountType.atAccountsPayable || iAccountRetList.GetAt(i).AccountType.GetValue() == QBFC13Lib.ENAccountType.atNonPosting)
                        {
                            continue;
                        }

                        else if (iAccountRetList.GetAt(i).AccountType.GetValue() == QBFC13Lib.ENAccountType.atBank)
                        {
                            DropdownItem drDefaultLine = new DropdownItem();
                            // Display text is FullName, then the label QBAccount.GetAccountType
                            // gives for the enum name in parentheses, then a trailing space; all
                            // three groups use this format.
                            drDefaultLine.Text = iAccountRetList.GetAt(i).FullName.GetValue() + " (" + QBAccount.GetAccountType(iAccountRetList.GetAt(i).AccountType.GetValue().ToString()) + ") ";
                            drDefaultLine.Value = iAccountRetList.GetAt(i).ListID.GetValue();

                            // hashAccount maps ListID to its DropdownItem so that Load can select
                            // saved account IDs by reference. Entries are overwritten, never
                            // cleared, so stale IDs from an earlier connection can still resolve.
                            hashAccount[drDefaultLine.Value] = drDefaultLine;
                            ddlAccountDefaultLine.Items.Add(drDefaultLine);
                            // Only this box sets ValueMember and DisplayMember; the other account
                            // boxes show the DropdownItem's own text.
                            ddlAccountDefaultLine.ValueMember = "Value";
                            ddlAccountDefaultLine.DisplayMember = "Text";

                            continue;
                        }
                        else if (iAccountRetList.GetAt(i).AccountType.GetValue() == QBFC13Lib.ENAccountType.atAccountsReceivable)
                        {
                            DropdownItem drAccountReceiveable = new DropdownItem();
                            drAccountReceiveable.Text = iAccountRetList.GetAt(i).FullName.GetValue() + " (" + QBAccount.GetAccountType(iAccountRetList.GetAt(i).AccountType.GetValue().ToString()) + ") ";
                            drAccountReceiveable.Value = iAccountRetList.GetAt(i).ListID.GetValue();

                            hashAccount[drAccountReceiveable.Value] = drAccountReceiveable;

                            ddlAccountReceiveable.Items.Add(drAccountReceiveable);

                            continue;
                        }
                        else
                        {
                            DropdownItem drAccount = new DropdownItem();
                            drAccount.Text = iAccountRetList.GetAt(i).FullName.GetValue() + " (" + QBAccount.GetAccountType(iAccountRetList.GetAt(i).AccountType.GetValue().ToString()) + ") ";
                            drAccount.Value = iAccountRetList.GetAt(i).ListID.GetValue();

                            hashAccount[drAccount.Value] = drAccount;

                            // The same DropdownItem object goes into all eight boxes, so the
                            // single hashAccount entry can be selected in whichever of them Load
                            // targets.
                            ddlAssetAccount.Items.Add(drAccount);
                            ddlCOGSAccount.Items.Add(drAccount);
                            ddlIncomeAccount.Items.Add(drAccount);
                            ddlNonInventoryExpAcc.Items.Add(drAccount);
                            ddlNonInventoryIncomeAcc.Items.Add(drAccount);
                            ddlServiceExpAcc.Items.Add(drAccount);
                            ddlServiceIncomeAcc.Items.Add(drAccount);
                            ddlDiscountAccount.Items.Add(drAccount);

                            // These visibility changes run for each general account found, so
                            // after a file with at least one such account, Save is visible and
                            // Import and Load Data are hidden.
                            btnSave.Visible = true;
                            btnImport.Visible = false;
                            btnLoadData.Visible = false;
                            continue;
                        }

                    }
                    // Sorted is switched on after all adds, which sorts the items already present
                    // alphabetically by their display text.
                    ddlAccountDefaultLine.Sorted = true;
                    ddlAccountReceiveable.Sorted = true;
                    ddlAssetAccount.Sorted = true;
                    ddlCOGSAccount.Sorted = true;
                    ddlIncomeAccount.Sorted = true;
                    ddlNonInventoryExpAcc.Sorted = true;
                    ddlNonInventoryIncomeAcc.Sorted = true;
                    ddlServiceExpAcc.Sorted = true;
                    ddlServiceIncomeAcc.Sorted = true;
                    ddlDiscountAccount.Sorted = true;
                }
            }
            catch (Exception ex)
            {
                Log.Add(ex);
            }
        }

        /// <summary>
        /// Binds the item list to the default-line box, showing Name and using Id as the value. A
        /// null or empty list leaves the box's previous binding in place, and any exception is
        /// ignored without logging.
        /// </summary>
        private void PopulateItemDefault()
        {
            try
            {
                _LstQBItem = QBItem.GetListQBItem();
                if (_LstQBItem != null && _LstQBItem.Count > 0)
                {
                    ddlItemDefaultLine.DataSource = _LstQBItem;
                    ddlItemDefaultLine.DisplayMember = "Name";
                    ddlItemDefaultLine.ValueMember = "Id";
                }
            }
            catch { }
        }

        /// <summary>
        /// Fills the two tax boxes from the file's sales-tax codes: codes whose IsTaxable is true
        /// go to ddlTaxable and the rest to ddlNonTaxable. Each code is also stored in hashTaxCode
        /// under its ListID, and like hashAccount that table is never cleared.
        /// </summary>
        private void PopulateSalesTaxCode()
        {
            try
            {
                ddlTaxable.Items.Clear();
                ddlNonTaxable.Items.Clear();

                QBFC13Lib.ISalesTaxCodeRetList iSalesTaxCodeRetList = QBSalesTaxCode.GetSalesTaxCodes();
                if (iSalesTaxCodeRetList != null)
                {
                    for (int i = 0; i < iSalesTaxCodeRetList.Count; i++)
                    {
                        DropdownItem drSalesTax = new DropdownItem();
                        drSalesTax.Text = iSalesTaxCodeRetList.GetAt(i).Name.GetValue();
                        drSalesTax.Value = iSalesTaxCodeRetList.GetAt(i).ListID.GetValue();

                        hashTaxCode[drSalesTax.Value] = drSalesTax;

                        if (iSalesTaxCodeRetList.GetAt(i).IsTaxable.GetValue())
                        {
                            ddlTaxable.Items.Add(drSalesTax);
                        }
                        else
                        {
                            ddlNonTaxable.Items.Add(drSalesTax);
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
        /// Returns the company file that a running QuickBooks instance has open, or an empty string
        /// when none is found. Any process whose name contains qbw32, in any letter case, counts as
        /// QuickBooks running; without one the SDK is not touched.
        /// </summary>
        private string GetPathQBFileOpen()
        {
            try
            {
                bool isQuickBooksRunning = false;
                foreach (Process clsProcess in Process.GetProcesses())
                {
                    if (clsProcess.ProcessName.ToLower().Contains("qbw32"))
                    {
                        isQuickBooksRunning = true;
                        break;
                    }
                }

                if (isQuickBooksRunning)
                {
                    // The API and the shared QBCommon session manager are set up here, and
                    // Constants.cQBCountry is reset to empty, as ConnectQuickBooksFile also does
                    // before each new session.
                    QbXml.Api.Init("", Constants.cRealmName, Constants.maxQBXmlVersion);
                    QBCommon.CreateInstance(Constants.maxQBXmlVersion);
                    QBCommon.InitManager(Constants.cRealmName);

                    Constants.cQBCountry = "";

                    // A null session manager means the running instance could not be reached. The
                    // user is offered Retry or Cancel, and Cancel returns an empty string.
                    if (QBCommon.QBSessionManager != null)
                    {
                        return QBCommon.QBSessionManager.GetCurrentCompanyFileName();
                    }

                    try
                    {
                        // The progress dialog is closed before the prompt appears.
                        progress.ExitDialog();
                    }
                    catch
                    { }
                    DialogResult dialogResult = MessageBox.Show("Cannot connect to \"" + _Company.Path + "\", can you check and make sure no modal window is currently opened in QuickBooks.", Constants.cRealmName, MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand);

                    if (dialogResult == DialogResult.Retry)
                    {
                        // On Retry the check runs again, and its answer goes back to the one
                        // connect that called it.
                        return GetPathQBFileOpen();
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return "";
                }
            }
            catch (Exception)
            { }
            // Any exception, including one raised while reading process names, also yields an
            // empty string.
            return "";
        }
        /// <summary>
        /// Connects the form to a QuickBooks file and, on success, fills the account, tax-code and
        /// item boxes. autoConnect true is the silent path used by Load; false is the Connect
        /// button path, which reports success and offers Retry on failure.
        /// </summary>
        private void ConnectQBFile(bool autoConnect)
        {
            try
            {
                this.Cursor = Cursors.AppStarting;

                // The label is set before the worker thread shows the shared progress dialog.
                if (autoConnect)
                    progress.label1.Text = "Loading ...";
                else
                    progress.label1.Text = "Connecting ...";

                // The dialog runs modally on its own thread so this UI thread can carry on; each
                // result branch below calls progress.ExitDialog to close it.
                Thread t = new Thread(frmQBCompany.ShowProgress);
                t.Start();

                string path = txtCompanyFilePath.Text;
                bool IsPathQBFileOpen = false;
                try
                {
                    // An empty path skips detection, so control falls through to
                    // ConnectQuickBooksFile with an empty path.
                    if (txtCompanyFilePath.Text != "")
                    {
                        // A non-empty answer means a file is already open, and that name is used
                        // as the path even if it differs from the typed one.
                        string filepath = GetPathQBFileOpen();
                        if (filepath != "")
                        {
                            path = filepath;
                            IsPathQBFileOpen = true;
                        }
                        // The comparison is exact and case-sensitive, and an empty answer also
                        // differs. So typing C:\Co.qbw while QuickBooks reports c:\co.QBW, or
                        // reports nothing, kills every process whose name contains qbw32, unless
                        // this is a Retry pass.
                        if (txtCompanyFilePath.Text != filepath)
                        {
                            if (!isRetry)
                            {
                                foreach (Process clsProcess in Process.GetProcesses())
                                {
                                    if (clsProcess.ProcessName.ToLower().Contains("qbw32"))
                                    {
                                        clsProcess.Kill();
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                { }

                // Reuse branch: no new session is opened, and the detected file name replaces the
                // text box value.
                if (IsPathQBFileOpen)
                {
                    try
                    {
                        progress.ExitDialog();
                    }
                    catch
                    { }
                    this.Cursor = Cursors.Default;
                    _IsConnectQB = true;
                    txtCompanyFilePath.Text = path;

                    // The lists are filled in this order before Load restores saved selections,
                    // because those selections are looked up in hashAccount and hashTaxCode, which
                    // only these calls populate.
                    PopulateAccounts();
                    PopulateSalesTaxCode();
                    PopulateItemDefault();

                    // After a successful connect, a minimised form is restored so the filled lists
                    // are visible.
                    if (WindowState == FormWindowState.Minimized)
                    {
                        WindowState = FormWindowState.Normal;
                    }
                    this.Focus();
                    Select();
                }
                else
                {
                    string msg = "";
                    // Opens a new session; msg receives the exception text on failure, and path
                    // receives the file name QuickBooks reports on success.
                    if (ConnectQuickBooksFile(ref msg, ref path))
                    {
                        try
                        {
                            progress.ExitDialog();
                        }
                        catch
                        { }
                        this.Cursor = Cursors.Default;
                        _IsConnectQB = true;
                        // Only a manual connect shows the success message.
                        if (!autoConnect)
                        {
                            _IsConnectQB = true;
                            Select();
                            MessageBox.Show("Successfully connected.", Constants.cRealmName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        txtCompanyFilePath.Text = path;

                        PopulateAccounts();
                        PopulateSalesTaxCode();
                        PopulateItemDefault();

                        if (WindowState == FormWindowState.Minimized)
                        {
                            WindowState = FormWindowState.Normal;
                        }
                        this.Focus();
                        Select();
                    }
                    else
                    {
                        try
                        {
                            progress.ExitDialog();
                        }
                        catch
                        { }
                        this.Cursor = Cursors.Default;
                        // Auto-connect failures stay silent and leave _IsConnectQB false, so Load
                        // restores nothing.
                        if (!autoConnect)
                        {
                            msg += "\n Please open this QuickBooks file, and try again!";
                            Select();
                            DialogResult dialogResult = MessageBox.Show(msg, Constants.cRealmName, MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand);
                            // Retry runs the whole connect again through the button handler with
                            // isRetry set, so no processes are killed on that pass; Cancel closes
                            // this form.
                            if (dialogResult == DialogResult.Retry)
                            {
                                isRetry = true;
                                btnConnecting_Click(null, null);
                            }
                            else
                            {
                                Close();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Add(ex);
            }
            // Activate runs after every outcome, including caught exceptions.
            Activate();
        }
        #endregion

        #region Events controller

        /// <summary>
        /// Lets the user pick a .qbw file, starting from the path already typed. The choice only
        /// fills the text box and is logged; connecting is a separate step.
        /// </summary>
        private void btnBrowser_Click(object sender, EventArgs e)
        {
            try
            {
                using OpenFileDialog opDialog = new OpenFileDialog();
                opDialog.InitialDirectory = txtCompanyFilePath.Text;
                opDialog.Multiselect = false;
                opDialog.CheckFileExists = true;
                opDialog.CheckPathExists = true;
                opDialog.Filter = "QuickBooks file|*.qbw";
                if (opDialog.ShowDialog() == DialogResult.OK)
                {
                    txtCompanyFilePath.Text = opDialog.FileName;
                    Log.Add("Selected file: " + opDialog.FileName);
                }
            }
            catch (Exception ex)
            {
                Log.Add(ex);
            }
        }

        /// <summary>
        /// Opens a new QBFC session on filePath and returns true when BeginSession completes. Only
        /// an empty path or one ending in .qbw, in any case, is tried; any other path returns false
        /// and leaves msg unchanged.
        /// </summary>
        private bool ConnectQuickBooksFile(ref string msg, ref string filePath)
        {
            Log.Add("ConnectQuickBooksFile: " + filePath);
            bool result = false;
            try
            {
                try
                {
                    if (filePath == "" || filePath.ToLower().EndsWith(".qbw"))
                    {
                        try
                        {
                            // The progress dialog is closed before the session is opened.
                            progress.ExitDialog();
                        }
                        catch
                        {
                        }

                        QbXml.Api.Init("", Constants.cRealmName, Constants.maxQBXmlVersion);
                        QBCommon.CreateInstance(Constants.maxQBXmlVersion);
                        // A fresh session manager replaces whatever QBCommon held, including one
                        // created by GetPathQBFileOpen.
                        QBCommon.QBSessionManager = new QBFC13Lib.QBSessionManagerClass();

                        Constants.cQBCountry = "";

                        //Open connection and begin session	 
                        QBCommon.QBSessionManager.OpenConnection2("{00000000-0000-0000-0000-000000000000}", Constants.cRealmName, QBFC13Lib.ENConnectionType.ctLocalQBD);
                        QBCommon.QBSessionManager.BeginSession(filePath, QBFC13Lib.ENOpenMode.omDontCare);
                        // This line is reached only when both calls succeed, so result is true
                        // here; an exception skips it and leaves result false.
                        result = (QBCommon.QBSessionManager != null);
                        // filePath is overwritten through ref with the name QuickBooks reports,
                        // which ConnectQBFile then shows in the text box.
                        filePath = QBCommon.QBSessionManager.GetCurrentCompanyFileName();

                        Log.Add("ConnectQuickBooksFile: connected to " + filePath);
                    }
                }
                catch (Exception ex)
                {
                    // The exception text becomes the message in the Retry prompt of a manual
                    // connect.
                    msg = ex.Message;
                }
            }
            catch (Exception ex)
            {
                Log.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// isRetry is cleared after the connect returns, so each new click may kill QuickBooks
        /// processes again, while a nested Retry pass keeps it true for its whole run.
        /// </summary>
        private void btnConnecting_Click(object sender, EventArgs e)
        {
            ConnectQBFile(false);
            isRetry = false;
        }

        #endregion Events controller

    }
}
