/*
 * Runs a one-company sync off the UI thread and then lets the user close the dialog. The
 * constructor stores the company and the kill flag and sets the status text. The Shown handler
 * starts the worker, which connects and syncs through the owning frmMain. The completion handler
 * runs back on the UI thread, shows the result or the error, fills the bar, and enables Close.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using CactusControls;

namespace QuickBooksSync
{
    /// <summary>
    /// Sync Now for one company: shown by frmMain with itself as owner, it connects to the
    /// company's file and runs frmMain's SyncData on a worker, as auto sync does, and says when it
    /// is done.
    /// </summary>
    public class dlgSyncProgessnew : Form
    {
        private readonly QBCompany _Company;
        private readonly bool _IsKillQB;

        private Label lblStatus;
        private ProgressBar progressBar1;
        private WhiteButton btnClose;
        private BackgroundWorker SyncWorker;

        public dlgSyncProgessnew(QBCompany comp, bool isKillQB)
        {
            _Company = comp;
            _IsKillQB = isKillQB;
            InitializeComponent();
            lblStatus.Text = "Syncing " + comp.Path + " ...";
        }

        private void InitializeComponent()
        {
            this.lblStatus = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.btnClose = new CactusControls.WhiteButton();
            this.SyncWorker = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new System.Drawing.Point(20, 15);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(360, 40);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(20, 60);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(360, 18);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // btnClose
            // 
            this.btnClose.BackColor = System.Drawing.Color.White;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Enabled = false;
            this.btnClose.Location = new System.Drawing.Point(295, 90);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(85, 26);
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = false;
            // 
            // SyncWorker
            // 
            this.SyncWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.SyncWorker_DoWork);
            this.SyncWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.SyncWorker_RunWorkerCompleted);
            // 
            // dlgSyncProgessnew
            // 
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(400, 130);
            this.ControlBox = false;
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgSyncProgessnew";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Sync Now";
            this.Shown += new System.EventHandler(this.dlgSyncProgessnew_Shown);
            this.ResumeLayout(false);
        }

        private void dlgSyncProgessnew_Shown(object sender, EventArgs e)
        {
            // Owner is passed as the worker argument, so this dialog must be shown with a frmMain
            // owner. Otherwise the cast or the call in DoWork throws, and that exception surfaces
            // as e.Error.
            SyncWorker.RunWorkerAsync(Owner);
        }

        /// <summary>
        /// SyncData appends to the day's file in SyncLogs, which only btnAutorun_Click creates
        /// otherwise.
        /// </summary>
        private void SyncWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            frmMain main = (frmMain)e.Argument;
            string msg = "";
            if (main.ConnectQuickBooksFile(ref msg, _Company.Path, _IsKillQB))
            {
                Directory.CreateDirectory(Application.StartupPath + "\\SyncLogs");
                main.SyncData(_Company, Settings1.Default.QBLastExportDate);
                e.Result = "Sync done: " + _Company.Path;
            }
            else
            {
                e.Result = "Cannot connect to QuickBooks file: " + _Company.Path;
            }
        }

        private void SyncWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                Logs.Log.Add(e.Error);
            // An exception thrown in DoWork arrives here as e.Error with no Result, so its message
            // is shown instead.
            lblStatus.Text = e.Error != null ? e.Error.Message : (string)e.Result;
            progressBar1.Style = ProgressBarStyle.Blocks;
            progressBar1.Value = progressBar1.Maximum;
            // The control box is hidden and Close starts out disabled, so the dialog can be
            // dismissed only once the worker has finished. The button's DialogResult of OK then
            // closes it.
            btnClose.Enabled = true;
        }
    }
}
