/*
 * Wraps an ImageControl viewer in a toolbar of rotate/flip and colour-filter combo boxes,
 * brightness and contrast scrollbars, pan and area-zoom mode buttons, fit, 1:1, zoom and invert
 * buttons, with each handler forwarding to imageControl1. Setting Image keeps a private clone in
 * copyImage, fits the picture and resets the sliders. The "No Filter" choice puts that clone back
 * on display. The noBright flag is shared by the slider handlers and defaultConBright so that
 * slider moves made by code are not applied to the picture. RectangleRef and PointRef hold a
 * Rectangle or Point struct inside a class so it can be shared and changed by reference.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Collections;

namespace ImageViewCls
{
	/// <summary>
	/// Summary description for ImageControl3.
	/// </summary>
	public class ImageControl3 : System.Windows.Forms.UserControl
	{
        private ImageControl imageControl1;
        private System.Windows.Forms.Button bFit1;
        private System.Windows.Forms.Button bInvert1;
        private System.Windows.Forms.Button bWin1;
        private System.Windows.Forms.Button bPan1;
        private System.Windows.Forms.Button bAct1;
        private System.Windows.Forms.Button bZmIn1;
        private System.Windows.Forms.Button bZmOut1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ComboBox cbFilter;
        private System.Windows.Forms.ComboBox cbRotate;
        private System.Windows.Forms.Label lFilterStatus;
        private HScrollBar hContrast;
        private HScrollBar hBright;
        private TextBox tContrast;
        private TextBox tBright;
        private Label label63;
        private Label label62;
        private TextBox tImageInfo;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;
        /// <summary>
        /// Saved clone of the last non-null image given to Image. It is owned by this control and
        /// disposed both when a new image replaces it and in Dispose.
        /// </summary>
        private Image copyImage;
		/// <summary>
		/// Raised only after imageControl1.InvertColors has run, so subscribers see the inverted
		/// picture.
		/// </summary>
		public event System.EventHandler OnInvertColorClick;

        public Image Image 
		{
            // A null value is ignored, so the shown image cannot be cleared through this property.
            // The clone is taken before imageControl1 receives the image, and the sliders are
            // reset only after the image is fitted.
            set 
			{
                if (value != null) 
				{
					// The clone is taken before the image is handed to imageControl1, so it holds
					// the picture as it was first supplied. The clone of the last picture goes.
					if (copyImage != null && copyImage != value)
						copyImage.Dispose();
					copyImage = (Image)value.Clone();
                    imageControl1.Image = value;
                    imageControl1.fittoscreen();
                    updateImageInfo(value);
                    defaultConBright();
                }
            }
            get 
			{
                return imageControl1.Image;
            }
        }

		/// <summary>
		/// Starts true and first becomes false at the end of defaultConBright. Until an image has
		/// been set, moving either slider changes nothing.
		/// </summary>
		bool noBright = true;
        public ImageControl3()
		{
			// This call is required by the designer.
			InitializeComponent();

			// Overrides the designer's PanMode = true, so area zoom is the starting tool. This
			// matches bWin1's Popup style set in the designer.
			imageControl1.PanMode = false;
			ToolTip myToolTip = new ToolTip();
			myToolTip.ShowAlways=true;
			myToolTip.SetToolTip(bWin1,"Click and drag with the Area Zoom tool to enlarge that area.");
			myToolTip.SetToolTip(bPan1, "Click and drag image to scroll the image");
			myToolTip.SetToolTip(bFit1,"Click to fit image to image frame");
			myToolTip.SetToolTip(bAct1,"Click to display origin image size");
			myToolTip.SetToolTip(bZmIn1,"Click to Zoom In the image");
			myToolTip.SetToolTip(bZmOut1,"Click to Zoom Out an image");
			myToolTip.SetToolTip(bInvert1,"Click to Invert image color");
			cbFilter.Items.AddRange ( new object[]{"No Filter","Red Filter","Green Filter","Blue Filter"});
			IEnumerator rotateNames = Enum.GetNames(typeof(RotateFlipType)).GetEnumerator();
			while (rotateNames.MoveNext())
			{
				cbRotate.Items.Add(rotateNames.Current);
			}
			// The indexes are set before the handlers are attached below, so this first selection
			// neither rotates nor filters the still-empty viewer.
			cbRotate.SelectedIndex = 0;
			cbFilter.SelectedIndex = 0;
			cbRotate.SelectedIndexChanged += new System.EventHandler(this.CbRotate_SelectedIndexChanged);
			cbFilter.SelectedIndexChanged += new System.EventHandler(this.CbFilter_SelectedIndexChanged);
			hBright.ValueChanged += new System.EventHandler(this.HBright_ValueChanged);
			hContrast.ValueChanged += new System.EventHandler(this.HContrast_ValueChanged);
		}
		private void HContrast_ValueChanged(object sender, EventArgs e)
		{
			if (!noBright)
			{
				// Both current slider values are passed on every change, so a brightness move also
				// resends the contrast setting.
				imageControl1.BrightnessContrast ( hBright.Value, hContrast.Value);
				tContrast.Text = (hContrast.Value).ToString() ;
			}
		}
        /// <summary>
        /// With noBright true, the ValueChanged events raised here return early, so the text boxes
        /// are filled directly. Because LargeChange is 5, a user can drag brightness only to 251
        /// (255-5+1) and contrast to 96 (default Maximum 100-5+1).
        /// </summary>
        void defaultConBright()
        {
            noBright = true;
            hContrast.Value = 25;
            hBright.Value = 0;
            tBright.Text = "0";
            tContrast.Text = "25";
            noBright = false;
        }
		private void HBright_ValueChanged(object sender, EventArgs e)
		{
			if (!noBright)
			{
				imageControl1.BrightnessContrast ( hBright.Value, hContrast.Value);
				tBright.Text = (hBright.Value).ToString() ;
			}
		}
		/// <summary>
		/// Filters stack on the image already shown. Choosing Red then Green gives the label
		/// "Filter: Red+Green". Re-choosing the selected entry raises no event.
		/// </summary>
		private void CbFilter_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (imageControl1.Image == null)
				return;
			switch (cbFilter.SelectedIndex)
			{
				case 1:
					imageControl1.RedFilter();
					if (lFilterStatus.Text == "")
						lFilterStatus.Text = "Filter: Red";
					else lFilterStatus.Text += "+Red";
					break;
				case 2:
					imageControl1.GreenFilter();
					if (lFilterStatus.Text == "")
						lFilterStatus.Text = "Filter: Green";
					else lFilterStatus.Text += "+Green";
					break;
				case 3:
					imageControl1.BlueFilter();
					if (lFilterStatus.Text == "")
						lFilterStatus.Text = "Filter: Blue";
					else lFilterStatus.Text += "+Blue";
					break;
				// Index 0 is the only way back to the unfiltered picture and clears the label.
				case 0:
					restoreImage();
					lFilterStatus.Text = "";
					break;
			}
		}
		void restoreImage()
		{
			// Hands over the saved clone object itself, not a new copy, so afterwards
			// imageControl1 and copyImage refer to the same image.
			imageControl1.Image = copyImage;
		}
		private void CbRotate_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Converts the selected name back to its RotateFlipType value with Enum.Parse, because
			// the list holds the names from Enum.GetNames.
			imageControl1.RotateFlip((RotateFlipType)Enum.Parse(typeof(RotateFlipType), cbRotate.SelectedItem.ToString()));
		}
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
                // Only the clone is disposed here; the image passed to the Image setter is not
                // disposed by this method.
                if(copyImage != null)
                    copyImage.Dispose();
            }
            base.Dispose( disposing );
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageControl3));
			this.bFit1 = new System.Windows.Forms.Button();
			this.bInvert1 = new System.Windows.Forms.Button();
			this.bWin1 = new System.Windows.Forms.Button();
			this.bPan1 = new System.Windows.Forms.Button();
			this.bAct1 = new System.Windows.Forms.Button();
			this.bZmIn1 = new System.Windows.Forms.Button();
			this.bZmOut1 = new System.Windows.Forms.Button();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.tImageInfo = new System.Windows.Forms.TextBox();
			this.label63 = new System.Windows.Forms.Label();
			this.label62 = new System.Windows.Forms.Label();
			this.tContrast = new System.Windows.Forms.TextBox();
			this.tBright = new System.Windows.Forms.TextBox();
			this.hContrast = new System.Windows.Forms.HScrollBar();
			this.hBright = new System.Windows.Forms.HScrollBar();
			this.lFilterStatus = new System.Windows.Forms.Label();
			this.cbFilter = new System.Windows.Forms.ComboBox();
			this.cbRotate = new System.Windows.Forms.ComboBox();
			this.imageControl1 = new ImageViewCls.ImageControl();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// bFit1
			// 
			this.bFit1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
			this.bFit1.Location = new System.Drawing.Point(480, 6);
			this.bFit1.Name = "bFit1";
			this.bFit1.Size = new System.Drawing.Size(38, 30);
			this.bFit1.TabIndex = 99;
			this.bFit1.Text = "fit";
			this.bFit1.Click += new System.EventHandler(this.bFit1_Click);
			// 
			// bInvert1
			// 
			this.bInvert1.Image = ((System.Drawing.Image)(resources.GetObject("bInvert1.Image")));
			this.bInvert1.Location = new System.Drawing.Point(363, 6);
			this.bInvert1.Name = "bInvert1";
			this.bInvert1.Size = new System.Drawing.Size(38, 30);
			this.bInvert1.TabIndex = 98;
			this.bInvert1.Click += new System.EventHandler(this.bInvert1_Click);
			// 
			// bWin1
			// 
			this.bWin1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.bWin1.Image = ((System.Drawing.Image)(resources.GetObject("bWin1.Image")));
			this.bWin1.Location = new System.Drawing.Point(441, 6);
			this.bWin1.Name = "bWin1";
			this.bWin1.Size = new System.Drawing.Size(38, 30);
			this.bWin1.TabIndex = 97;
			this.bWin1.Click += new System.EventHandler(this.bWin1_Click);
			// 
			// bPan1
			// 
			this.bPan1.Image = ((System.Drawing.Image)(resources.GetObject("bPan1.Image")));
			this.bPan1.Location = new System.Drawing.Point(402, 6);
			this.bPan1.Name = "bPan1";
			this.bPan1.Size = new System.Drawing.Size(38, 30);
			this.bPan1.TabIndex = 96;
			this.bPan1.Click += new System.EventHandler(this.bPan1_Click);
			// 
			// bAct1
			// 
			this.bAct1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
			this.bAct1.Location = new System.Drawing.Point(515, 6);
			this.bAct1.Name = "bAct1";
			this.bAct1.Size = new System.Drawing.Size(38, 30);
			this.bAct1.TabIndex = 95;
			this.bAct1.Text = "1:1";
			this.bAct1.Click += new System.EventHandler(this.bAct1_Click);
			// 
			// bZmIn1
			// 
			this.bZmIn1.Image = ((System.Drawing.Image)(resources.GetObject("bZmIn1.Image")));
			this.bZmIn1.Location = new System.Drawing.Point(597, 6);
			this.bZmIn1.Name = "bZmIn1";
			this.bZmIn1.Size = new System.Drawing.Size(38, 30);
			this.bZmIn1.TabIndex = 94;
			this.bZmIn1.Click += new System.EventHandler(this.bZmIn1_Click);
			// 
			// bZmOut1
			// 
			this.bZmOut1.Image = ((System.Drawing.Image)(resources.GetObject("bZmOut1.Image")));
			this.bZmOut1.Location = new System.Drawing.Point(558, 6);
			this.bZmOut1.Name = "bZmOut1";
			this.bZmOut1.Size = new System.Drawing.Size(38, 30);
			this.bZmOut1.TabIndex = 93;
			this.bZmOut1.Click += new System.EventHandler(this.bZmOut1_Click);
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer1.IsSplitterFixed = true;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.tImageInfo);
			this.splitContainer1.Panel1.Controls.Add(this.label63);
			this.splitContainer1.Panel1.Controls.Add(this.label62);
			this.splitContainer1.Panel1.Controls.Add(this.tContrast);
			this.splitContainer1.Panel1.Controls.Add(this.tBright);
			this.splitContainer1.Panel1.Controls.Add(this.hContrast);
			this.splitContainer1.Panel1.Controls.Add(this.hBright);
			this.splitContainer1.Panel1.Controls.Add(this.lFilterStatus);
			this.splitContainer1.Panel1.Controls.Add(this.cbFilter);
			this.splitContainer1.Panel1.Controls.Add(this.cbRotate);
			this.splitContainer1.Panel1.Controls.Add(this.bInvert1);
			this.splitContainer1.Panel1.Controls.Add(this.bZmIn1);
			this.splitContainer1.Panel1.Controls.Add(this.bZmOut1);
			this.splitContainer1.Panel1.Controls.Add(this.bFit1);
			this.splitContainer1.Panel1.Controls.Add(this.bPan1);
			this.splitContainer1.Panel1.Controls.Add(this.bAct1);
			this.splitContainer1.Panel1.Controls.Add(this.bWin1);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.imageControl1);
			this.splitContainer1.Size = new System.Drawing.Size(640, 548);
			this.splitContainer1.SplitterDistance = 84;
			this.splitContainer1.TabIndex = 100;
			// 
			// tImageInfo
			// 
			this.tImageInfo.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.tImageInfo.Location = new System.Drawing.Point(10, 57);
			this.tImageInfo.Name = "tImageInfo";
			this.tImageInfo.ReadOnly = true;
			this.tImageInfo.Size = new System.Drawing.Size(204, 22);
			this.tImageInfo.TabIndex = 533;
			// 
			// label63
			// 
			this.label63.Location = new System.Drawing.Point(473, 35);
			this.label63.Name = "label63";
			this.label63.Size = new System.Drawing.Size(90, 19);
			this.label63.TabIndex = 532;
			this.label63.Text = "Contrast";
			this.label63.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			// 
			// label62
			// 
			this.label62.Location = new System.Drawing.Point(267, 35);
			this.label62.Name = "label62";
			this.label62.Size = new System.Drawing.Size(88, 19);
			this.label62.TabIndex = 531;
			this.label62.Text = "Brightness";
			this.label62.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			// 
			// tContrast
			// 
			this.tContrast.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.tContrast.Location = new System.Drawing.Point(589, 57);
			this.tContrast.Name = "tContrast";
			this.tContrast.ReadOnly = true;
			this.tContrast.Size = new System.Drawing.Size(40, 22);
			this.tContrast.TabIndex = 530;
			// 
			// tBright
			// 
			this.tBright.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.tBright.Location = new System.Drawing.Point(395, 57);
			this.tBright.Name = "tBright";
			this.tBright.ReadOnly = true;
			this.tBright.Size = new System.Drawing.Size(42, 22);
			this.tBright.TabIndex = 529;
			// 
			// hContrast
			// 
			this.hContrast.LargeChange = 5;
			this.hContrast.Location = new System.Drawing.Point(449, 57);
			this.hContrast.Name = "hContrast";
			this.hContrast.Size = new System.Drawing.Size(136, 19);
			this.hContrast.TabIndex = 528;
			this.hContrast.Value = 25;
			// 
			// hBright
			// 
			this.hBright.LargeChange = 5;
			this.hBright.Location = new System.Drawing.Point(225, 57);
			this.hBright.Maximum = 255;
			this.hBright.Name = "hBright";
			this.hBright.Size = new System.Drawing.Size(164, 19);
			this.hBright.TabIndex = 527;
			// 
			// lFilterStatus
			// 
			this.lFilterStatus.BackColor = System.Drawing.Color.White;
			this.lFilterStatus.ForeColor = System.Drawing.Color.DarkRed;
			this.lFilterStatus.Location = new System.Drawing.Point(12, 35);
			this.lFilterStatus.Name = "lFilterStatus";
			this.lFilterStatus.Size = new System.Drawing.Size(202, 19);
			this.lFilterStatus.TabIndex = 526;
			this.lFilterStatus.Tag = "";
			this.lFilterStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cbFilter
			// 
			this.cbFilter.FormattingEnabled = true;
			this.cbFilter.Location = new System.Drawing.Point(226, 8);
			this.cbFilter.Name = "cbFilter";
			this.cbFilter.Size = new System.Drawing.Size(131, 24);
			this.cbFilter.TabIndex = 101;
			// 
			// cbRotate
			// 
			this.cbRotate.FormattingEnabled = true;
			this.cbRotate.Location = new System.Drawing.Point(8, 8);
			this.cbRotate.Name = "cbRotate";
			this.cbRotate.Size = new System.Drawing.Size(212, 24);
			this.cbRotate.TabIndex = 100;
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
			this.imageControl1.Size = new System.Drawing.Size(640, 460);
			this.imageControl1.StretchImageToFit = false;
			this.imageControl1.TabIndex = 0;
			this.imageControl1.ZoomFactor = 1D;
			this.imageControl1.ZoomOnMouseWheel = true;
			// 
			// ImageControl3
			// 
			this.AutoSize = true;
			this.Controls.Add(this.splitContainer1);
			this.Name = "ImageControl3";
			this.Size = new System.Drawing.Size(640, 548);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// An 800×600 image shows "Image(WxH):800 x 600". The sliders are reset again here, after
        /// the call in the Image setter.
        /// </summary>
        void updateImageInfo(Image img)
        {
            tImageInfo.Text = "Image(WxH):" + img.Width.ToString() + " x " + img.Height.ToString();
            defaultConBright();
        }
        private void bInvert1_Click(object sender, System.EventArgs e)
		{
            imageControl1.InvertColors();
            if (OnInvertColorClick != null)
                OnInvertColorClick(this, new EventArgs());

        }

		private void bPan1_Click(object sender, System.EventArgs e)
		{
			// The Popup flat style marks the active tool. Pan and area zoom swap styles and
			// PanMode together.
			bWin1.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
			bPan1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			imageControl1.PanMode = true;
		}

		private void bWin1_Click(object sender, System.EventArgs e)
		{
			bWin1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			bPan1.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
			imageControl1.PanMode = false;
		}

		private void bFit1_Click(object sender, System.EventArgs e)
		{
            imageControl1.fittoscreen();
		}

		private void bAct1_Click(object sender, System.EventArgs e)
		{
			// Scrolls back to the top-left corner, sets zoom to 1 and turns stretching off, so the
			// picture appears at its pixel size.
			imageControl1.Origin = new Point(0,0);
			imageControl1.ZoomFactor = 1;
			imageControl1.StretchImageToFit = false;
		}

		private void bZmOut1_Click(object sender, System.EventArgs e)
		{
			// Zooming is skipped with no image. Any exception from ZoomOut is shown in a message
			// box instead of leaving the click handler.
			if (imageControl1.Image != null)
			{
				try
				{
					imageControl1.ZoomOut();
				}
				catch (Exception err)
				{
					MessageBox.Show(err.Message);
				}
			}
		}

		private void bZmIn1_Click(object sender, System.EventArgs e)
		{
			// Same guard and message box as zoom out, for ZoomIn.
			if (imageControl1.Image != null)
			{
				try
				{
					imageControl1.ZoomIn();
				}
				catch (Exception err)
				{
					MessageBox.Show(err.Message);
				}
			}
		}

    }
    /// <summary>	
	/// override RectangleRef class to use with Rectangle ArrayList	
	/// </summary>	
	public class RectangleRef {   
		/// <summary>
		/// Rectangle is a struct, so one kept in an ArrayList is boxed and read back as a copy.
		/// Holding it in this class lets a change through the Rectangle property reach every holder
		/// of the reference.
		/// </summary>
		private Rectangle m_rect;    

		public RectangleRef(Rectangle r) 
		{       
			this.m_rect = r;   
		}   

		public Rectangle Rectangle 
		{       
			get{ 
				return this.m_rect;		
			}        
			set{ 
				this.m_rect = value;		
			}   
		}
	}
	/// <summary>	
	/// override PointRef class to use with Point ArrayList	
	/// </summary>	
	public class PointRef {   
		/// <summary>
		/// Same by-reference wrapper as RectangleRef, for a Point value.
		/// </summary>
		private Point m_point;    

		public PointRef(Point r) 
		{       
			this.m_point = r;   
		}   

		public Point Point 
		{       
			get{ 
				return this.m_point;		
			}        
			set{ 
				this.m_point = value;		
			}   
		}
	}
}
