/*
 * A dialog that edits one number, the maximum recording length in seconds, which the designer
 * bounds to 10 through 3600 with 60 as the default. MaxRecordTime reads and writes that spin box,
 * and the OK and Cancel buttons close the dialog through their DialogResult.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace EvriVia
{
	/// <summary>
	/// Sets the maximum video recording length in seconds.
	/// </summary>
	public class FormEditVideo : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown nLimit;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		private System.ComponentModel.Container components = null;

		public int MaxRecordTime
		{
			get{return Convert.ToInt32(this.nLimit.Value);}
			// For example, 5 or 4000 leave the box at 60, while 10 and 3600 are kept because both
			// bounds are inclusive.
			set{
				// Values outside 10 to 3600 fall back to 60, because NumericUpDown throws when
				// Value is set outside Minimum and Maximum.
				if (value<= nLimit.Maximum & value >= nLimit.Minimum)
					nLimit.Value = value;
				else
					nLimit.Value = 60;
			}
		}

		public FormEditVideo()
		{

			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// InitializeComponent never assigns components, so it stays null and this check
				// skips the call.
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.nLimit = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			((System.ComponentModel.ISupportInitialize)(this.nLimit)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(22, 41);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(183, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "Maximum Recording Time:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// nLimit
			// 
			this.nLimit.Location = new System.Drawing.Point(214, 40);
			this.nLimit.Maximum = new System.Decimal(new int[] {
																   3600,
																   0,
																   0,
																   0});
			this.nLimit.Minimum = new System.Decimal(new int[] {
																   10,
																   0,
																   0,
																   0});
			this.nLimit.Name = "nLimit";
			this.nLimit.Size = new System.Drawing.Size(96, 22);
			this.nLimit.TabIndex = 1;
			this.nLimit.Value = new System.Decimal(new int[] {
																 60,
																 0,
																 0,
																 0});
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(314, 43);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(48, 19);
			this.label2.TabIndex = 2;
			this.label2.Text = "Sec.";
			// 
			// button1
			// 
			this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button1.Location = new System.Drawing.Point(84, 97);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(77, 37);
			this.button1.TabIndex = 3;
			this.button1.Text = "OK";
			// 
			// button2
			// 
			this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button2.Location = new System.Drawing.Point(233, 97);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(77, 37);
			this.button2.TabIndex = 4;
			this.button2.Text = "Cancel";
			// 
			// FormEditVideo
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(424, 166);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.nLimit);
			this.Controls.Add(this.label1);
			this.Name = "FormEditVideo";
			this.Text = "Setup video recording";
			((System.ComponentModel.ISupportInitialize)(this.nLimit)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
