/*
 * Edits the auto-sync schedule and the auto-start flag kept in Settings1. Load copies the stored
 * values into the controls, and OK writes back whichever schedule is chosen, blanks the other one
 * and saves. TimeEvery holds the text of the chosen drop-down item, while TimeHour and TimeMinute
 * hold whole numbers as strings.
 */
using System;
using System.Windows.Forms;
using CactusControls;

namespace QuickBooksSync
{
    /// <summary>
    /// Auto Sync Settings: the auto-sync schedule, either every few minutes (one of the texts that
    /// Constants.GetTime knows) or once a day at a time, and whether auto sync starts with the
    /// program. OK saves them in Settings1.
    /// </summary>
    public class frmSettings : Form
    {
        private CheckBox chkAutoStart;
        private RadioButton rdoTimeEvery;
        private ComboBox ddlTimeEvery;
        private RadioButton rdoTimeOfDay;
        private NumericUpDown numHour;
        private NumericUpDown numMinute;
        private BlueButton btnOK;
        private WhiteButton btnCancel;

        public frmSettings()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.chkAutoStart = new System.Windows.Forms.CheckBox();
            this.rdoTimeEvery = new System.Windows.Forms.RadioButton();
            this.ddlTimeEvery = new System.Windows.Forms.ComboBox();
            this.rdoTimeOfDay = new System.Windows.Forms.RadioButton();
            this.numHour = new System.Windows.Forms.NumericUpDown();
            this.numMinute = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new CactusControls.BlueButton();
            this.btnCancel = new CactusControls.WhiteButton();
            ((System.ComponentModel.ISupportInitialize)(this.numHour)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMinute)).BeginInit();
            this.SuspendLayout();
            // 
            // rdoTimeEvery
            // 
            this.rdoTimeEvery.Location = new System.Drawing.Point(20, 20);
            this.rdoTimeEvery.Name = "rdoTimeEvery";
            this.rdoTimeEvery.Size = new System.Drawing.Size(100, 21);
            this.rdoTimeEvery.Text = "Sync";
            // 
            // ddlTimeEvery
            // 
            this.ddlTimeEvery.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlTimeEvery.Items.AddRange(new object[] {
            "Every 5 minutes",
            "Every 10 minutes",
            "Every 15 minutes",
            "Every 30 minutes",
            "Every 1 hour"});
            this.ddlTimeEvery.Location = new System.Drawing.Point(130, 20);
            this.ddlTimeEvery.Name = "ddlTimeEvery";
            this.ddlTimeEvery.Size = new System.Drawing.Size(150, 21);
            // 
            // rdoTimeOfDay
            // 
            this.rdoTimeOfDay.Location = new System.Drawing.Point(20, 55);
            this.rdoTimeOfDay.Name = "rdoTimeOfDay";
            this.rdoTimeOfDay.Size = new System.Drawing.Size(100, 21);
            this.rdoTimeOfDay.Text = "Daily at";
            // 
            // numHour
            // 
            this.numHour.Location = new System.Drawing.Point(130, 55);
            this.numHour.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            this.numHour.Name = "numHour";
            this.numHour.Size = new System.Drawing.Size(60, 20);
            // 
            // numMinute
            // 
            this.numMinute.Location = new System.Drawing.Point(200, 55);
            this.numMinute.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            this.numMinute.Name = "numMinute";
            this.numMinute.Size = new System.Drawing.Size(60, 20);
            // 
            // chkAutoStart
            // 
            this.chkAutoStart.Location = new System.Drawing.Point(20, 90);
            this.chkAutoStart.Name = "chkAutoStart";
            this.chkAutoStart.Size = new System.Drawing.Size(260, 21);
            this.chkAutoStart.Text = "Start auto sync when the program starts";
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.White;
            this.btnOK.Location = new System.Drawing.Point(100, 125);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(85, 26);
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.White;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(195, 125);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(85, 26);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            // 
            // frmSettings
            // 
            this.AcceptButton = this.btnOK;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(300, 170);
            this.Controls.Add(this.rdoTimeEvery);
            this.Controls.Add(this.ddlTimeEvery);
            this.Controls.Add(this.rdoTimeOfDay);
            this.Controls.Add(this.numHour);
            this.Controls.Add(this.numMinute);
            this.Controls.Add(this.chkAutoStart);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Auto Sync Settings";
            this.Load += new System.EventHandler(this.frmSettings_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numHour)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMinute)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shows the stored settings. TimeEvery wins over a time of day, as in frmMain; with
        /// neither stored, the 10-minute default of Constants.GetTime is chosen.
        /// </summary>
        private void frmSettings_Load(object sender, EventArgs e)
        {
            try
            {
                chkAutoStart.Checked = Settings1.Default.AutoStart;
                ddlTimeEvery.SelectedItem = string.IsNullOrEmpty(Settings1.Default.TimeEvery) ? "Every 10 minutes" : Settings1.Default.TimeEvery;
                // Daily at is shown only when TimeEvery is empty and TimeHour is set. For example,
                // TimeEvery "" with TimeHour "7" checks rdoTimeOfDay.
                if (!string.IsNullOrEmpty(Settings1.Default.TimeEvery) || string.IsNullOrEmpty(Settings1.Default.TimeHour))
                {
                    rdoTimeEvery.Checked = true;
                }
                else
                {
                    rdoTimeOfDay.Checked = true;
                    // int.Parse throws on an empty or non-numeric TimeMinute, and a number outside
                    // 0–23 or 0–59 makes the Value setter throw. The catch then logs it, leaving
                    // rdoTimeOfDay checked with the controls' default numbers.
                    numHour.Value = int.Parse(Settings1.Default.TimeHour);
                    numMinute.Value = int.Parse(Settings1.Default.TimeMinute);
                }
            }
            catch (Exception ex) { Logs.Log.Add(ex); }
        }

        /// <summary>
        /// Saves the chosen schedule and clears the other one.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                Settings1.Default.AutoStart = chkAutoStart.Checked;
                // With nothing selected in the drop-down, Text is empty, so TimeEvery and TimeHour
                // are both saved empty and the next Load falls back to every 10 minutes.
                Settings1.Default.TimeEvery = rdoTimeEvery.Checked ? ddlTimeEvery.Text : "";
                Settings1.Default.TimeHour = rdoTimeEvery.Checked ? "" : numHour.Value.ToString();
                Settings1.Default.TimeMinute = rdoTimeEvery.Checked ? "" : numMinute.Value.ToString();
                Settings1.Default.Save();
                // DialogResult is set only after Save succeeds, so a failed save is logged and the
                // dialog stays open.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex) { Logs.Log.Add(ex); }
        }
    }
}
