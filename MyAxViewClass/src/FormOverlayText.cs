/*
 * A dialog that edits two overlays: a caption made of file name and HN, and the date and time,
 * each with font name, size, style, colour and position, plus a date format number. The
 * constructor fills the font lists with the installed families and the colour lists with named,
 * non-system colours. The properties convert between control state and the caller's types: numbers
 * go through setNumber, which clamps them to each box's range, styles use one bit per checked
 * item, and colours go by name.
 */
namespace MyAxViewClass
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Options, Overlay Text: what is drawn over the video (file name, HN, date and time) and the
    /// font, size, style, colour and position of the text and of the date. FormCapture sets the
    /// properties before ShowDialog and reads them back after OK.
    /// </summary>
    public class FormOverlayText : System.Windows.Forms.Form
    {
        private System.Windows.Forms.GroupBox gbText;
        private System.Windows.Forms.GroupBox gbDate;
        private System.Windows.Forms.CheckBox cbShowFileName;
        private System.Windows.Forms.CheckBox cbShowHN;
        private System.Windows.Forms.Label lFontName;
        private System.Windows.Forms.ComboBox cmbFontName;
        private System.Windows.Forms.Label lFontSize;
        private System.Windows.Forms.NumericUpDown nudFontSize;
        private System.Windows.Forms.Label lFontStyle;
        private System.Windows.Forms.CheckedListBox clbFontStyle;
        private System.Windows.Forms.Label lTextColor;
        private System.Windows.Forms.ComboBox cmbTextColor;
        private System.Windows.Forms.Label lLeft;
        private System.Windows.Forms.NumericUpDown nudLeft;
        private System.Windows.Forms.Label lTop;
        private System.Windows.Forms.NumericUpDown nudTop;
        private System.Windows.Forms.CheckBox cbShowDateTime;
        private System.Windows.Forms.Label lDateFontName;
        private System.Windows.Forms.ComboBox cmbDateFontName;
        private System.Windows.Forms.Label lDateFontSize;
        private System.Windows.Forms.NumericUpDown nudDateFontSize;
        private System.Windows.Forms.Label lDateFontStyle;
        private System.Windows.Forms.CheckedListBox clbDateFontStyle;
        private System.Windows.Forms.Label lDateColor;
        private System.Windows.Forms.ComboBox cmbDateColor;
        private System.Windows.Forms.Label lDateLeft;
        private System.Windows.Forms.NumericUpDown nudDateLeft;
        private System.Windows.Forms.Label lDateTop;
        private System.Windows.Forms.NumericUpDown nudDateTop;
        private System.Windows.Forms.Label lDateFormat;
        private System.Windows.Forms.NumericUpDown nudDateFormat;
        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.Button bCancel;
        private System.ComponentModel.Container components = null;

        public FormOverlayText()
        {
            InitializeComponent();
            // Both lists get every installed family name; the properties read the combo text, so a
            // typed name is kept even if it is not in the list.
            foreach (FontFamily family in FontFamily.Families)
            {
                cmbFontName.Items.Add(family.Name);
                cmbDateFontName.Items.Add(family.Name);
            }
            // Named colours only: the config keeps a colour by its name.
            foreach (KnownColor known in Enum.GetValues(typeof(KnownColor)))
            {
                Color color = Color.FromKnownColor(known);
                // System colours are skipped, leaving named colours such as Red.
                if (!color.IsSystemColor)
                {
                    cmbTextColor.Items.Add(color.Name);
                    cmbDateColor.Items.Add(color.Name);
                }
            }
        }

        public bool bShowFileName
        {
            get { return cbShowFileName.Checked; }
            set { cbShowFileName.Checked = value; }
        }

        public bool bShowHN
        {
            get { return cbShowHN.Checked; }
            set { cbShowHN.Checked = value; }
        }

        public bool bShowDateTime
        {
            get { return cbShowDateTime.Checked; }
            set { cbShowDateTime.Checked = value; }
        }

        public string FontName
        {
            get { return cmbFontName.Text; }
            set { cmbFontName.Text = value; }
        }

        /// <summary>A whole number of points.</summary>
        public string FontSize
        {
            // The box runs from 1 to 200; setNumber clamps, so "500" becomes 200 and "abc" becomes
            // 1.
            get { return nudFontSize.Value.ToString(); }
            set { setNumber(nudFontSize, value); }
        }

        /// <summary>The System.Drawing.FontStyle bits: bold, italic, underline.</summary>
        public int FontStyle
        {
            // Item i stands for bit 1 << i, so Bold, Italic and Underline give 1, 2 and 4, the
            // same values as FontStyle; Strikeout (8) has no item and is lost when set.
            get { return getStyle(clbFontStyle); }
            set { setStyle(clbFontStyle, value); }
        }

        public Color textColor
        {
            // The name is read back through Color.FromName; the list holds only named colours, so
            // a chosen entry converts back to the same colour.
            get { return Color.FromName(cmbTextColor.Text); }
            set { cmbTextColor.Text = value.Name; }
        }

        public decimal leftPosition
        {
            get { return nudLeft.Value; }
            // The decimal goes through text so setNumber can clamp it to the box's range of 0 to
            // 4096, which turns a negative position into 0.
            set { setNumber(nudLeft, value.ToString()); }
        }

        public decimal topPosition
        {
            get { return nudTop.Value; }
            set { setNumber(nudTop, value.ToString()); }
        }

        public string DateFontName
        {
            get { return cmbDateFontName.Text; }
            set { cmbDateFontName.Text = value; }
        }

        public string DateFontSize
        {
            get { return nudDateFontSize.Value.ToString(); }
            set { setNumber(nudDateFontSize, value); }
        }

        public int DateFontStyle
        {
            get { return getStyle(clbDateFontStyle); }
            set { setStyle(clbDateFontStyle, value); }
        }

        public Color DateTextColor
        {
            get { return Color.FromName(cmbDateColor.Text); }
            set { cmbDateColor.Text = value.Name; }
        }

        public decimal DateLeftPosition
        {
            get { return nudDateLeft.Value; }
            set { setNumber(nudDateLeft, value.ToString()); }
        }

        public decimal DateTopPosition
        {
            get { return nudDateTop.Value; }
            set { setNumber(nudDateTop, value.ToString()); }
        }

        /// <summary>The capture control's date format number.</summary>
        public int DateFormat
        {
            // The box runs from 0 to 99, and its value is cast to int.
            get { return (int)nudDateFormat.Value; }
            set { setNumber(nudDateFormat, value.ToString()); }
        }

        /// <summary>
        /// Shows the number, kept within the box's range; text that is not a number shows the
        /// smallest.
        /// </summary>
        private static void setNumber(NumericUpDown box, string value)
        {
            decimal number;
            // Parsing uses the current culture, the same one value.ToString() uses in the decimal
            // setters, so those values convert back unchanged.
            if (!decimal.TryParse(value, out number))
                number = box.Minimum;
            // With a range of 1 to 200, 0 becomes 1 and 250 becomes 200.
            box.Value = Math.Min(Math.Max(number, box.Minimum), box.Maximum);
        }

        private static int getStyle(CheckedListBox box)
        {
            // With Bold and Underline checked, the result is 1 | 4 = 5.
            int style = 0;
            for (int i = 0; i < box.Items.Count; i++)
            {
                if (box.GetItemChecked(i))
                    style |= 1 << i;
            }
            return style;
        }

        private static void setStyle(CheckedListBox box, int style)
        {
            // Every item is set, so bits missing from style clear their boxes; style 2 leaves only
            // Italic checked.
            for (int i = 0; i < box.Items.Count; i++)
                box.SetItemChecked(i, (style & (1 << i)) != 0);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container is released only when disposing is true; base.Dispose
            // always runs afterwards.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbText = new System.Windows.Forms.GroupBox();
            this.gbDate = new System.Windows.Forms.GroupBox();
            this.cbShowFileName = new System.Windows.Forms.CheckBox();
            this.cbShowHN = new System.Windows.Forms.CheckBox();
            this.lFontName = new System.Windows.Forms.Label();
            this.cmbFontName = new System.Windows.Forms.ComboBox();
            this.lFontSize = new System.Windows.Forms.Label();
            this.nudFontSize = new System.Windows.Forms.NumericUpDown();
            this.lFontStyle = new System.Windows.Forms.Label();
            this.clbFontStyle = new System.Windows.Forms.CheckedListBox();
            this.lTextColor = new System.Windows.Forms.Label();
            this.cmbTextColor = new System.Windows.Forms.ComboBox();
            this.lLeft = new System.Windows.Forms.Label();
            this.nudLeft = new System.Windows.Forms.NumericUpDown();
            this.lTop = new System.Windows.Forms.Label();
            this.nudTop = new System.Windows.Forms.NumericUpDown();
            this.cbShowDateTime = new System.Windows.Forms.CheckBox();
            this.lDateFontName = new System.Windows.Forms.Label();
            this.cmbDateFontName = new System.Windows.Forms.ComboBox();
            this.lDateFontSize = new System.Windows.Forms.Label();
            this.nudDateFontSize = new System.Windows.Forms.NumericUpDown();
            this.lDateFontStyle = new System.Windows.Forms.Label();
            this.clbDateFontStyle = new System.Windows.Forms.CheckedListBox();
            this.lDateColor = new System.Windows.Forms.Label();
            this.cmbDateColor = new System.Windows.Forms.ComboBox();
            this.lDateLeft = new System.Windows.Forms.Label();
            this.nudDateLeft = new System.Windows.Forms.NumericUpDown();
            this.lDateTop = new System.Windows.Forms.Label();
            this.nudDateTop = new System.Windows.Forms.NumericUpDown();
            this.lDateFormat = new System.Windows.Forms.Label();
            this.nudDateFormat = new System.Windows.Forms.NumericUpDown();
            this.bOK = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.gbText.SuspendLayout();
            this.gbDate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFontSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDateFontSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDateLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDateTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDateFormat)).BeginInit();
            this.SuspendLayout();
            // 
            // gbText
            // 
            this.gbText.Controls.Add(this.cbShowFileName);
            this.gbText.Controls.Add(this.cbShowHN);
            this.gbText.Controls.Add(this.lFontName);
            this.gbText.Controls.Add(this.cmbFontName);
            this.gbText.Controls.Add(this.lFontSize);
            this.gbText.Controls.Add(this.nudFontSize);
            this.gbText.Controls.Add(this.lFontStyle);
            this.gbText.Controls.Add(this.clbFontStyle);
            this.gbText.Controls.Add(this.lTextColor);
            this.gbText.Controls.Add(this.cmbTextColor);
            this.gbText.Controls.Add(this.lLeft);
            this.gbText.Controls.Add(this.nudLeft);
            this.gbText.Controls.Add(this.lTop);
            this.gbText.Controls.Add(this.nudTop);
            this.gbText.Location = new System.Drawing.Point(12, 8);
            this.gbText.Name = "gbText";
            this.gbText.Size = new System.Drawing.Size(296, 316);
            this.gbText.TabIndex = 0;
            this.gbText.TabStop = false;
            this.gbText.Text = "Text";
            // 
            // gbDate
            // 
            this.gbDate.Controls.Add(this.cbShowDateTime);
            this.gbDate.Controls.Add(this.lDateFontName);
            this.gbDate.Controls.Add(this.cmbDateFontName);
            this.gbDate.Controls.Add(this.lDateFontSize);
            this.gbDate.Controls.Add(this.nudDateFontSize);
            this.gbDate.Controls.Add(this.lDateFontStyle);
            this.gbDate.Controls.Add(this.clbDateFontStyle);
            this.gbDate.Controls.Add(this.lDateColor);
            this.gbDate.Controls.Add(this.cmbDateColor);
            this.gbDate.Controls.Add(this.lDateLeft);
            this.gbDate.Controls.Add(this.nudDateLeft);
            this.gbDate.Controls.Add(this.lDateTop);
            this.gbDate.Controls.Add(this.nudDateTop);
            this.gbDate.Controls.Add(this.lDateFormat);
            this.gbDate.Controls.Add(this.nudDateFormat);
            this.gbDate.Location = new System.Drawing.Point(318, 8);
            this.gbDate.Name = "gbDate";
            this.gbDate.Size = new System.Drawing.Size(296, 316);
            this.gbDate.TabIndex = 1;
            this.gbDate.TabStop = false;
            this.gbDate.Text = "Date and time";
            // 
            // cbShowFileName
            // 
            this.cbShowFileName.Location = new System.Drawing.Point(84, 22);
            this.cbShowFileName.Name = "cbShowFileName";
            this.cbShowFileName.Size = new System.Drawing.Size(200, 24);
            this.cbShowFileName.TabIndex = 0;
            this.cbShowFileName.Text = "Show file name";
            // 
            // cbShowHN
            // 
            this.cbShowHN.Location = new System.Drawing.Point(84, 48);
            this.cbShowHN.Name = "cbShowHN";
            this.cbShowHN.Size = new System.Drawing.Size(200, 24);
            this.cbShowHN.TabIndex = 1;
            this.cbShowHN.Text = "Show HN";
            // 
            // lFontName
            // 
            this.lFontName.Location = new System.Drawing.Point(8, 78);
            this.lFontName.Name = "lFontName";
            this.lFontName.Size = new System.Drawing.Size(70, 22);
            this.lFontName.TabIndex = 2;
            this.lFontName.Text = "Font:";
            this.lFontName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbFontName
            // 
            this.cmbFontName.Location = new System.Drawing.Point(84, 78);
            this.cmbFontName.Name = "cmbFontName";
            this.cmbFontName.Size = new System.Drawing.Size(200, 24);
            this.cmbFontName.TabIndex = 3;
            // 
            // lFontSize
            // 
            this.lFontSize.Location = new System.Drawing.Point(8, 108);
            this.lFontSize.Name = "lFontSize";
            this.lFontSize.Size = new System.Drawing.Size(70, 22);
            this.lFontSize.TabIndex = 4;
            this.lFontSize.Text = "Size:";
            this.lFontSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudFontSize
            // 
            this.nudFontSize.Location = new System.Drawing.Point(84, 108);
            this.nudFontSize.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.nudFontSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudFontSize.Name = "nudFontSize";
            this.nudFontSize.Size = new System.Drawing.Size(80, 22);
            this.nudFontSize.TabIndex = 5;
            this.nudFontSize.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lFontStyle
            // 
            this.lFontStyle.Location = new System.Drawing.Point(8, 138);
            this.lFontStyle.Name = "lFontStyle";
            this.lFontStyle.Size = new System.Drawing.Size(70, 22);
            this.lFontStyle.TabIndex = 6;
            this.lFontStyle.Text = "Style:";
            this.lFontStyle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // clbFontStyle
            // 
            this.clbFontStyle.CheckOnClick = true;
            this.clbFontStyle.Items.AddRange(new object[] {
            "Bold",
            "Italic",
            "Underline"});
            this.clbFontStyle.Location = new System.Drawing.Point(84, 138);
            this.clbFontStyle.Name = "clbFontStyle";
            this.clbFontStyle.Size = new System.Drawing.Size(120, 80);
            this.clbFontStyle.TabIndex = 7;
            // 
            // lTextColor
            // 
            this.lTextColor.Location = new System.Drawing.Point(8, 222);
            this.lTextColor.Name = "lTextColor";
            this.lTextColor.Size = new System.Drawing.Size(70, 22);
            this.lTextColor.TabIndex = 8;
            this.lTextColor.Text = "Color:";
            this.lTextColor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbTextColor
            // 
            this.cmbTextColor.Location = new System.Drawing.Point(84, 222);
            this.cmbTextColor.Name = "cmbTextColor";
            this.cmbTextColor.Size = new System.Drawing.Size(200, 24);
            this.cmbTextColor.TabIndex = 9;
            // 
            // lLeft
            // 
            this.lLeft.Location = new System.Drawing.Point(8, 252);
            this.lLeft.Name = "lLeft";
            this.lLeft.Size = new System.Drawing.Size(70, 22);
            this.lLeft.TabIndex = 10;
            this.lLeft.Text = "Left:";
            this.lLeft.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudLeft
            // 
            this.nudLeft.Location = new System.Drawing.Point(84, 252);
            this.nudLeft.Maximum = new decimal(new int[] {
            4096,
            0,
            0,
            0});
            this.nudLeft.Name = "nudLeft";
            this.nudLeft.Size = new System.Drawing.Size(80, 22);
            this.nudLeft.TabIndex = 11;
            // 
            // lTop
            // 
            this.lTop.Location = new System.Drawing.Point(8, 282);
            this.lTop.Name = "lTop";
            this.lTop.Size = new System.Drawing.Size(70, 22);
            this.lTop.TabIndex = 12;
            this.lTop.Text = "Top:";
            this.lTop.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudTop
            // 
            this.nudTop.Location = new System.Drawing.Point(84, 282);
            this.nudTop.Maximum = new decimal(new int[] {
            4096,
            0,
            0,
            0});
            this.nudTop.Name = "nudTop";
            this.nudTop.Size = new System.Drawing.Size(80, 22);
            this.nudTop.TabIndex = 13;
            // 
            // cbShowDateTime
            // 
            this.cbShowDateTime.Location = new System.Drawing.Point(84, 22);
            this.cbShowDateTime.Name = "cbShowDateTime";
            this.cbShowDateTime.Size = new System.Drawing.Size(200, 24);
            this.cbShowDateTime.TabIndex = 0;
            this.cbShowDateTime.Text = "Show date and time";
            // 
            // lDateFontName
            // 
            this.lDateFontName.Location = new System.Drawing.Point(8, 78);
            this.lDateFontName.Name = "lDateFontName";
            this.lDateFontName.Size = new System.Drawing.Size(70, 22);
            this.lDateFontName.TabIndex = 3;
            this.lDateFontName.Text = "Font:";
            this.lDateFontName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbDateFontName
            // 
            this.cmbDateFontName.Location = new System.Drawing.Point(84, 78);
            this.cmbDateFontName.Name = "cmbDateFontName";
            this.cmbDateFontName.Size = new System.Drawing.Size(200, 24);
            this.cmbDateFontName.TabIndex = 4;
            // 
            // lDateFontSize
            // 
            this.lDateFontSize.Location = new System.Drawing.Point(8, 108);
            this.lDateFontSize.Name = "lDateFontSize";
            this.lDateFontSize.Size = new System.Drawing.Size(70, 22);
            this.lDateFontSize.TabIndex = 5;
            this.lDateFontSize.Text = "Size:";
            this.lDateFontSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudDateFontSize
            // 
            this.nudDateFontSize.Location = new System.Drawing.Point(84, 108);
            this.nudDateFontSize.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.nudDateFontSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudDateFontSize.Name = "nudDateFontSize";
            this.nudDateFontSize.Size = new System.Drawing.Size(80, 22);
            this.nudDateFontSize.TabIndex = 6;
            this.nudDateFontSize.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lDateFontStyle
            // 
            this.lDateFontStyle.Location = new System.Drawing.Point(8, 138);
            this.lDateFontStyle.Name = "lDateFontStyle";
            this.lDateFontStyle.Size = new System.Drawing.Size(70, 22);
            this.lDateFontStyle.TabIndex = 7;
            this.lDateFontStyle.Text = "Style:";
            this.lDateFontStyle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // clbDateFontStyle
            // 
            this.clbDateFontStyle.CheckOnClick = true;
            this.clbDateFontStyle.Items.AddRange(new object[] {
            "Bold",
            "Italic",
            "Underline"});
            this.clbDateFontStyle.Location = new System.Drawing.Point(84, 138);
            this.clbDateFontStyle.Name = "clbDateFontStyle";
            this.clbDateFontStyle.Size = new System.Drawing.Size(120, 80);
            this.clbDateFontStyle.TabIndex = 8;
            // 
            // lDateColor
            // 
            this.lDateColor.Location = new System.Drawing.Point(8, 222);
            this.lDateColor.Name = "lDateColor";
            this.lDateColor.Size = new System.Drawing.Size(70, 22);
            this.lDateColor.TabIndex = 9;
            this.lDateColor.Text = "Color:";
            this.lDateColor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbDateColor
            // 
            this.cmbDateColor.Location = new System.Drawing.Point(84, 222);
            this.cmbDateColor.Name = "cmbDateColor";
            this.cmbDateColor.Size = new System.Drawing.Size(200, 24);
            this.cmbDateColor.TabIndex = 10;
            // 
            // lDateLeft
            // 
            this.lDateLeft.Location = new System.Drawing.Point(8, 252);
            this.lDateLeft.Name = "lDateLeft";
            this.lDateLeft.Size = new System.Drawing.Size(70, 22);
            this.lDateLeft.TabIndex = 11;
            this.lDateLeft.Text = "Left:";
            this.lDateLeft.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudDateLeft
            // 
            this.nudDateLeft.Location = new System.Drawing.Point(84, 252);
            this.nudDateLeft.Maximum = new decimal(new int[] {
            4096,
            0,
            0,
            0});
            this.nudDateLeft.Name = "nudDateLeft";
            this.nudDateLeft.Size = new System.Drawing.Size(80, 22);
            this.nudDateLeft.TabIndex = 12;
            // 
            // lDateTop
            // 
            this.lDateTop.Location = new System.Drawing.Point(8, 282);
            this.lDateTop.Name = "lDateTop";
            this.lDateTop.Size = new System.Drawing.Size(70, 22);
            this.lDateTop.TabIndex = 13;
            this.lDateTop.Text = "Top:";
            this.lDateTop.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudDateTop
            // 
            this.nudDateTop.Location = new System.Drawing.Point(84, 282);
            this.nudDateTop.Maximum = new decimal(new int[] {
            4096,
            0,
            0,
            0});
            this.nudDateTop.Name = "nudDateTop";
            this.nudDateTop.Size = new System.Drawing.Size(80, 22);
            this.nudDateTop.TabIndex = 14;
            // 
            // lDateFormat
            // 
            this.lDateFormat.Location = new System.Drawing.Point(8, 48);
            this.lDateFormat.Name = "lDateFormat";
            this.lDateFormat.Size = new System.Drawing.Size(70, 22);
            this.lDateFormat.TabIndex = 1;
            this.lDateFormat.Text = "Format:";
            this.lDateFormat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudDateFormat
            // 
            this.nudDateFormat.Location = new System.Drawing.Point(84, 48);
            this.nudDateFormat.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.nudDateFormat.Name = "nudDateFormat";
            this.nudDateFormat.Size = new System.Drawing.Size(80, 22);
            this.nudDateFormat.TabIndex = 2;
            // 
            // bOK
            // 
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOK.Location = new System.Drawing.Point(214, 334);
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(90, 30);
            this.bOK.TabIndex = 2;
            this.bOK.Text = "OK";
            // 
            // bCancel
            // 
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Location = new System.Drawing.Point(322, 334);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(90, 30);
            this.bCancel.TabIndex = 3;
            this.bCancel.Text = "Cancel";
            // 
            // FormOverlayText
            // 
            this.AcceptButton = this.bOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.CancelButton = this.bCancel;
            this.ClientSize = new System.Drawing.Size(626, 376);
            this.Controls.Add(this.gbText);
            this.Controls.Add(this.gbDate);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.bCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormOverlayText";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Overlay Text";
            this.gbText.ResumeLayout(false);
            this.gbDate.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudFontSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDateFontSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDateLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDateTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDateFormat)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
