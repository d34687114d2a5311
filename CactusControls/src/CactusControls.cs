using System;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;

namespace CactusControls
{
    /// <summary>
    /// This icon button's face is one picture box at (0, 0), stretched over the whole 21 by 15
    /// control.
    /// </summary>
    public class MaximizeIcon : Button
    {
        private PictureBox picIcon;
        /// <summary>
        /// Images are read from the assembly that holds this class, so the PNG files must be
        /// embedded there under names that begin with "CactusControls.Images.".
        /// </summary>
        Assembly cAssembly = Assembly.GetExecutingAssembly();
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// Constructor
        /// </summary>
        public MaximizeIcon()
        {
            InitializeComponent();
            // This load runs after InitializeComponent because picIcon exists only from then on.
            // It has no catch, unlike GetImage, so a resource name that is not embedded in this
            // assembly makes the constructor throw.
            picIcon.Image = Image.FromStream(cAssembly.GetManifestResourceStream("CactusControls.Images.iconmaximize.png"));
        }

        /// <summary>
        /// Other Methods
        /// </summary>
        #region Other Methods
        /// <summary>
        /// Change image of picIcon to default image if mouse is leave from this control
        /// </summary>
        /// <param name="sender">parameter for system</param>
        /// <param name="e">parameter for system</param>
        private void Picture_MouseLeave(object sender, EventArgs e)
        {
            GetImage(picIcon, "iconmaximize");
        }

        /// <summary>
        /// Change image of picIcon to mouse hover image if mouse is enter to control
        /// </summary>
        /// <param name="sender">parameter for system</param>
        /// <param name="e">parameter for system</param>
        private void Picture_MouseEnter(object sender, EventArgs e)
        {
            GetImage(picIcon, "iconmaximize_hover");
        }

        /// <summary>
        /// Change image of picIcon to mouse hover image if mouse is hover to control
        /// </summary>
        /// <param name="sender">parameter for system</param>
        /// <param name="e">parameter for system</param>
        private void Picture_MouseHover(object sender, EventArgs e)
        {
            // MouseHover fires after the pointer has rested on the icon. It reloads the same hover
            // image that MouseEnter already set.
            GetImage(picIcon, "iconmaximize_hover");
        }
        #endregion

        /// <summary>
        /// Create a picture to control
        /// </summary>
        /// <param name="p">PictureBox for drawing</param>
        /// <param name="name">Name of the picture</param>
        private void GetImage(PictureBox p, String name)
        {
            try
            {
                // GetManifestResourceStream returns null for a name it cannot find, and
                // Image.FromStream then throws. The empty catch keeps the current image in that
                // case. The name is case-sensitive and must match the embedded file, as in
                // "CactusControls.Images.iconmaximize_hover.png".
                Image old = p.Image;
                p.Image = Image.FromStream(cAssembly.GetManifestResourceStream("CactusControls.Images." + name + ".png"));
                old?.Dispose();
            }
            catch
            {

            }
        }

        /// <summary>
        /// End user control Click Event and raise it in Container
        /// </summary>
        /// <param name="sender">parameter for system</param>
        /// <param name="e">parameter for system</param>
        private void Button_Click(object sender, EventArgs e)
        {
            // The picture box covers the whole button, so clicks land on it rather than on the
            // button. Raising OnClick here makes handlers on this button's Click event run when
            // the icon is clicked.
            this.OnClick(e);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The picture box is in Controls, so the base call disposes it along with the button.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.picIcon = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // picIcon
            // 
            this.picIcon.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.picIcon.Location = new System.Drawing.Point(0, 0);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new System.Drawing.Size(21, 15);
            this.picIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picIcon.TabIndex = 0;
            this.picIcon.TabStop = false;
            this.picIcon.Click += new System.EventHandler(this.Button_Click);
            this.picIcon.MouseEnter += new System.EventHandler(this.Picture_MouseEnter);
            this.picIcon.MouseLeave += new System.EventHandler(this.Picture_MouseLeave);
            this.picIcon.MouseHover += new System.EventHandler(this.Picture_MouseHover);
            // 
            // MaximizeIcon
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.picIcon);
            this.Name = "MaximizeIcon";
            this.Size = new System.Drawing.Size(21, 15);
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }

    /// <summary>
    /// This is the same pattern as MaximizeIcon, with one 16 by 10 picture box covering the
    /// control.
    /// </summary>
    public class MinimizeIcon : Button
    {
        private PictureBox picIcon;
        Assembly cAssembly = Assembly.GetExecutingAssembly();
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public MinimizeIcon()
        {
            InitializeComponent();
            // There is no catch here, so a missing "iconminimize.png" resource makes the
            // constructor throw.
            picIcon.Image = Image.FromStream(cAssembly.GetManifestResourceStream("CactusControls.Images.iconminimize.png"));
        }

        /// <summary>
        /// Other Methods
        /// </summary>
        #region Other Methods
        /// <summary>
        /// Change image of picIcon to default image if mouse is leave from this control
        /// </summary>
        /// <param name="sender">parameter for system</param>
        /// <param name="e">parameter for system</param>
        private void Picture_MouseLeave(object sender, EventArgs e)
        {
            GetImage(picIcon, "iconminimize");
        }

        /// <summary>
        /// Change image of picIcon to mouse hover image if mouse is enter to control
        /// </summary>
        /// <param name="sender">parameter for system</param>
        /// <param name="e">parameter for system</param>
        private void Picture_MouseEnter(object sender, EventArgs e)
        {
            GetImage(picIcon, "iconminimize_hover");
        }

        /// <summary>
        /// Change image of picIcon to mouse hover image if mouse is hover to control
        /// </summary>
        /// <param name="sender">parameter for system</param>
        /// <param name="e">parameter for system</param>
        private void Picture_MouseHover(object sender, EventArgs e)
        {
            GetImage(picIcon, "iconminimize_hover");
        }
        #endregion

        /// <summary>
        /// Create a picture to control
        /// </summary>
        /// <param name="p">PictureBox for drawing</param>
        /// <param name="name">Name of the picture</param>
        private void GetImage(PictureBox p, String name)
        {
            try
            {
                // A missing resource yields a null stream, and the catch leaves the previous image
                // shown.
                Image old = p.Image;
                p.Image = Image.FromStream(cAssembly.GetManifestResourceStream("CactusControls.Images." + name + ".png"));
                old?.Dispose();
            }
            catch
            {

            }
        }

        /// <summary>
        /// End user control Click Event and raise it in Container
        /// </summary>
        /// <param name="sender">parameter for system</param>
        /// <param name="e">parameter for system</param>
        private void Button_Click(object sender, EventArgs e)
        {
            // This forwards clicks on the covering picture box as this button's Click.
            this.OnClick(e);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.picIcon = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // picIcon
            // 
            this.picIcon.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.picIcon.Location = new System.Drawing.Point(0, 0);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new System.Drawing.Size(16, 10);
            this.picIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picIcon.TabIndex = 0;
            this.picIcon.TabStop = false;
            this.picIcon.Click += new System.EventHandler(this.Button_Click);
            this.picIcon.MouseEnter += new System.EventHandler(this.Picture_MouseEnter);
            this.picIcon.MouseLeave += new System.EventHandler(this.Picture_MouseLeave);
            this.picIcon.MouseHover += new System.EventHandler(this.Picture_MouseHover);
            // 
            // MinimizeIcon
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.picIcon);
            this.Name = "MinimizeIcon";
            this.Size = new System.Drawing.Size(16, 10);
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
    
    /// <summary>
    /// This is the same pattern as MaximizeIcon, with one 14 by 14 picture box covering the
    /// control.
    /// </summary>
    public class CloseIcon : Button
    {
        private PictureBox picIcon;
        Assembly cAssembly = Assembly.GetExecutingAssembly();
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// Constructor
        /// </summary>
        public CloseIcon()
        {
            InitializeComponent();
            // There is no catch here, so a missing "iconclose.png" resource makes the constructor
            // throw.
            picIcon.Image = Image.FromStream(cAssembly.GetManifestResourceStream("CactusControls.Images.iconclose.png"));
        }

        /// <summary>
        /// Other Methods
        /// </summary>
        #region Other Methods
        /// <summary>
        /// Change image of picIcon to default image if mouse is leave from this control
        /// </summary>
        /// <param name="sender">parameter for system</param>
        /// <param name="e">parameter for system</param>
        private void Picture_MouseLeave(object sender, EventArgs e)
        {
            GetImage(picIcon, "iconclose");
        }

        /// <summary>
        /// Change image of picIcon to mouse hover image if mouse is enter to control
        /// </summary>
        /// <param name="sender">parameter for system</param>
        /// <param name="e">parameter for system</param>
        private void Picture_MouseEnter(object sender, EventArgs e)
        {
            GetImage(picIcon, "iconclose_hover");
        }

        /// <summary>
        /// Change image of picIcon to mouse hover image if mouse is hover to control
        /// </summary>
        /// <param name="sender">parameter for system</param>
        /// <param name="e">parameter for system</param>
        private void Picture_MouseHover(object sender, EventArgs e)
        {
            GetImage(picIcon, "iconclose_hover");
        }
        #endregion

        /// <summary>
        /// Create a picture to control
        /// </summary>
        /// <param name="p">PictureBox for drawing</param>
        /// <param name="name">Name of the picture</param>
        private void GetImage(PictureBox p, String name)
        {
            try
            {
                // A missing resource yields a null stream, and the catch leaves the previous image
                // shown.
                Image old = p.Image;
                p.Image = Image.FromStream(cAssembly.GetManifestResourceStream("CactusControls.Images." + name + ".png"));
                old?.Dispose();
            }
            catch
            {

            }
        }

        /// <summary>
        /// End user control Click Event and raise it in Container
        /// </summary>
        /// <param name="sender">parameter for system</param>
        /// <param name="e">parameter for system</param>
        private void Button_Click(object sender, EventArgs e)
        {
            // This forwards clicks on the covering picture box as this button's Click.
            this.OnClick(e);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.picIcon = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // picIcon
            // 
            this.picIcon.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.picIcon.Location = new System.Drawing.Point(0, 0);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new System.Drawing.Size(14, 14);
            this.picIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picIcon.TabIndex = 0;
            this.picIcon.TabStop = false;
            this.picIcon.Click += new System.EventHandler(this.Button_Click);
            this.picIcon.MouseEnter += new System.EventHandler(this.Picture_MouseEnter);
            this.picIcon.MouseLeave += new System.EventHandler(this.Picture_MouseLeave);
            this.picIcon.MouseHover += new System.EventHandler(this.Picture_MouseHover);
            // 
            // CloseIcon
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.picIcon);
            this.Name = "CloseIcon";
            this.Size = new System.Drawing.Size(14, 14);
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }

    /// <summary>
    /// The face is a left cap, a center strip and a right cap. At the default width of 120 the caps
    /// are 13 px each and the center is 120 - 13 - 13 = 94 px, from x 13 to the right cap at 107.
    /// The center is anchored left and right, so it takes up any change in width while the caps
    /// keep their size. The button's Enter and Leave focus events are wired to the mouse handlers,
    /// so moving focus onto the button by keyboard also shows the hover images.
    /// </summary>
    public class WhiteButton : Button
    {
        private PictureBox picLeft;
        private PictureBox picRight;
        private PictureBox picCenter;
        private Label lblText;
        Assembly cAssembly = Assembly.GetExecutingAssembly();
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public WhiteButton()
        {
            // The images are loaded after InitializeComponent has created the three picture boxes.
            // None of these loads is guarded, so any missing resource makes the constructor throw.
            InitializeComponent();
            picLeft.Image = Image.FromStream(cAssembly.GetManifestResourceStream("CactusControls.Images.white_left.png"));
            picRight.Image = Image.FromStream(cAssembly.GetManifestResourceStream("CactusControls.Images.white_right.png"));
            // The layout is set before the image, so the strip is stretched to the center's width
            // from the first paint. The center image is the background because lblText sits on top
            // of picCenter with a transparent back color.
            picCenter.BackgroundImageLayout = ImageLayout.Stretch;
            picCenter.BackgroundImage = Image.FromStream(cAssembly.GetManifestResourceStream("CactusControls.Images.white_center.png"));
        }

        /// <summary>
        /// Others Properties
        /// </summary>
        #region Others Properties
        public override String Text
        {
            get
            {
                return lblText.Text;
            }
            set
            {
                lblText.Text = value;
            }
        }
        #endregion

        /// <summary>
        /// Other Methods
        /// </summary>
        #region Other Methods
        /// <summary>
        /// Change three picture to default images if mouse is leave from this control
        /// </summary>
        /// <param name="sender">parameter for system</param>
        /// <param name="e">parameter for system</param>
        private void Picture_MouseLeave(object sender, EventArgs e)
        {
            // Every child control shares these three handlers. All three pieces therefore switch
            // together, whichever piece the pointer is over.
            GetImage(picLeft, "white_left");
            GetImage(picRight, "white_right");
            GetCenterImage(picCenter, "white_center");
        }

        /// <summary>
        /// Change three picture to mouse hover image if mouse is enter to control
        /// </summary>
        /// <param name="sender">parameter for system</param>
        /// <param name="e">parameter for system</param>
        private void Picture_MouseEnter(object sender, EventArgs e)
        {
            // This also runs when the button gains focus, through the Enter event.
            GetImage(picLeft, "white_left_hover");
            GetImage(picRight, "white_right_hover");
            GetCenterImage(picCenter, "white_center_hover");
        }

        /// <summary>
        /// Change three picture to mouse hover image if mouse is hover to control
        /// </summary>
        /// <param name="sender">parameter for system</param>
        /// <param name="e">parameter for system</param>
        private void Picture_MouseHover(object sender, EventArgs e)
        {
            GetImage(picLeft, "white_left_hover");
            GetImage(picRight, "white_right_hover");
            GetCenterImage(picCenter, "white_center_hover");
        }
        #endregion

        /// <summary>
        /// Create a picture to control
        /// </summary>
        /// <param name="p">PictureBox for drawing</param>
        /// <param name="name">Name of the picture</param>
        private void GetImage(PictureBox p, String name)
        {
            try
            {
                // A missing resource makes the stream null and the catch leaves the cap image
                // unchanged.
                Image old = p.Image;
                p.Image = Image.FromStream(cAssembly.GetManifestResourceStream("CactusControls.Images." + name + ".png"));
                old?.Dispose();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Change picture background
        /// </summary>
        /// <param name="p">PictureBox for drawing</param>
        /// <param name="name">Name of the picture</param>
        private void GetCenterImage(PictureBox p, String name)
        {
            // Stretch is set again on every call, so the strip fills the center whatever layout it
            // had before. If the resource is missing, the catch keeps the old background.
            try
            {
                p.BackgroundImageLayout = ImageLayout.Stretch;
                Image old = p.BackgroundImage;
                p.BackgroundImage = Image.FromStream(cAssembly.GetManifestResourceStream("CactusControls.Images." + name + ".png"));
                old?.Dispose();
            }
            catch
            {

            }
        }

        /// <summary>
        /// End user control Click Event and raise it in Container
        /// </summary>
        /// <param name="sender">parameter for system</param>
        /// <param name="e">parameter for system</param>
        private void Button_Click(object sender, EventArgs e)
        {
            // Clicks on any cap, the center or the label are raised as this button's Click.
            this.OnClick(e);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The picture boxes are in Controls, and lblText is inside picCenter, so the base call
            // disposes them all.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.picLeft = new System.Windows.Forms.PictureBox();
            this.picRight = new System.Windows.Forms.PictureBox();
            this.picCenter = new System.Windows.Forms.PictureBox();
            this.lblText = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCenter)).BeginInit();
            this.picCenter.SuspendLayout();
            this.SuspendLayout();
            // 
            // picLeft
            // 
            this.picLeft.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.picLeft.Location = new System.Drawing.Point(0, 0);
            this.picLeft.Name = "picLeft";
            this.picLeft.Size = new System.Drawing.Size(13, 26);
            this.picLeft.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picLeft.TabIndex = 0;
            this.picLeft.TabStop = false;
            this.picLeft.Click += new System.EventHandler(this.Button_Click);
            this.picLeft.MouseEnter += new System.EventHandler(this.Picture_MouseEnter);
            this.picLeft.MouseLeave += new System.EventHandler(this.Picture_MouseLeave);
            this.picLeft.MouseHover += new System.EventHandler(this.Picture_MouseHover);
            // 
            // picRight
            // 
            this.picRight.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.picRight.Location = new System.Drawing.Point(107, 0);
            this.picRight.Name = "picRight";
            this.picRight.Size = new System.Drawing.Size(13, 26);
            this.picRight.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picRight.TabIndex = 1;
            this.picRight.TabStop = false;
            this.picRight.Click += new System.EventHandler(this.Button_Click);
            this.picRight.MouseEnter += new System.EventHandler(this.Picture_MouseEnter);
            this.picRight.MouseLeave += new System.EventHandler(this.Picture_MouseLeave);
            this.picRight.MouseHover += new System.EventHandler(this.Picture_MouseHover);
            // 
            // picCenter
            // 
            this.picCenter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.picCenter.BackColor = System.Drawing.Color.Transparent;
            this.picCenter.Controls.Add(this.lblText);
            this.picCenter.Location = new System.Drawing.Point(13, 0);
            this.picCenter.Name = "picCenter";
            this.picCenter.Size = new System.Drawing.Size(94, 26);
            this.picCenter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picCenter.TabIndex = 2;
            this.picCenter.TabStop = false;
            this.picCenter.Click += new System.EventHandler(this.Button_Click);
            this.picCenter.MouseEnter += new System.EventHandler(this.Picture_MouseEnter);
            this.picCenter.MouseLeave += new System.EventHandler(this.Picture_MouseLeave);
            this.picCenter.MouseHover += new System.EventHandler(this.Picture_MouseHover);
            // 
            // lblText
            // 
            this.lblText.BackColor = System.Drawing.Color.Transparent;
            this.lblText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblText.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.lblText.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(91)))), ((int)(((byte)(91)))), ((int)(((byte)(91)))));
            this.lblText.Location = new System.Drawing.Point(0, 0);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(94, 26);
            this.lblText.TabIndex = 3;
            this.lblText.Text = "White Button";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblText.Click += new System.EventHandler(this.Button_Click);
            this.lblText.MouseEnter += new System.EventHandler(this.Picture_MouseEnter);
            this.lblText.MouseLeave += new System.EventHandler(this.Picture_MouseLeave);
            this.lblText.MouseHover += new System.EventHandler(this.Picture_MouseHover);
            // 
            // WhiteButton
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.picCenter);
            this.Controls.Add(this.picRight);
            this.Controls.Add(this.picLeft);
            this.Size = new System.Drawing.Size(120, 26);
            this.UseVisualStyleBackColor = false;
            this.Enter += new System.EventHandler(this.Picture_MouseEnter);
            this.Leave += new System.EventHandler(this.Picture_MouseLeave);
            ((System.ComponentModel.ISupportInitialize)(this.picLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCenter)).EndInit();
            this.picCenter.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }

    /// <summary>
    /// This has the same three-piece layout and handlers as WhiteButton, with blue images and a
    /// white caption.
    /// </summary>
    public class BlueButton : Button 
    {
        private PictureBox picCenter;
        private PictureBox picLeft;
        private PictureBox picRight;
        private Label lblText;
        Assembly cAssembly = Assembly.GetExecutingAssembly();
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public BlueButton()
        {
            // There is no catch here, so any missing "blue_" resource makes the constructor throw.
            InitializeComponent();
            picLeft.Image = Image.FromStream(cAssembly.GetManifestResourceStream("CactusControls.Images.blue_left.png"));
            picRight.Image = Image.FromStream(cAssembly.GetManifestResourceStream("CactusControls.Images.blue_right.png"));
            // Stretch is set before the background so the center strip fills its width from the
            // first paint.
            picCenter.BackgroundImageLayout = ImageLayout.Stretch;
            picCenter.BackgroundImage = Image.FromStream(cAssembly.GetManifestResourceStream("CactusControls.Images.blue_center.png"));
       }

       /// <summary>
       /// Others Properties
       /// </summary>
       #region Others Properties
        public override String Text
        {
            get
            {
                return lblText.Text;
            }
            set
            {
                lblText.Text = value;
            }
         }
       #endregion

        /// <summary>
        /// Other Methods
        /// </summary>
        #region Other Methods
        /// <summary>
        /// Change three picture to default images if mouse is leave from this control
        /// </summary>
        /// <param name="sender">parameter for system</param>
        /// <param name="e">parameter for system</param>
        private void Picture_MouseLeave(object sender, EventArgs e)
        {
            // All pieces share these handlers, so they change together. This also runs when focus
            // leaves the button, through the Leave event.
            GetImage(picLeft, "blue_left");
            GetImage(picRight, "blue_right");
            GetCenterImage(picCenter, "blue_center");
        }

        /// <summary>
        /// Change three picture to mouse hover image if mouse is enter to control
        /// </summary>
        /// <param name="sender">parameter for system</param>
        /// <param name="e">parameter for system</param>
        private void Picture_MouseEnter(object sender, EventArgs e)
        {
            GetImage(picLeft, "blue_left_hover");
            GetImage(picRight, "blue_right_hover");
            GetCenterImage(picCenter, "blue_center_hover");
        }

        /// <summary>
        /// Change three picture to mouse hover image if mouse is hover to control
        /// </summary>
        /// <param name="sender">parameter for system</param>
        /// <param name="e">parameter for system</param>
        private void Picture_MouseHover(object sender, EventArgs e)
        {
            GetImage(picLeft, "blue_left_hover");
            GetImage(picRight, "blue_right_hover");
            GetCenterImage(picCenter, "blue_center_hover");
        }
        #endregion

        /// <summary>
        /// Create a picture to control
        /// </summary>
        /// <param name="p">PictureBox for drawing</param>
        /// <param name="name">Name of the picture</param>
        private void GetImage(PictureBox p, String name)
        {
            try
            {
                Image old = p.Image;
                p.Image = Image.FromStream(cAssembly.GetManifestResourceStream("CactusControls.Images." + name + ".png"));
                old?.Dispose();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Change picture background
        /// </summary>
        /// <param name="p">PictureBox for drawing</param>
        /// <param name="name">Name of the picture</param>
        private void GetCenterImage(PictureBox p, String name)
        {
            try
            {
                // Stretch is reapplied on each swap. A missing resource leaves the old background
                // through the catch.
                p.BackgroundImageLayout = ImageLayout.Stretch;
                Image old = p.BackgroundImage;
                p.BackgroundImage = Image.FromStream(cAssembly.GetManifestResourceStream("CactusControls.Images." + name + ".png"));
                old?.Dispose();
            }
            catch
            {

            }
        }

        /// <summary>
        /// End user control Click Event and raise it in Container
        /// </summary>
        /// <param name="sender">parameter for system</param>
        /// <param name="e">parameter for system</param>
        private void Button_Click(object sender, EventArgs e)
        {
            // Clicks on any piece or on the label are raised as this button's Click.
            this.OnClick(e);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.picCenter = new System.Windows.Forms.PictureBox();
            this.lblText = new System.Windows.Forms.Label();
            this.picLeft = new System.Windows.Forms.PictureBox();
            this.picRight = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picCenter)).BeginInit();
            this.picCenter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRight)).BeginInit();
            this.SuspendLayout();
            // 
            // picCenter
            // 
            this.picCenter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.picCenter.BackColor = System.Drawing.Color.Transparent;
            this.picCenter.Controls.Add(this.lblText);
            this.picCenter.Location = new System.Drawing.Point(13, 0);
            this.picCenter.Name = "picCenter";
            this.picCenter.Size = new System.Drawing.Size(94, 26);
            this.picCenter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picCenter.TabIndex = 2;
            this.picCenter.TabStop = false;
            this.picCenter.Click += new System.EventHandler(this.Button_Click);
            this.picCenter.MouseEnter += new System.EventHandler(this.Picture_MouseEnter);
            this.picCenter.MouseLeave += new System.EventHandler(this.Picture_MouseLeave);
            this.picCenter.MouseHover += new System.EventHandler(this.Picture_MouseHover);
            // 
            // lblText
            // 
            this.lblText.BackColor = System.Drawing.Color.Transparent;
            this.lblText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblText.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.lblText.ForeColor = System.Drawing.Color.White;
            this.lblText.Location = new System.Drawing.Point(0, 0);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(94, 26);
            this.lblText.TabIndex = 3;
            this.lblText.Text = "Blue Button";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblText.Click += new System.EventHandler(this.Button_Click);
            this.lblText.MouseEnter += new System.EventHandler(this.Picture_MouseEnter);
            this.lblText.MouseLeave += new System.EventHandler(this.Picture_MouseLeave);
            this.lblText.MouseHover += new System.EventHandler(this.Picture_MouseHover);
            // 
            // picLeft
            // 
            this.picLeft.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.picLeft.Location = new System.Drawing.Point(0, 0);
            this.picLeft.Name = "picLeft";
            this.picLeft.Size = new System.Drawing.Size(13, 26);
            this.picLeft.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picLeft.TabIndex = 0;
            this.picLeft.TabStop = false;
            this.picLeft.Click += new System.EventHandler(this.Button_Click);
            this.picLeft.MouseEnter += new System.EventHandler(this.Picture_MouseEnter);
            this.picLeft.MouseLeave += new System.EventHandler(this.Picture_MouseLeave);
            this.picLeft.MouseHover += new System.EventHandler(this.Picture_MouseHover);
            // 
            // picRight
            // 
            this.picRight.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.picRight.Location = new System.Drawing.Point(107, 0);
            this.picRight.Name = "picRight";
            this.picRight.Size = new System.Drawing.Size(13, 26);
            this.picRight.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picRight.TabIndex = 1;
            this.picRight.TabStop = false;
            this.picRight.Click += new System.EventHandler(this.Button_Click);
            this.picRight.MouseEnter += new System.EventHandler(this.Picture_MouseEnter);
            this.picRight.MouseLeave += new System.EventHandler(this.Picture_MouseLeave);
            this.picRight.MouseHover += new System.EventHandler(this.Picture_MouseHover);
            // 
            // BlueButton
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.picCenter);
            this.Controls.Add(this.picRight);
            this.Controls.Add(this.picLeft);
            this.Size = new System.Drawing.Size(120, 26);
            this.UseVisualStyleBackColor = false;
            this.Enter += new System.EventHandler(this.Picture_MouseEnter);
            this.Leave += new System.EventHandler(this.Picture_MouseLeave);
            ((System.ComponentModel.ISupportInitialize)(this.picCenter)).EndInit();
            this.picCenter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRight)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
