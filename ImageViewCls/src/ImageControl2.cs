/*
 * Wraps an ImageControl in the left panel of a split container and puts a fixed column of tool
 * buttons in the right panel. Each button's click handler forwards to the inner control to fit,
 * show at actual size, zoom, switch between pan and area zoom, or invert colors. The Image
 * property passes straight through to the inner control. Inverting also raises OnInvertColorClick
 * so the host can react.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace ImageViewCls
{
    public class ImageControl2 : UserControl
    {
        private ImageControl imageControl1;
        private SplitContainer splitContainer1;

        /// <summary>
        /// Raised after the inner control has inverted its colors, with this control as sender.
        /// </summary>
        public event EventHandler OnInvertColorClick;

        public Image Image
        {
            get { return imageControl1.Image; }
            set
            {
                imageControl1.Image = value;
                // Each assignment refits the new image to the frame.
                imageControl1.fittoscreen();

            }
        }
        public ImageControl2()
        {
            InitializeComponent();

            // Overrides the designer's PanMode = true, so area zoom is the starting tool; this
            // matches the designer giving bWin1 the Popup style.
            imageControl1.PanMode = false;

            ToolTip ToolTip1 = new ToolTip();
            // ShowAlways lets the tips appear even when the parent form is not active.
            ToolTip1.ShowAlways = true;

            // Set up the ToolTip text for the buttons.
            ToolTip1.SetToolTip(this.bWin1, "Click and drag with the Area Zoom tool to enlarge that area.");
            ToolTip1.SetToolTip(this.bPan1, "Click and drag image to scroll the image");
            ToolTip1.SetToolTip(this.bFit1, "Click to fit image to image frame");
            ToolTip1.SetToolTip(this.bAct1, "Click to display origin image size");
            ToolTip1.SetToolTip(this.bZmIn1, "Click to Zoom In the image");
            ToolTip1.SetToolTip(this.bZmOut1, "Click to Zoom Out an image");
            ToolTip1.SetToolTip(this.bInvert1, "Click to Invert image color");

        }
        #region Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.Windows.Forms.Button bFit1;
        private System.Windows.Forms.Button bInvert1;
        private System.Windows.Forms.Button bWin1;
        private System.Windows.Forms.Button bPan1;
        private System.Windows.Forms.Button bAct1;
        private System.Windows.Forms.Button bZmIn1;
        private System.Windows.Forms.Button bZmOut1;

        private System.ComponentModel.Container components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageControl2));
            this.bFit1 = new System.Windows.Forms.Button();
            this.bInvert1 = new System.Windows.Forms.Button();
            this.bWin1 = new System.Windows.Forms.Button();
            this.bPan1 = new System.Windows.Forms.Button();
            this.bAct1 = new System.Windows.Forms.Button();
            this.bZmIn1 = new System.Windows.Forms.Button();
            this.bZmOut1 = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.imageControl1 = new ImageViewCls.ImageControl();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // bFit1
            // 
            this.bFit1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
            this.bFit1.Location = new System.Drawing.Point(11, 116);
            this.bFit1.Name = "bFit1";
            this.bFit1.Size = new System.Drawing.Size(33, 28);
            this.bFit1.TabIndex = 99;
            this.bFit1.Text = "Fit";
            this.bFit1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bFit1.Click += new System.EventHandler(this.bFit1_Click);
            // 
            // bInvert1
            // 
            this.bInvert1.Image = ((System.Drawing.Image)(resources.GetObject("bInvert1.Image")));
            this.bInvert1.Location = new System.Drawing.Point(11, 8);
            this.bInvert1.Name = "bInvert1";
            this.bInvert1.Size = new System.Drawing.Size(33, 28);
            this.bInvert1.TabIndex = 98;
            this.bInvert1.Click += new System.EventHandler(this.bInvert1_Click);
            // 
            // bWin1
            // 
            this.bWin1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.bWin1.Image = ((System.Drawing.Image)(resources.GetObject("bWin1.Image")));
            this.bWin1.Location = new System.Drawing.Point(11, 80);
            this.bWin1.Name = "bWin1";
            this.bWin1.Size = new System.Drawing.Size(33, 28);
            this.bWin1.TabIndex = 97;
            this.bWin1.Click += new System.EventHandler(this.bWin1_Click);
            // 
            // bPan1
            // 
            this.bPan1.Image = ((System.Drawing.Image)(resources.GetObject("bPan1.Image")));
            this.bPan1.Location = new System.Drawing.Point(11, 44);
            this.bPan1.Name = "bPan1";
            this.bPan1.Size = new System.Drawing.Size(33, 28);
            this.bPan1.TabIndex = 96;
            this.bPan1.Click += new System.EventHandler(this.bPan1_Click);
            // 
            // bAct1
            // 
            this.bAct1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
            this.bAct1.Location = new System.Drawing.Point(11, 152);
            this.bAct1.Name = "bAct1";
            this.bAct1.Size = new System.Drawing.Size(33, 28);
            this.bAct1.TabIndex = 95;
            this.bAct1.Text = "1:1";
            this.bAct1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bAct1.Click += new System.EventHandler(this.bAct1_Click);
            // 
            // bZmIn1
            // 
            this.bZmIn1.Image = ((System.Drawing.Image)(resources.GetObject("bZmIn1.Image")));
            this.bZmIn1.Location = new System.Drawing.Point(11, 224);
            this.bZmIn1.Name = "bZmIn1";
            this.bZmIn1.Size = new System.Drawing.Size(33, 28);
            this.bZmIn1.TabIndex = 94;
            this.bZmIn1.Click += new System.EventHandler(this.bZmIn1_Click);
            // 
            // bZmOut1
            // 
            this.bZmOut1.Image = ((System.Drawing.Image)(resources.GetObject("bZmOut1.Image")));
            this.bZmOut1.Location = new System.Drawing.Point(11, 188);
            this.bZmOut1.Name = "bZmOut1";
            this.bZmOut1.Size = new System.Drawing.Size(33, 28);
            this.bZmOut1.TabIndex = 93;
            this.bZmOut1.Click += new System.EventHandler(this.bZmOut1_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.imageControl1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.bInvert1);
            this.splitContainer1.Panel2.Controls.Add(this.bFit1);
            this.splitContainer1.Panel2.Controls.Add(this.bZmOut1);
            this.splitContainer1.Panel2.Controls.Add(this.bZmIn1);
            this.splitContainer1.Panel2.Controls.Add(this.bWin1);
            this.splitContainer1.Panel2.Controls.Add(this.bAct1);
            this.splitContainer1.Panel2.Controls.Add(this.bPan1);
            this.splitContainer1.Size = new System.Drawing.Size(400, 273);
            this.splitContainer1.SplitterDistance = 342;
            this.splitContainer1.TabIndex = 100;
            // 
            // imageControl1
            // 
            this.imageControl1.backgroundImage = null;
            this.imageControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.imageControl1.Image = null;
            this.imageControl1.ImageText = null;
            this.imageControl1.initialimage = null;
            this.imageControl1.Location = new System.Drawing.Point(0, 0);
            this.imageControl1.Name = "imageControl1";
            this.imageControl1.Origin = new System.Drawing.Point(0, 0);
            this.imageControl1.PanButton = System.Windows.Forms.MouseButtons.Left;
            this.imageControl1.PanMode = true;
            this.imageControl1.ScrollbarsVisible = true;
            this.imageControl1.Size = new System.Drawing.Size(342, 273);
            this.imageControl1.StretchImageToFit = false;
            this.imageControl1.TabIndex = 0;
            this.imageControl1.ZoomFactor = 1D;
            this.imageControl1.ZoomOnMouseWheel = true;
            // 
            // ImageControl2
            // 
            this.AutoSize = true;
            this.Controls.Add(this.splitContainer1);
            this.Name = "ImageControl2";
            this.Size = new System.Drawing.Size(400, 273);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private void bInvert1_Click(object sender, EventArgs e)
        {
            imageControl1.InvertColors();
            // Checked because invoking an event with no subscribers throws NullReferenceException.
            if (OnInvertColorClick != null)
               OnInvertColorClick(this, new EventArgs());
        }

        private void bPan1_Click(object sender, EventArgs e)
        {

            // bWin1 and bPan1 form a two-way toggle in which Popup marks the active tool, so each
            // handler sets both styles.
            bWin1.FlatStyle = FlatStyle.Standard;
            bPan1.FlatStyle = FlatStyle.Popup;
            imageControl1.PanMode = true;
        }

        private void bWin1_Click(object sender, EventArgs e)
        {

            bWin1.FlatStyle = FlatStyle.Popup;
            bPan1.FlatStyle = FlatStyle.Standard;
            imageControl1.PanMode = false;
        }

        private void bFit1_Click(object sender, EventArgs e)
        {
            imageControl1.fittoscreen();
        }


        private void bAct1_Click(object sender, EventArgs e)
        {

            // Resetting origin and zoom to 1 with stretching off shows the image at its native
            // pixel size from its top-left corner.
            imageControl1.Origin = new Point(0, 0);
            imageControl1.ZoomFactor = 1;
            imageControl1.StretchImageToFit = false;

        }

        private void bZmOut1_Click(object sender, EventArgs e)
        {
            // Zooms only when an image is loaded; any exception from the zoom is shown in a
            // message box instead of escaping the click handler.
            if (imageControl1.Image != null)
            {
                try
                {
                    imageControl1.ZoomOut();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

            }
        }

        private void bZmIn1_Click(object sender, EventArgs e)
        {
            if (imageControl1.Image != null)
            {
                try
                {
                    imageControl1.ZoomIn();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);

                }

            }
        }

    }
}
