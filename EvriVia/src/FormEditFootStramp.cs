/*
 * Dialog that picks and tests a footswitch reached through FootStramp.Joystick. Load binds a
 * Joystick to the form's window handle, lists the devices it finds, selects one and starts polling
 * it. Each press the device reports is moved onto the UI thread and adds one to a read-only
 * counter, so the user can test the switch; the Home key also counts as a press. Changing the
 * selection releases the current device and acquires the chosen one, and Dispose releases it. The
 * caller sets EnableFootDevice and FootDeviceName before showing the dialog and reads them back
 * after OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using FootStramp;

namespace EvriVia
{
	public class FormEditFootStramp : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboDevice;
		private System.Windows.Forms.CheckBox cbEnable;
		private System.Windows.Forms.Button bQuery;
		private System.Windows.Forms.Button bOK;
		private System.Windows.Forms.Button bCancel;
		/// <summary>
		/// Press counter for the test; it is read-only, so only handleOnFootStramp changes it.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nUD;
		private System.Windows.Forms.Label label2;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Made in Load; every device search, acquire, release and poll goes through this one
		/// instance.
		/// </summary>
		private FootStramp.Joystick jst;
		private System.Windows.Forms.Label lNote;
		private System.Windows.Forms.Label lStatus;
		private string m_footName;

		public bool EnableFootDevice
		{
			get{return cbEnable.Checked;}
			set{
				cbEnable.Checked = value;
			}
		}
		public string FootDeviceName
		{
			// After OK this is the name of the device selected in the list.
			get{return comboDevice.Text;}
			set{
				comboDevice.Text = value;
				// The list has no items until Load fills it, so the name is also kept here for
				// Load to look up among the devices it finds.
				m_footName = value;
			}
		}
		public FormEditFootStramp()
		{

			InitializeComponent();
			// Key events reach the form before the focused control, so the Home check works
			// whichever control has focus.
			this.KeyPreview = true;
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FormEditFootStramp_KeyUp);
			this.Load += new System.EventHandler(this.FormEditFootStramp_Load);
			this.comboDevice.SelectedIndexChanged += new System.EventHandler(this.comboDevice_SelectedIndexChanged);
			this.cbEnable.CheckedChanged += new EventHandler(cbEnable_CheckedChanged);
		}

		private void FormEditFootStramp_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// A Home key release counts as one press and clears the enable box, as the status text
			// says; a switch that sends this key needs no polled device.
			if (e.KeyData == Keys.Home) 
			{
				this.handleOnFootStramp();
				this.cbEnable.Checked = false;
				this.lStatus.Text = "Found HERGA FootSwith, no need to enable footSwitchDevice";
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
				// Stops polling, so no press reaches the closed dialog.
				if(jst != null)
					jst.ReleaseJoystick();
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
			this.comboDevice = new System.Windows.Forms.ComboBox();
			this.cbEnable = new System.Windows.Forms.CheckBox();
			this.bQuery = new System.Windows.Forms.Button();
			this.bOK = new System.Windows.Forms.Button();
			this.bCancel = new System.Windows.Forms.Button();
			this.nUD = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.lStatus = new System.Windows.Forms.Label();
			this.lNote = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.nUD)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 58);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(231, 34);
			this.label1.TabIndex = 0;
			this.label1.Text = "Select Footswitch devices:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboDevice
			// 
			this.comboDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboDevice.Location = new System.Drawing.Point(231, 58);
			this.comboDevice.Name = "comboDevice";
			this.comboDevice.Size = new System.Drawing.Size(460, 28);
			this.comboDevice.TabIndex = 1;
			// 
			// cbEnable
			// 
			this.cbEnable.Checked = true;
			this.cbEnable.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbEnable.Location = new System.Drawing.Point(231, 11);
			this.cbEnable.Name = "cbEnable";
			this.cbEnable.Size = new System.Drawing.Size(448, 36);
			this.cbEnable.TabIndex = 2;
			this.cbEnable.Text = "Enable Footswitch device for my capturing picture";
			// 
			// bQuery
			// 
			this.bQuery.Location = new System.Drawing.Point(13, 117);
			this.bQuery.Name = "bQuery";
			this.bQuery.Size = new System.Drawing.Size(204, 34);
			this.bQuery.TabIndex = 3;
			this.bQuery.Text = "Querying the device";
			this.bQuery.Click += new System.EventHandler(this.bQuery_Click);
			// 
			// bOK
			// 
			this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bOK.Location = new System.Drawing.Point(320, 199);
			this.bOK.Name = "bOK";
			this.bOK.Size = new System.Drawing.Size(120, 33);
			this.bOK.TabIndex = 4;
			this.bOK.Text = "OK";
			// 
			// bCancel
			// 
			this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bCancel.Location = new System.Drawing.Point(499, 199);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(120, 33);
			this.bCancel.TabIndex = 5;
			this.bCancel.Text = "Cancel";
			// 
			// nUD
			// 
			this.nUD.Location = new System.Drawing.Point(512, 130);
			this.nUD.Maximum = int.MaxValue;
			this.nUD.Name = "nUD";
			this.nUD.ReadOnly = true;
			this.nUD.Size = new System.Drawing.Size(77, 26);
			this.nUD.TabIndex = 6;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(269, 127);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(230, 34);
			this.label2.TabIndex = 7;
			this.label2.Text = "Stamp your feet to test";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lStatus
			// 
			this.lStatus.ForeColor = System.Drawing.Color.Red;
			this.lStatus.Location = new System.Drawing.Point(13, 175);
			this.lStatus.Name = "lStatus";
			this.lStatus.Size = new System.Drawing.Size(282, 59);
			this.lStatus.TabIndex = 8;
			// 
			// lNote
			// 
			this.lNote.Location = new System.Drawing.Point(307, 172);
			this.lNote.Name = "lNote";
			this.lNote.Size = new System.Drawing.Size(410, 24);
			this.lNote.TabIndex = 9;
			// 
			// FormEditFootStramp
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(8, 19);
			this.ClientSize = new System.Drawing.Size(724, 289);
			this.Controls.Add(this.lNote);
			this.Controls.Add(this.lStatus);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.nUD);
			this.Controls.Add(this.bCancel);
			this.Controls.Add(this.bOK);
			this.Controls.Add(this.bQuery);
			this.Controls.Add(this.cbEnable);
			this.Controls.Add(this.comboDevice);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "FormEditFootStramp";
			this.Text = "Setup Footswitch Device";
			((System.ComponentModel.ISupportInitialize)(this.nUD)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private void FormEditFootStramp_Load(object sender, System.EventArgs e)
		{
			try
			{
				// Needs the window handle, which exists once Load runs; both handlers are attached
				// before any device is acquired and polled.
				jst = new FootStramp.Joystick(this.Handle);
				jst.OnFootStramp +=new EventHandler(jst_OnFootStramp);
				jst.OnDeviceEject += new EventHandler(jst_OnDeviceEject);
				string[] devices = jst.FindJoysticks();
				// Null means no device; an empty array goes on with zero items, selects nothing
				// and acquires nothing.
				if (devices == null)
				{
					this.lStatus.Text = "Footswitch device not found";
					this.bQuery.Enabled= true;
					this.Refresh();
					this.comboDevice.Enabled = cbEnable.Checked;
					bQuery.Enabled=this.cbEnable.Checked;
					return;
				}
				else
					this.lStatus.Text="Found " + devices.Length+" Device";
				this.bQuery.Enabled= false;
				this.comboDevice.Items.Clear();
				foreach (string name in devices)
				{
					try
					{
						this.comboDevice.Items.Add(name);
					}
					catch{}
				}
				// With devices {"A","B"} and FootDeviceName "B", IndexOf gives 1; a name not in
				// the list gives -1, which Math.Max turns into 0.
				if (this.comboDevice.Items.Count > 0)
				{
					// The device the caller named through FootDeviceName is chosen when found,
					// else the first. Setting SelectedIndex raises comboDevice_SelectedIndexChanged,
					// which acquires the device only when there are two or more; a single device
					// is acquired just below instead.
					this.comboDevice.SelectedIndex = Math.Max(0, Array.IndexOf(devices, m_footName));
				}
				if (this.comboDevice.Items.Count == 1)
				{
					try
					{
						jst.AcquireJoystick(devices[0]);
						jst.StartPolling();
					}
					catch(Exception ex){MessageBox.Show(ex.Message);}
				}
                // Combo and Query button follow the enable box, as cbEnable_CheckedChanged does
                // later.
                this.comboDevice.Enabled = cbEnable.Checked;
				bQuery.Enabled = cbEnable.Checked;
				this.lNote.Text = "Please select device name and click OK";

			}
			catch(Exception ex){MessageBox.Show(ex.Message);}
		}
		private void jst_OnFootStramp(object sender, EventArgs e)
		{
			// Presses may be raised off the UI thread; Invoke runs the counter update on the
			// form's thread and waits for it.
			if (!this.InvokeRequired)
				handleOnFootStramp();
			else
				this.Invoke(new handleOnFootStrampDelegate(this.handleOnFootStramp));
		}
		private delegate void handleOnFootStrampDelegate();
		private void handleOnFootStramp()
		{
			this.nUD.Value++;
			this.nUD.Refresh();
		}
		private void jst_OnDeviceEject(object sender, EventArgs e)
		{
			this.bQuery.Enabled = true;
			this.lStatus.Text = "Selected Device was removed!";
		}

		private void bQuery_Click(object sender, System.EventArgs e)
		{
			this.comboDevice.Items.Clear();
			this.lStatus.Text = "Query Device!";
			string[] devices = jst.FindJoysticks();
			if (devices == null)
			{
				this.lStatus.Text = "Footswitch device not found";
				this.bQuery.Enabled= true;
				this.Refresh();
				return;
			}
			else
				this.lStatus.Text="Found " + devices.Length+" Device";
			this.bQuery.Enabled= false;
			foreach (string name in devices)
			{
				this.comboDevice.Items.Add(name);
			}
			if (this.comboDevice.Items.Count > 0)
			{
				// Query always selects the first device and ignores FootDeviceName.
				this.comboDevice.SelectedIndex = 0;
			}
			if (this.comboDevice.Items.Count == 1)
			{
				try
				{
					jst.AcquireJoystick(devices[0]);
					jst.StartPolling();
				}
				catch(Exception ex){MessageBox.Show(ex.Message);}
			}

		}

		private void comboDevice_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The code that filled the list acquires a lone device itself, so it is not acquired
			// twice.
			if (this.comboDevice.Items.Count == 1)
				return;
			try
			{
				// The previous device is released first, so only the selected one is polled.
				jst.ReleaseJoystick();
				jst.AcquireJoystick(this.comboDevice.Text);
				jst.StartPolling();
			}
			catch(Exception ex){MessageBox.Show(ex.Message);}

		}

		private void cbEnable_CheckedChanged(object sender, System.EventArgs e)
		{
			this.comboDevice.Enabled = cbEnable.Checked;
            bQuery.Enabled = cbEnable.Checked;
		}
	}
}
