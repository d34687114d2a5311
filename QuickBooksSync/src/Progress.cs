using System;
using System.Threading;
using System.Windows.Forms;

namespace QuickBooksSync
{
    /// <summary>
    /// The "please wait" window. ShowProgress shows it with ShowDialog from a worker thread while
    /// the UI thread works, and the UI thread closes it with ExitDialog.
    /// </summary>
    public class Progress : Form
    {
        public Label label1;

        private readonly object _lock = new object();
        // Held for a whole showing, so the next one waits until this window is off screen.
        private readonly object _showing = new object();
        // Inside ShowDialog, and on screen while inside it.
        private bool _isShowing = false;
        private bool _isShown = false;
        // ExitDialog has closed this showing, or closes it once it is on screen.
        private bool _isExitPending = false;
        // When ExitDialog last found no showing left to close: the worker thread of the next one may
        // not have reached ShowDialog yet.
        private DateTime _exitWithoutShowing = DateTime.MinValue;

        public Progress()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Name = "label1";
            this.label1.Text = "Please wait ...";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Progress
            // 
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(260, 70);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "Progress";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = Constants.cRealmName;
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        public new DialogResult ShowDialog()
        {
            lock (_showing)
            {
                lock (_lock)
                {
                    _isShowing = true;
                    _isExitPending = DateTime.Now - _exitWithoutShowing < TimeSpan.FromSeconds(2);
                    _exitWithoutShowing = DateTime.MinValue;
                }
                try
                {
                    // Modal to this worker thread alone, as ShowDialog is on Windows. Mono's
                    // ShowDialog disables the windows of every thread, and a disabled form ignores
                    // Close, so a form that the UI thread closes meanwhile would stay open.
                    Show();
                    while (Visible)
                    {
                        Application.DoEvents();
                        Thread.Sleep(20);
                    }
                    return DialogResult;
                }
                finally
                {
                    lock (_lock)
                    {
                        _isShowing = false;
                        _isShown = false;
                    }
                    // The window belongs to this worker thread, which ends now; the next
                    // ShowDialog makes a new one on its own thread.
                    DestroyHandle();
                }
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            lock (_lock)
            {
                _isShown = Visible && _isShowing;
                if (_isShown && _isExitPending)
                    BeginInvoke(new MethodInvoker(Close));
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // Hidden, not disposed: ShowProgress shows the one shared window again.
            e.Cancel = true;
            Hide();
        }

        /// <summary>
        /// Closes the window from any thread, also one that is only about to be shown.
        /// </summary>
        public void ExitDialog()
        {
            lock (_lock)
            {
                if (_isShowing && !_isExitPending)
                {
                    _isExitPending = true;
                    if (_isShown)
                        BeginInvoke(new MethodInvoker(Close));
                }
                else
                    _exitWithoutShowing = DateTime.Now;
            }
        }
    }
}
