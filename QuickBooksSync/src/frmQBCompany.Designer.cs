namespace QuickBooksSync
{
    partial class frmQBCompany
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.picTopLeft = new System.Windows.Forms.PictureBox();
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.picTopCenter = new System.Windows.Forms.PictureBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.picTopRight = new System.Windows.Forms.PictureBox();
            this.minimizeIcon1 = new CactusControls.MinimizeIcon();
            this.closeIcon1 = new CactusControls.CloseIcon();
            this.pictureBox8 = new System.Windows.Forms.PictureBox();
            this.pictureBox9 = new System.Windows.Forms.PictureBox();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.label22 = new System.Windows.Forms.Label();
            this.lblCompanyInfo = new System.Windows.Forms.Label();
            this.lblImportSettings = new System.Windows.Forms.Label();
            this.lblAccountSettings = new System.Windows.Forms.Label();
            this.lblImportCustomer = new System.Windows.Forms.Label();
            this.lblImportItemsIntoQB = new System.Windows.Forms.Label();
            this.lblUploadCustomertoElroTix = new System.Windows.Forms.Label();
            this.lblUploadItemstoElroTix = new System.Windows.Forms.Label();
            this.lblUploadCustomerNotestoService = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tabQBCompany = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.tabPage7 = new System.Windows.Forms.TabPage();
            this.tabPage8 = new System.Windows.Forms.TabPage();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtCompanyFilePath = new System.Windows.Forms.TextBox();
            this.btnBrowser = new CactusControls.WhiteButton();
            this.btnConnecting = new CactusControls.WhiteButton();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this.label20 = new System.Windows.Forms.Label();
            this.txtAPIURL = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtQBDKey = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtQBDToken = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.chkCustomer = new System.Windows.Forms.CheckBox();
            this.chkItem = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.ddlTaxable = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.ddlNonTaxable = new System.Windows.Forms.ComboBox();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.label17 = new System.Windows.Forms.Label();
            this.ddlAccountDefaultLine = new System.Windows.Forms.ComboBox();
            this.label18 = new System.Windows.Forms.Label();
            this.ddlItemDefaultLine = new System.Windows.Forms.ComboBox();
            this.label19 = new System.Windows.Forms.Label();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.chkEnableClasses = new System.Windows.Forms.CheckBox();
            this.label15 = new System.Windows.Forms.Label();
            this.ddlAssignClass = new System.Windows.Forms.ComboBox();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.label14 = new System.Windows.Forms.Label();
            this.ddlAccountReceiveable = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.ddlIncomeAccount = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.ddlCOGSAccount = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.ddlAssetAccount = new System.Windows.Forms.ComboBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.ddlNonInventoryIncomeAcc = new System.Windows.Forms.ComboBox();
            this.label23 = new System.Windows.Forms.Label();
            this.ddlNonInventoryExpAcc = new System.Windows.Forms.ComboBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label13 = new System.Windows.Forms.Label();
            this.ddlServiceIncomeAcc = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.ddlServiceExpAcc = new System.Windows.Forms.ComboBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.label16 = new System.Windows.Forms.Label();
            this.ddlDiscountAccount = new System.Windows.Forms.ComboBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.chkCustomerSelectAll = new System.Windows.Forms.CheckBox();
            this.dgvCustomer = new System.Windows.Forms.DataGridView();
            this.colCustomerSelect = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colCustomerID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCustomerName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCustomerCompany = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCustomerEmail = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCustomerPhone = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.chkSelectAllItems = new System.Windows.Forms.CheckBox();
            this.dgvItems = new System.Windows.Forms.DataGridView();
            this.colItemCheck = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colItemID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colItemName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colItemPartNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colItemPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colItemCost = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colItemDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colItemType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel2 = new System.Windows.Forms.Panel();
            this.chkQBCustomerCheckAll = new System.Windows.Forms.CheckBox();
            this.dgvQBCustomer = new System.Windows.Forms.DataGridView();
            this.colQBCusCheck = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colQBCusListID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colQBCusName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colQBCusCompany = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colQBCusEmail = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colQBCusPhone = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel3 = new System.Windows.Forms.Panel();
            this.chkQBItemCheckAll = new System.Windows.Forms.CheckBox();
            this.dgvQBItems = new System.Windows.Forms.DataGridView();
            this.colQBItemSelect = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colQBItemListID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colQBItemName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colQBItemPartNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colQBItemPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colQBItemCost = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colQBItemDesc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colQBItemType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel4 = new System.Windows.Forms.Panel();
            this.chkSelectAllNotes = new System.Windows.Forms.CheckBox();
            this.dgvCustomerNote = new System.Windows.Forms.DataGridView();
            this.colSelectCustomerNotes = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colCusNoteListID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFullyQualifiedName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNote = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNoteDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnLoadData = new CactusControls.BlueButton();
            this.btnImport = new CactusControls.BlueButton();
            this.btnSave = new CactusControls.BlueButton();
            this.btnClose = new CactusControls.WhiteButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.picTopLeft)).BeginInit();
            this.picTopLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTopCenter)).BeginInit();
            this.picTopCenter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picTopRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabQBCompany.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.tabPage6.SuspendLayout();
            this.tabPage7.SuspendLayout();
            this.tabPage8.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.groupBox12.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCustomer)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvItems)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvQBCustomer)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvQBItems)).BeginInit();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCustomerNote)).BeginInit();
            this.SuspendLayout();
            // 
            // picTopLeft
            // 
            this.picTopLeft.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(78)))), ((int)(((byte)(121)))));
            this.picTopLeft.Controls.Add(this.picLogo);
            this.picTopLeft.Location = new System.Drawing.Point(0, 0);
            this.picTopLeft.Name = "picTopLeft";
            this.picTopLeft.Size = new System.Drawing.Size(70, 45);
            this.picTopLeft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picTopleft_MouseDown);
            this.picTopLeft.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picTopleft_MouseMove);
            this.picTopLeft.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picTopleft_MouseUp);
            // 
            // picLogo
            // 
            this.picLogo.BackColor = System.Drawing.Color.Transparent;
            this.picLogo.Location = new System.Drawing.Point(9, 9);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(25, 25);
            this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // picTopCenter
            // 
            this.picTopCenter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.picTopCenter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(78)))), ((int)(((byte)(121)))));
            this.picTopCenter.Controls.Add(this.lblTitle);
            this.picTopCenter.Location = new System.Drawing.Point(70, 0);
            this.picTopCenter.Name = "picTopCenter";
            this.picTopCenter.Size = new System.Drawing.Size(760, 45);
            this.picTopCenter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picTopleft_MouseDown);
            this.picTopCenter.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picTopleft_MouseMove);
            this.picTopCenter.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picTopleft_MouseUp);
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(6, 13);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Text = "QuickBooks Company File";
            // 
            // picTopRight
            // 
            this.picTopRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picTopRight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(78)))), ((int)(((byte)(121)))));
            this.picTopRight.Location = new System.Drawing.Point(830, 0);
            this.picTopRight.Name = "picTopRight";
            this.picTopRight.Size = new System.Drawing.Size(70, 45);
            this.picTopRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picTopleft_MouseDown);
            this.picTopRight.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picTopleft_MouseMove);
            this.picTopRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picTopleft_MouseUp);
            // 
            // minimizeIcon1
            // 
            this.minimizeIcon1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.minimizeIcon1.BackColor = System.Drawing.Color.White;
            this.minimizeIcon1.Location = new System.Drawing.Point(852, 13);
            this.minimizeIcon1.Name = "minimizeIcon1";
            this.minimizeIcon1.Size = new System.Drawing.Size(16, 10);
            this.minimizeIcon1.TabIndex = 5;
            this.minimizeIcon1.UseVisualStyleBackColor = false;
            this.minimizeIcon1.Click += new System.EventHandler(this.picbtnMinimize_Click);
            // 
            // closeIcon1
            // 
            this.closeIcon1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.closeIcon1.BackColor = System.Drawing.Color.White;
            this.closeIcon1.Location = new System.Drawing.Point(874, 11);
            this.closeIcon1.Name = "closeIcon1";
            this.closeIcon1.Size = new System.Drawing.Size(14, 14);
            this.closeIcon1.TabIndex = 6;
            this.closeIcon1.UseVisualStyleBackColor = false;
            this.closeIcon1.Click += new System.EventHandler(this.picbtnClose_Click);
            // 
            // pictureBox8
            // 
            this.pictureBox8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBox8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(78)))), ((int)(((byte)(121)))));
            this.pictureBox8.Location = new System.Drawing.Point(0, 45);
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.Size = new System.Drawing.Size(2, 515);
            // 
            // pictureBox9
            // 
            this.pictureBox9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(78)))), ((int)(((byte)(121)))));
            this.pictureBox9.Location = new System.Drawing.Point(898, 45);
            this.pictureBox9.Name = "pictureBox9";
            this.pictureBox9.Size = new System.Drawing.Size(2, 515);
            // 
            // pictureBox5
            // 
            this.pictureBox5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(78)))), ((int)(((byte)(121)))));
            this.pictureBox5.Location = new System.Drawing.Point(0, 558);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(900, 2);
            // 
            // label22
            // 
            this.label22.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label22.Location = new System.Drawing.Point(10, 55);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(190, 28);
            this.label22.Text = "Settings and data";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCompanyInfo
            // 
            this.lblCompanyInfo.BackColor = System.Drawing.SystemColors.Control;
            this.lblCompanyInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblCompanyInfo.Location = new System.Drawing.Point(10, 85);
            this.lblCompanyInfo.Name = "lblCompanyInfo";
            this.lblCompanyInfo.Size = new System.Drawing.Size(190, 30);
            this.lblCompanyInfo.Text = "Company File";
            this.lblCompanyInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblCompanyInfo.Click += new System.EventHandler(this.lblCompanyInfo_Click);
            // 
            // lblImportSettings
            // 
            this.lblImportSettings.BackColor = System.Drawing.Color.White;
            this.lblImportSettings.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblImportSettings.Location = new System.Drawing.Point(10, 118);
            this.lblImportSettings.Name = "lblImportSettings";
            this.lblImportSettings.Size = new System.Drawing.Size(190, 30);
            this.lblImportSettings.Text = "Import Settings";
            this.lblImportSettings.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblImportSettings.Click += new System.EventHandler(this.lblImportSettings_Click);
            // 
            // lblAccountSettings
            // 
            this.lblAccountSettings.BackColor = System.Drawing.Color.White;
            this.lblAccountSettings.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblAccountSettings.Location = new System.Drawing.Point(10, 151);
            this.lblAccountSettings.Name = "lblAccountSettings";
            this.lblAccountSettings.Size = new System.Drawing.Size(190, 30);
            this.lblAccountSettings.Text = "Account Settings";
            this.lblAccountSettings.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblAccountSettings.Click += new System.EventHandler(this.lblAccountSettings_Click);
            // 
            // lblImportCustomer
            // 
            this.lblImportCustomer.BackColor = System.Drawing.Color.White;
            this.lblImportCustomer.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblImportCustomer.Location = new System.Drawing.Point(10, 184);
            this.lblImportCustomer.Name = "lblImportCustomer";
            this.lblImportCustomer.Size = new System.Drawing.Size(190, 30);
            this.lblImportCustomer.Text = "Import Customers into QuickBooks";
            this.lblImportCustomer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblImportCustomer.Click += new System.EventHandler(this.lblImportCustomer_Click);
            // 
            // lblImportItemsIntoQB
            // 
            this.lblImportItemsIntoQB.BackColor = System.Drawing.Color.White;
            this.lblImportItemsIntoQB.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblImportItemsIntoQB.Location = new System.Drawing.Point(10, 217);
            this.lblImportItemsIntoQB.Name = "lblImportItemsIntoQB";
            this.lblImportItemsIntoQB.Size = new System.Drawing.Size(190, 30);
            this.lblImportItemsIntoQB.Text = "Import Items into QuickBooks";
            this.lblImportItemsIntoQB.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblImportItemsIntoQB.Click += new System.EventHandler(this.lblImportItemsIntoQB_Click);
            // 
            // lblUploadCustomertoElroTix
            // 
            this.lblUploadCustomertoElroTix.BackColor = System.Drawing.Color.White;
            this.lblUploadCustomertoElroTix.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblUploadCustomertoElroTix.Location = new System.Drawing.Point(10, 250);
            this.lblUploadCustomertoElroTix.Name = "lblUploadCustomertoElroTix";
            this.lblUploadCustomertoElroTix.Size = new System.Drawing.Size(190, 30);
            this.lblUploadCustomertoElroTix.Text = "Upload Customers to Service";
            this.lblUploadCustomertoElroTix.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblUploadCustomertoElroTix.Click += new System.EventHandler(this.lblUploadCustomertoElroTix_Click);
            // 
            // lblUploadItemstoElroTix
            // 
            this.lblUploadItemstoElroTix.BackColor = System.Drawing.Color.White;
            this.lblUploadItemstoElroTix.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblUploadItemstoElroTix.Location = new System.Drawing.Point(10, 283);
            this.lblUploadItemstoElroTix.Name = "lblUploadItemstoElroTix";
            this.lblUploadItemstoElroTix.Size = new System.Drawing.Size(190, 30);
            this.lblUploadItemstoElroTix.Text = "Upload Items to Service";
            this.lblUploadItemstoElroTix.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblUploadItemstoElroTix.Click += new System.EventHandler(this.lblUploadItemstoElroTix_Click);
            // 
            // lblUploadCustomerNotestoService
            // 
            this.lblUploadCustomerNotestoService.BackColor = System.Drawing.Color.White;
            this.lblUploadCustomerNotestoService.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblUploadCustomerNotestoService.Location = new System.Drawing.Point(10, 316);
            this.lblUploadCustomerNotestoService.Name = "lblUploadCustomerNotestoService";
            this.lblUploadCustomerNotestoService.Size = new System.Drawing.Size(190, 30);
            this.lblUploadCustomerNotestoService.Text = "Upload Customer Notes to Service";
            this.lblUploadCustomerNotestoService.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblUploadCustomerNotestoService.Click += new System.EventHandler(this.lblUploadCustomerNotestoService_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(10, 360);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(190, 56);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // tabQBCompany
            // 
            this.tabQBCompany.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tabQBCompany.Controls.Add(this.tabPage1);
            this.tabQBCompany.Controls.Add(this.tabPage2);
            this.tabQBCompany.Controls.Add(this.tabPage3);
            this.tabQBCompany.Controls.Add(this.tabPage4);
            this.tabQBCompany.Controls.Add(this.tabPage5);
            this.tabQBCompany.Controls.Add(this.tabPage6);
            this.tabQBCompany.Controls.Add(this.tabPage7);
            this.tabQBCompany.Controls.Add(this.tabPage8);
            this.tabQBCompany.Location = new System.Drawing.Point(210, 50);
            this.tabQBCompany.Name = "tabQBCompany";
            this.tabQBCompany.SelectedIndex = 0;
            this.tabQBCompany.Size = new System.Drawing.Size(680, 455);
            this.tabQBCompany.TabIndex = 20;
            this.tabQBCompany.SelectedIndexChanged += new System.EventHandler(this.tabQBCompany_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.White;
            this.tabPage1.Controls.Add(this.groupBox11);
            this.tabPage1.Controls.Add(this.groupBox12);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(672, 429);
            this.tabPage1.Text = "Company File";
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.Color.White;
            this.tabPage2.Controls.Add(this.groupBox5);
            this.tabPage2.Controls.Add(this.groupBox2);
            this.tabPage2.Controls.Add(this.groupBox9);
            this.tabPage2.Controls.Add(this.groupBox10);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(672, 429);
            this.tabPage2.Text = "Import Settings";
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.Color.White;
            this.tabPage3.Controls.Add(this.groupBox8);
            this.tabPage3.Controls.Add(this.groupBox1);
            this.tabPage3.Controls.Add(this.groupBox3);
            this.tabPage3.Controls.Add(this.groupBox4);
            this.tabPage3.Controls.Add(this.groupBox7);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(672, 429);
            this.tabPage3.Text = "Account Settings";
            // 
            // tabPage4
            // 
            this.tabPage4.BackColor = System.Drawing.Color.White;
            this.tabPage4.Controls.Add(this.dgvCustomer);
            this.tabPage4.Controls.Add(this.panel5);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(672, 429);
            this.tabPage4.Text = "Import Customers";
            // 
            // tabPage5
            // 
            this.tabPage5.BackColor = System.Drawing.Color.White;
            this.tabPage5.Controls.Add(this.dgvItems);
            this.tabPage5.Controls.Add(this.panel1);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(672, 429);
            this.tabPage5.Text = "Import Items";
            // 
            // tabPage6
            // 
            this.tabPage6.BackColor = System.Drawing.Color.White;
            this.tabPage6.Controls.Add(this.dgvQBCustomer);
            this.tabPage6.Controls.Add(this.panel2);
            this.tabPage6.Location = new System.Drawing.Point(4, 22);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage6.Size = new System.Drawing.Size(672, 429);
            this.tabPage6.Text = "Upload Customers";
            // 
            // tabPage7
            // 
            this.tabPage7.BackColor = System.Drawing.Color.White;
            this.tabPage7.Controls.Add(this.dgvQBItems);
            this.tabPage7.Controls.Add(this.panel3);
            this.tabPage7.Location = new System.Drawing.Point(4, 22);
            this.tabPage7.Name = "tabPage7";
            this.tabPage7.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage7.Size = new System.Drawing.Size(672, 429);
            this.tabPage7.Text = "Upload Items";
            // 
            // tabPage8
            // 
            this.tabPage8.BackColor = System.Drawing.Color.White;
            this.tabPage8.Controls.Add(this.dgvCustomerNote);
            this.tabPage8.Controls.Add(this.panel4);
            this.tabPage8.Location = new System.Drawing.Point(4, 22);
            this.tabPage8.Name = "tabPage8";
            this.tabPage8.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage8.Size = new System.Drawing.Size(672, 429);
            this.tabPage8.Text = "Upload Customer Notes";
            // 
            // groupBox11
            // 
            this.groupBox11.Controls.Add(this.label1);
            this.groupBox11.Controls.Add(this.txtCompanyFilePath);
            this.groupBox11.Controls.Add(this.btnBrowser);
            this.groupBox11.Controls.Add(this.btnConnecting);
            this.groupBox11.Controls.Add(this.label4);
            this.groupBox11.Location = new System.Drawing.Point(10, 10);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Size = new System.Drawing.Size(650, 100);
            this.groupBox11.Text = "QuickBooks company file";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(15, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(90, 13);
            this.label1.Text = "Company file:";
            // 
            // txtCompanyFilePath
            // 
            this.txtCompanyFilePath.Location = new System.Drawing.Point(110, 26);
            this.txtCompanyFilePath.Name = "txtCompanyFilePath";
            this.txtCompanyFilePath.Size = new System.Drawing.Size(370, 20);
            this.txtCompanyFilePath.TabIndex = 31;
            // 
            // btnBrowser
            // 
            this.btnBrowser.BackColor = System.Drawing.Color.White;
            this.btnBrowser.Location = new System.Drawing.Point(492, 22);
            this.btnBrowser.Name = "btnBrowser";
            this.btnBrowser.Size = new System.Drawing.Size(142, 26);
            this.btnBrowser.TabIndex = 32;
            this.btnBrowser.Text = "Browse...";
            this.btnBrowser.UseVisualStyleBackColor = false;
            this.btnBrowser.Click += new System.EventHandler(this.btnBrowser_Click);
            // 
            // btnConnecting
            // 
            this.btnConnecting.BackColor = System.Drawing.Color.White;
            this.btnConnecting.Location = new System.Drawing.Point(492, 56);
            this.btnConnecting.Name = "btnConnecting";
            this.btnConnecting.Size = new System.Drawing.Size(142, 26);
            this.btnConnecting.TabIndex = 33;
            this.btnConnecting.Text = "Connect";
            this.btnConnecting.UseVisualStyleBackColor = false;
            this.btnConnecting.Click += new System.EventHandler(this.btnConnecting_Click);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(15, 62);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(465, 13);
            this.label4.Text = "Connect opens the file and loads its accounts, tax codes and items.";
            // 
            // groupBox12
            // 
            this.groupBox12.Controls.Add(this.label20);
            this.groupBox12.Controls.Add(this.txtAPIURL);
            this.groupBox12.Controls.Add(this.label2);
            this.groupBox12.Controls.Add(this.txtQBDKey);
            this.groupBox12.Controls.Add(this.label3);
            this.groupBox12.Controls.Add(this.txtQBDToken);
            this.groupBox12.Controls.Add(this.label21);
            this.groupBox12.Location = new System.Drawing.Point(10, 120);
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.Size = new System.Drawing.Size(650, 140);
            this.groupBox12.Text = "Web service";
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(15, 29);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(90, 13);
            this.label20.Text = "API URL:";
            // 
            // txtAPIURL
            // 
            this.txtAPIURL.Location = new System.Drawing.Point(110, 26);
            this.txtAPIURL.Name = "txtAPIURL";
            this.txtAPIURL.ReadOnly = true;
            this.txtAPIURL.Size = new System.Drawing.Size(524, 20);
            this.txtAPIURL.TabIndex = 37;
            this.txtAPIURL.DoubleClick += new System.EventHandler(this.txtAPIURL_DoubleClick);
            this.txtAPIURL.Leave += new System.EventHandler(this.txtAPIURL_Leave);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(15, 61);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 13);
            this.label2.Text = "Key:";
            // 
            // txtQBDKey
            // 
            this.txtQBDKey.Location = new System.Drawing.Point(110, 58);
            this.txtQBDKey.Name = "txtQBDKey";
            this.txtQBDKey.Size = new System.Drawing.Size(524, 20);
            this.txtQBDKey.TabIndex = 39;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(15, 93);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(90, 13);
            this.label3.Text = "Token:";
            // 
            // txtQBDToken
            // 
            this.txtQBDToken.Location = new System.Drawing.Point(110, 90);
            this.txtQBDToken.Name = "txtQBDToken";
            this.txtQBDToken.Size = new System.Drawing.Size(524, 20);
            this.txtQBDToken.TabIndex = 41;
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(110, 117);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(400, 13);
            this.label21.Text = "Double-click the API URL to edit it.";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.chkCustomer);
            this.groupBox5.Controls.Add(this.chkItem);
            this.groupBox5.Location = new System.Drawing.Point(10, 10);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(650, 75);
            this.groupBox5.Text = "Existing records";
            // 
            // chkCustomer
            // 
            this.chkCustomer.AutoSize = true;
            this.chkCustomer.Location = new System.Drawing.Point(15, 22);
            this.chkCustomer.Name = "chkCustomer";
            this.chkCustomer.TabIndex = 44;
            this.chkCustomer.Text = "Update customers that already exist in QuickBooks";
            this.chkCustomer.UseVisualStyleBackColor = true;
            // 
            // chkItem
            // 
            this.chkItem.AutoSize = true;
            this.chkItem.Location = new System.Drawing.Point(15, 46);
            this.chkItem.Name = "chkItem";
            this.chkItem.TabIndex = 45;
            this.chkItem.Text = "Update items that already exist in QuickBooks";
            this.chkItem.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.ddlTaxable);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.ddlNonTaxable);
            this.groupBox2.Location = new System.Drawing.Point(10, 95);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(650, 80);
            this.groupBox2.Text = "Sales tax codes";
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(15, 25);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(130, 13);
            this.label9.Text = "Taxable:";
            // 
            // ddlTaxable
            // 
            this.ddlTaxable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlTaxable.FormattingEnabled = true;
            this.ddlTaxable.Location = new System.Drawing.Point(160, 22);
            this.ddlTaxable.Name = "ddlTaxable";
            this.ddlTaxable.Size = new System.Drawing.Size(330, 21);
            this.ddlTaxable.TabIndex = 48;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(15, 52);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(130, 13);
            this.label10.Text = "Non-taxable:";
            // 
            // ddlNonTaxable
            // 
            this.ddlNonTaxable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlNonTaxable.FormattingEnabled = true;
            this.ddlNonTaxable.Location = new System.Drawing.Point(160, 49);
            this.ddlNonTaxable.Name = "ddlNonTaxable";
            this.ddlNonTaxable.Size = new System.Drawing.Size(330, 21);
            this.ddlNonTaxable.TabIndex = 50;
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.label17);
            this.groupBox9.Controls.Add(this.ddlAccountDefaultLine);
            this.groupBox9.Controls.Add(this.label18);
            this.groupBox9.Controls.Add(this.ddlItemDefaultLine);
            this.groupBox9.Controls.Add(this.label19);
            this.groupBox9.Location = new System.Drawing.Point(10, 185);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(650, 100);
            this.groupBox9.Text = "Default invoice line";
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(15, 25);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(130, 13);
            this.label17.Text = "Account:";
            // 
            // ddlAccountDefaultLine
            // 
            this.ddlAccountDefaultLine.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlAccountDefaultLine.FormattingEnabled = true;
            this.ddlAccountDefaultLine.Location = new System.Drawing.Point(160, 22);
            this.ddlAccountDefaultLine.Name = "ddlAccountDefaultLine";
            this.ddlAccountDefaultLine.Size = new System.Drawing.Size(330, 21);
            this.ddlAccountDefaultLine.TabIndex = 53;
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(15, 52);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(130, 13);
            this.label18.Text = "Item:";
            // 
            // ddlItemDefaultLine
            // 
            this.ddlItemDefaultLine.FormattingEnabled = true;
            this.ddlItemDefaultLine.Location = new System.Drawing.Point(160, 49);
            this.ddlItemDefaultLine.Name = "ddlItemDefaultLine";
            this.ddlItemDefaultLine.Size = new System.Drawing.Size(330, 21);
            this.ddlItemDefaultLine.TabIndex = 55;
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(160, 76);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(330, 13);
            this.label19.Text = "Pick an item or type its name.";
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.chkEnableClasses);
            this.groupBox10.Controls.Add(this.label15);
            this.groupBox10.Controls.Add(this.ddlAssignClass);
            this.groupBox10.Location = new System.Drawing.Point(10, 295);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Size = new System.Drawing.Size(650, 80);
            this.groupBox10.Text = "Classes";
            // 
            // chkEnableClasses
            // 
            this.chkEnableClasses.AutoSize = true;
            this.chkEnableClasses.Location = new System.Drawing.Point(15, 22);
            this.chkEnableClasses.Name = "chkEnableClasses";
            this.chkEnableClasses.TabIndex = 58;
            this.chkEnableClasses.Text = "Enable classes";
            this.chkEnableClasses.UseVisualStyleBackColor = true;
            this.chkEnableClasses.CheckedChanged += new System.EventHandler(this.chkEnableClasses_CheckedChanged);
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(15, 52);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(130, 13);
            this.label15.Text = "Assign classes:";
            // 
            // ddlAssignClass
            // 
            this.ddlAssignClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlAssignClass.Enabled = false;
            this.ddlAssignClass.FormattingEnabled = true;
            this.ddlAssignClass.Items.AddRange(new object[] {
            "No classes",
            "At company level",
            "At item level"});
            this.ddlAssignClass.Location = new System.Drawing.Point(160, 49);
            this.ddlAssignClass.Name = "ddlAssignClass";
            this.ddlAssignClass.Size = new System.Drawing.Size(330, 21);
            this.ddlAssignClass.TabIndex = 60;
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.label14);
            this.groupBox8.Controls.Add(this.ddlAccountReceiveable);
            this.groupBox8.Location = new System.Drawing.Point(10, 10);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(650, 52);
            this.groupBox8.Text = "Accounts receivable";
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(15, 25);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(130, 13);
            this.label14.Text = "A/R account:";
            // 
            // ddlAccountReceiveable
            // 
            this.ddlAccountReceiveable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlAccountReceiveable.FormattingEnabled = true;
            this.ddlAccountReceiveable.Location = new System.Drawing.Point(160, 22);
            this.ddlAccountReceiveable.Name = "ddlAccountReceiveable";
            this.ddlAccountReceiveable.Size = new System.Drawing.Size(330, 21);
            this.ddlAccountReceiveable.TabIndex = 63;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.ddlIncomeAccount);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.ddlCOGSAccount);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.ddlAssetAccount);
            this.groupBox1.Location = new System.Drawing.Point(10, 67);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(650, 106);
            this.groupBox1.Text = "Inventory items";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(15, 25);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(130, 13);
            this.label5.Text = "Income account:";
            // 
            // ddlIncomeAccount
            // 
            this.ddlIncomeAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlIncomeAccount.FormattingEnabled = true;
            this.ddlIncomeAccount.Location = new System.Drawing.Point(160, 22);
            this.ddlIncomeAccount.Name = "ddlIncomeAccount";
            this.ddlIncomeAccount.Size = new System.Drawing.Size(330, 21);
            this.ddlIncomeAccount.TabIndex = 66;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(15, 52);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(130, 13);
            this.label6.Text = "COGS account:";
            // 
            // ddlCOGSAccount
            // 
            this.ddlCOGSAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlCOGSAccount.FormattingEnabled = true;
            this.ddlCOGSAccount.Location = new System.Drawing.Point(160, 49);
            this.ddlCOGSAccount.Name = "ddlCOGSAccount";
            this.ddlCOGSAccount.Size = new System.Drawing.Size(330, 21);
            this.ddlCOGSAccount.TabIndex = 68;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(15, 79);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(130, 13);
            this.label7.Text = "Asset account:";
            // 
            // ddlAssetAccount
            // 
            this.ddlAssetAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlAssetAccount.FormattingEnabled = true;
            this.ddlAssetAccount.Location = new System.Drawing.Point(160, 76);
            this.ddlAssetAccount.Name = "ddlAssetAccount";
            this.ddlAssetAccount.Size = new System.Drawing.Size(330, 21);
            this.ddlAssetAccount.TabIndex = 70;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.ddlNonInventoryIncomeAcc);
            this.groupBox3.Controls.Add(this.label23);
            this.groupBox3.Controls.Add(this.ddlNonInventoryExpAcc);
            this.groupBox3.Location = new System.Drawing.Point(10, 178);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(650, 79);
            this.groupBox3.Text = "Non-inventory items";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(15, 25);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(130, 13);
            this.label8.Text = "Income account:";
            // 
            // ddlNonInventoryIncomeAcc
            // 
            this.ddlNonInventoryIncomeAcc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlNonInventoryIncomeAcc.FormattingEnabled = true;
            this.ddlNonInventoryIncomeAcc.Location = new System.Drawing.Point(160, 22);
            this.ddlNonInventoryIncomeAcc.Name = "ddlNonInventoryIncomeAcc";
            this.ddlNonInventoryIncomeAcc.Size = new System.Drawing.Size(330, 21);
            this.ddlNonInventoryIncomeAcc.TabIndex = 73;
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(15, 52);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(130, 13);
            this.label23.Text = "Expense account:";
            // 
            // ddlNonInventoryExpAcc
            // 
            this.ddlNonInventoryExpAcc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlNonInventoryExpAcc.FormattingEnabled = true;
            this.ddlNonInventoryExpAcc.Location = new System.Drawing.Point(160, 49);
            this.ddlNonInventoryExpAcc.Name = "ddlNonInventoryExpAcc";
            this.ddlNonInventoryExpAcc.Size = new System.Drawing.Size(330, 21);
            this.ddlNonInventoryExpAcc.TabIndex = 75;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label13);
            this.groupBox4.Controls.Add(this.ddlServiceIncomeAcc);
            this.groupBox4.Controls.Add(this.label11);
            this.groupBox4.Controls.Add(this.ddlServiceExpAcc);
            this.groupBox4.Location = new System.Drawing.Point(10, 262);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(650, 79);
            this.groupBox4.Text = "Service items";
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(15, 25);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(130, 13);
            this.label13.Text = "Income account:";
            // 
            // ddlServiceIncomeAcc
            // 
            this.ddlServiceIncomeAcc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlServiceIncomeAcc.FormattingEnabled = true;
            this.ddlServiceIncomeAcc.Location = new System.Drawing.Point(160, 22);
            this.ddlServiceIncomeAcc.Name = "ddlServiceIncomeAcc";
            this.ddlServiceIncomeAcc.Size = new System.Drawing.Size(330, 21);
            this.ddlServiceIncomeAcc.TabIndex = 78;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(15, 52);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(130, 13);
            this.label11.Text = "Expense account:";
            // 
            // ddlServiceExpAcc
            // 
            this.ddlServiceExpAcc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlServiceExpAcc.FormattingEnabled = true;
            this.ddlServiceExpAcc.Location = new System.Drawing.Point(160, 49);
            this.ddlServiceExpAcc.Name = "ddlServiceExpAcc";
            this.ddlServiceExpAcc.Size = new System.Drawing.Size(330, 21);
            this.ddlServiceExpAcc.TabIndex = 80;
            this.ddlServiceExpAcc.TextChanged += new System.EventHandler(this.ddlServiceExpAcc_TextChanged);
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.label16);
            this.groupBox7.Controls.Add(this.ddlDiscountAccount);
            this.groupBox7.Location = new System.Drawing.Point(10, 346);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(650, 52);
            this.groupBox7.Text = "Discount items";
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(15, 25);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(130, 13);
            this.label16.Text = "Discount account:";
            // 
            // ddlDiscountAccount
            // 
            this.ddlDiscountAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlDiscountAccount.FormattingEnabled = true;
            this.ddlDiscountAccount.Location = new System.Drawing.Point(160, 22);
            this.ddlDiscountAccount.Name = "ddlDiscountAccount";
            this.ddlDiscountAccount.Size = new System.Drawing.Size(330, 21);
            this.ddlDiscountAccount.TabIndex = 83;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.chkCustomerSelectAll);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Location = new System.Drawing.Point(3, 3);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(666, 28);
            // 
            // chkCustomerSelectAll
            // 
            this.chkCustomerSelectAll.AutoSize = true;
            this.chkCustomerSelectAll.Location = new System.Drawing.Point(6, 6);
            this.chkCustomerSelectAll.Name = "chkCustomerSelectAll";
            this.chkCustomerSelectAll.TabIndex = 85;
            this.chkCustomerSelectAll.Text = "Select all";
            this.chkCustomerSelectAll.UseVisualStyleBackColor = true;
            this.chkCustomerSelectAll.CheckedChanged += new System.EventHandler(this.chkCustomerSelectAll_CheckedChanged);
            // 
            // dgvCustomer
            // 
            this.dgvCustomer.AllowUserToAddRows = false;
            this.dgvCustomer.AllowUserToDeleteRows = false;
            this.dgvCustomer.AllowUserToResizeRows = false;
            this.dgvCustomer.BackgroundColor = System.Drawing.Color.White;
            this.dgvCustomer.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCustomer.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCustomerSelect,
            this.colCustomerID,
            this.colCustomerName,
            this.colCustomerCompany,
            this.colCustomerEmail,
            this.colCustomerPhone});
            this.dgvCustomer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvCustomer.Location = new System.Drawing.Point(3, 31);
            this.dgvCustomer.Name = "dgvCustomer";
            this.dgvCustomer.RowHeadersVisible = false;
            this.dgvCustomer.Size = new System.Drawing.Size(666, 395);
            this.dgvCustomer.TabIndex = 86;
            this.dgvCustomer.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvCustomer_DataError);
            // 
            // colCustomerSelect
            // 
            this.colCustomerSelect.HeaderText = "";
            this.colCustomerSelect.Name = "colCustomerSelect";
            this.colCustomerSelect.Width = 30;
            // 
            // colCustomerID
            // 
            this.colCustomerID.HeaderText = "";
            this.colCustomerID.Name = "colCustomerID";
            this.colCustomerID.ReadOnly = true;
            this.colCustomerID.Visible = false;
            // 
            // colCustomerName
            // 
            this.colCustomerName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colCustomerName.HeaderText = "Name";
            this.colCustomerName.Name = "colCustomerName";
            this.colCustomerName.ReadOnly = true;
            // 
            // colCustomerCompany
            // 
            this.colCustomerCompany.HeaderText = "Company";
            this.colCustomerCompany.Name = "colCustomerCompany";
            this.colCustomerCompany.ReadOnly = true;
            // 
            // colCustomerEmail
            // 
            this.colCustomerEmail.HeaderText = "Email";
            this.colCustomerEmail.Name = "colCustomerEmail";
            this.colCustomerEmail.ReadOnly = true;
            // 
            // colCustomerPhone
            // 
            this.colCustomerPhone.HeaderText = "Phone";
            this.colCustomerPhone.Name = "colCustomerPhone";
            this.colCustomerPhone.ReadOnly = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.chkSelectAllItems);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(666, 28);
            // 
            // chkSelectAllItems
            // 
            this.chkSelectAllItems.AutoSize = true;
            this.chkSelectAllItems.Location = new System.Drawing.Point(6, 6);
            this.chkSelectAllItems.Name = "chkSelectAllItems";
            this.chkSelectAllItems.TabIndex = 94;
            this.chkSelectAllItems.Text = "Select all";
            this.chkSelectAllItems.UseVisualStyleBackColor = true;
            this.chkSelectAllItems.CheckedChanged += new System.EventHandler(this.chkSelectAllItems_CheckedChanged);
            // 
            // dgvItems
            // 
            this.dgvItems.AllowUserToAddRows = false;
            this.dgvItems.AllowUserToDeleteRows = false;
            this.dgvItems.AllowUserToResizeRows = false;
            this.dgvItems.BackgroundColor = System.Drawing.Color.White;
            this.dgvItems.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvItems.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colItemCheck,
            this.colItemID,
            this.colItemName,
            this.colItemPartNo,
            this.colItemPrice,
            this.colItemCost,
            this.colItemDescription,
            this.colItemType});
            this.dgvItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvItems.Location = new System.Drawing.Point(3, 31);
            this.dgvItems.Name = "dgvItems";
            this.dgvItems.RowHeadersVisible = false;
            this.dgvItems.Size = new System.Drawing.Size(666, 395);
            this.dgvItems.TabIndex = 95;
            this.dgvItems.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvItems_DataError);
            // 
            // colItemCheck
            // 
            this.colItemCheck.HeaderText = "";
            this.colItemCheck.Name = "colItemCheck";
            this.colItemCheck.Width = 30;
            // 
            // colItemID
            // 
            this.colItemID.HeaderText = "";
            this.colItemID.Name = "colItemID";
            this.colItemID.ReadOnly = true;
            this.colItemID.Visible = false;
            // 
            // colItemName
            // 
            this.colItemName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colItemName.HeaderText = "Name";
            this.colItemName.Name = "colItemName";
            this.colItemName.ReadOnly = true;
            // 
            // colItemPartNo
            // 
            this.colItemPartNo.HeaderText = "Part No.";
            this.colItemPartNo.Name = "colItemPartNo";
            this.colItemPartNo.ReadOnly = true;
            // 
            // colItemPrice
            // 
            this.colItemPrice.HeaderText = "Price";
            this.colItemPrice.Name = "colItemPrice";
            this.colItemPrice.ReadOnly = true;
            // 
            // colItemCost
            // 
            this.colItemCost.HeaderText = "Cost";
            this.colItemCost.Name = "colItemCost";
            this.colItemCost.ReadOnly = true;
            // 
            // colItemDescription
            // 
            this.colItemDescription.HeaderText = "Description";
            this.colItemDescription.Name = "colItemDescription";
            this.colItemDescription.ReadOnly = true;
            // 
            // colItemType
            // 
            this.colItemType.HeaderText = "Type";
            this.colItemType.Name = "colItemType";
            this.colItemType.ReadOnly = true;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.chkQBCustomerCheckAll);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(666, 28);
            // 
            // chkQBCustomerCheckAll
            // 
            this.chkQBCustomerCheckAll.AutoSize = true;
            this.chkQBCustomerCheckAll.Location = new System.Drawing.Point(6, 6);
            this.chkQBCustomerCheckAll.Name = "chkQBCustomerCheckAll";
            this.chkQBCustomerCheckAll.TabIndex = 105;
            this.chkQBCustomerCheckAll.Text = "Select all";
            this.chkQBCustomerCheckAll.UseVisualStyleBackColor = true;
            this.chkQBCustomerCheckAll.CheckedChanged += new System.EventHandler(this.chkQBCustomerCheckAll_CheckedChanged);
            // 
            // dgvQBCustomer
            // 
            this.dgvQBCustomer.AllowUserToAddRows = false;
            this.dgvQBCustomer.AllowUserToDeleteRows = false;
            this.dgvQBCustomer.AllowUserToResizeRows = false;
            this.dgvQBCustomer.BackgroundColor = System.Drawing.Color.White;
            this.dgvQBCustomer.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvQBCustomer.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colQBCusCheck,
            this.colQBCusListID,
            this.colQBCusName,
            this.colQBCusCompany,
            this.colQBCusEmail,
            this.colQBCusPhone});
            this.dgvQBCustomer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvQBCustomer.Location = new System.Drawing.Point(3, 31);
            this.dgvQBCustomer.Name = "dgvQBCustomer";
            this.dgvQBCustomer.RowHeadersVisible = false;
            this.dgvQBCustomer.Size = new System.Drawing.Size(666, 395);
            this.dgvQBCustomer.TabIndex = 106;
            this.dgvQBCustomer.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvQBCustomer_DataError);
            // 
            // colQBCusCheck
            // 
            this.colQBCusCheck.HeaderText = "";
            this.colQBCusCheck.Name = "colQBCusCheck";
            this.colQBCusCheck.Width = 30;
            // 
            // colQBCusListID
            // 
            this.colQBCusListID.HeaderText = "";
            this.colQBCusListID.Name = "colQBCusListID";
            this.colQBCusListID.ReadOnly = true;
            this.colQBCusListID.Visible = false;
            // 
            // colQBCusName
            // 
            this.colQBCusName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colQBCusName.HeaderText = "Name";
            this.colQBCusName.Name = "colQBCusName";
            this.colQBCusName.ReadOnly = true;
            // 
            // colQBCusCompany
            // 
            this.colQBCusCompany.HeaderText = "Company";
            this.colQBCusCompany.Name = "colQBCusCompany";
            this.colQBCusCompany.ReadOnly = true;
            // 
            // colQBCusEmail
            // 
            this.colQBCusEmail.HeaderText = "Email";
            this.colQBCusEmail.Name = "colQBCusEmail";
            this.colQBCusEmail.ReadOnly = true;
            // 
            // colQBCusPhone
            // 
            this.colQBCusPhone.HeaderText = "Phone";
            this.colQBCusPhone.Name = "colQBCusPhone";
            this.colQBCusPhone.ReadOnly = true;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.chkQBItemCheckAll);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(3, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(666, 28);
            // 
            // chkQBItemCheckAll
            // 
            this.chkQBItemCheckAll.AutoSize = true;
            this.chkQBItemCheckAll.Location = new System.Drawing.Point(6, 6);
            this.chkQBItemCheckAll.Name = "chkQBItemCheckAll";
            this.chkQBItemCheckAll.TabIndex = 114;
            this.chkQBItemCheckAll.Text = "Select all";
            this.chkQBItemCheckAll.UseVisualStyleBackColor = true;
            this.chkQBItemCheckAll.CheckedChanged += new System.EventHandler(this.chkQBItemCheckAll_CheckedChanged);
            // 
            // dgvQBItems
            // 
            this.dgvQBItems.AllowUserToAddRows = false;
            this.dgvQBItems.AllowUserToDeleteRows = false;
            this.dgvQBItems.AllowUserToResizeRows = false;
            this.dgvQBItems.BackgroundColor = System.Drawing.Color.White;
            this.dgvQBItems.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvQBItems.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colQBItemSelect,
            this.colQBItemListID,
            this.colQBItemName,
            this.colQBItemPartNumber,
            this.colQBItemPrice,
            this.colQBItemCost,
            this.colQBItemDesc,
            this.colQBItemType});
            this.dgvQBItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvQBItems.Location = new System.Drawing.Point(3, 31);
            this.dgvQBItems.Name = "dgvQBItems";
            this.dgvQBItems.RowHeadersVisible = false;
            this.dgvQBItems.Size = new System.Drawing.Size(666, 395);
            this.dgvQBItems.TabIndex = 115;
            this.dgvQBItems.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvQBItems_DataError);
            // 
            // colQBItemSelect
            // 
            this.colQBItemSelect.HeaderText = "";
            this.colQBItemSelect.Name = "colQBItemSelect";
            this.colQBItemSelect.Width = 30;
            // 
            // colQBItemListID
            // 
            this.colQBItemListID.HeaderText = "";
            this.colQBItemListID.Name = "colQBItemListID";
            this.colQBItemListID.ReadOnly = true;
            this.colQBItemListID.Visible = false;
            // 
            // colQBItemName
            // 
            this.colQBItemName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colQBItemName.HeaderText = "Name";
            this.colQBItemName.Name = "colQBItemName";
            this.colQBItemName.ReadOnly = true;
            // 
            // colQBItemPartNumber
            // 
            this.colQBItemPartNumber.HeaderText = "Part No.";
            this.colQBItemPartNumber.Name = "colQBItemPartNumber";
            this.colQBItemPartNumber.ReadOnly = true;
            // 
            // colQBItemPrice
            // 
            this.colQBItemPrice.HeaderText = "Price";
            this.colQBItemPrice.Name = "colQBItemPrice";
            this.colQBItemPrice.ReadOnly = true;
            // 
            // colQBItemCost
            // 
            this.colQBItemCost.HeaderText = "Cost";
            this.colQBItemCost.Name = "colQBItemCost";
            this.colQBItemCost.ReadOnly = true;
            // 
            // colQBItemDesc
            // 
            this.colQBItemDesc.HeaderText = "Description";
            this.colQBItemDesc.Name = "colQBItemDesc";
            this.colQBItemDesc.ReadOnly = true;
            // 
            // colQBItemType
            // 
            this.colQBItemType.HeaderText = "Type";
            this.colQBItemType.Name = "colQBItemType";
            this.colQBItemType.ReadOnly = true;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.chkSelectAllNotes);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(3, 3);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(666, 28);
            // 
            // chkSelectAllNotes
            // 
            this.chkSelectAllNotes.AutoSize = true;
            this.chkSelectAllNotes.Location = new System.Drawing.Point(6, 6);
            this.chkSelectAllNotes.Name = "chkSelectAllNotes";
            this.chkSelectAllNotes.TabIndex = 125;
            this.chkSelectAllNotes.Text = "Select all";
            this.chkSelectAllNotes.UseVisualStyleBackColor = true;
            this.chkSelectAllNotes.CheckedChanged += new System.EventHandler(this.chkSelectAllNotes_CheckedChanged);
            // 
            // dgvCustomerNote
            // 
            this.dgvCustomerNote.AllowUserToAddRows = false;
            this.dgvCustomerNote.AllowUserToDeleteRows = false;
            this.dgvCustomerNote.AllowUserToResizeRows = false;
            this.dgvCustomerNote.BackgroundColor = System.Drawing.Color.White;
            this.dgvCustomerNote.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCustomerNote.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colSelectCustomerNotes,
            this.colCusNoteListID,
            this.colFullyQualifiedName,
            this.colNote,
            this.colNoteDate});
            this.dgvCustomerNote.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvCustomerNote.Location = new System.Drawing.Point(3, 31);
            this.dgvCustomerNote.Name = "dgvCustomerNote";
            this.dgvCustomerNote.RowHeadersVisible = false;
            this.dgvCustomerNote.Size = new System.Drawing.Size(666, 395);
            this.dgvCustomerNote.TabIndex = 126;
            this.dgvCustomerNote.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvCustomerNote_DataError);
            // 
            // colSelectCustomerNotes
            // 
            this.colSelectCustomerNotes.HeaderText = "";
            this.colSelectCustomerNotes.Name = "colSelectCustomerNotes";
            this.colSelectCustomerNotes.Width = 30;
            // 
            // colCusNoteListID
            // 
            this.colCusNoteListID.HeaderText = "";
            this.colCusNoteListID.Name = "colCusNoteListID";
            this.colCusNoteListID.ReadOnly = true;
            this.colCusNoteListID.Visible = false;
            // 
            // colFullyQualifiedName
            // 
            this.colFullyQualifiedName.HeaderText = "Customer";
            this.colFullyQualifiedName.Name = "colFullyQualifiedName";
            this.colFullyQualifiedName.ReadOnly = true;
            // 
            // colNote
            // 
            this.colNote.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colNote.HeaderText = "Note";
            this.colNote.Name = "colNote";
            this.colNote.ReadOnly = true;
            // 
            // colNoteDate
            // 
            this.colNoteDate.HeaderText = "Date";
            this.colNoteDate.Name = "colNoteDate";
            this.colNoteDate.ReadOnly = true;
            // 
            // btnLoadData
            // 
            this.btnLoadData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLoadData.BackColor = System.Drawing.Color.White;
            this.btnLoadData.Location = new System.Drawing.Point(452, 515);
            this.btnLoadData.Name = "btnLoadData";
            this.btnLoadData.Size = new System.Drawing.Size(142, 26);
            this.btnLoadData.TabIndex = 132;
            this.btnLoadData.Text = "Load Data";
            this.btnLoadData.UseVisualStyleBackColor = false;
            this.btnLoadData.Visible = false;
            this.btnLoadData.Click += new System.EventHandler(this.btnLoadData_Click);
            // 
            // btnImport
            // 
            this.btnImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnImport.BackColor = System.Drawing.Color.White;
            this.btnImport.Location = new System.Drawing.Point(600, 515);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(142, 26);
            this.btnImport.TabIndex = 133;
            this.btnImport.Text = "Import";
            this.btnImport.UseVisualStyleBackColor = false;
            this.btnImport.Visible = false;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.BackColor = System.Drawing.Color.White;
            this.btnSave.Location = new System.Drawing.Point(600, 515);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(142, 26);
            this.btnSave.TabIndex = 134;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.BackColor = System.Drawing.Color.White;
            this.btnClose.Location = new System.Drawing.Point(748, 515);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(142, 26);
            this.btnClose.TabIndex = 135;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.picbtnClose_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.SetToolTip(this.txtAPIURL, "Double-click to edit");
            // 
            // frmQBCompany
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(900, 560);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.btnLoadData);
            this.Controls.Add(this.tabQBCompany);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblUploadCustomerNotestoService);
            this.Controls.Add(this.lblUploadItemstoElroTix);
            this.Controls.Add(this.lblUploadCustomertoElroTix);
            this.Controls.Add(this.lblImportItemsIntoQB);
            this.Controls.Add(this.lblImportCustomer);
            this.Controls.Add(this.lblAccountSettings);
            this.Controls.Add(this.lblImportSettings);
            this.Controls.Add(this.lblCompanyInfo);
            this.Controls.Add(this.label22);
            this.Controls.Add(this.pictureBox5);
            this.Controls.Add(this.pictureBox9);
            this.Controls.Add(this.pictureBox8);
            this.Controls.Add(this.closeIcon1);
            this.Controls.Add(this.minimizeIcon1);
            this.Controls.Add(this.picTopRight);
            this.Controls.Add(this.picTopCenter);
            this.Controls.Add(this.picTopLeft);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmQBCompany";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "QuickBooks Company File";
            this.Load += new System.EventHandler(this.frmQBCompany_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picTopLeft)).EndInit();
            this.picTopLeft.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTopCenter)).EndInit();
            this.picTopCenter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picTopRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabQBCompany.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            this.tabPage6.ResumeLayout(false);
            this.tabPage6.PerformLayout();
            this.tabPage7.ResumeLayout(false);
            this.tabPage7.PerformLayout();
            this.tabPage8.ResumeLayout(false);
            this.tabPage8.PerformLayout();
            this.groupBox11.ResumeLayout(false);
            this.groupBox11.PerformLayout();
            this.groupBox12.ResumeLayout(false);
            this.groupBox12.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            this.groupBox10.ResumeLayout(false);
            this.groupBox10.PerformLayout();
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCustomer)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvItems)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvQBCustomer)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvQBItems)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCustomerNote)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
