/*
 * Dialog that adds or edits one physician row through CSqlite. The constructor fixes the mode and
 * id. Load binds the title combo to the titles stored in the database and, in edit mode, fills the
 * fields from the row with that id. Save writes the row, stores the title if it is new, and closes
 * with OK. A database error leaves the dialog open.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using ClassSqlite;

namespace EvriVia
{
	public class FormEditPhysician : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ComboBox comboInitial;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tFirstName;
		private System.Windows.Forms.TextBox tLastName;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button bOK;
		private System.Windows.Forms.Button bCancel;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Id of the row to edit; add mode does not use it.
		/// </summary>
		private int m_physicianID;
		private ClassSqlite.CSqlite m_cSqlite;
		private DataTable dt;
		private DataTable dtInitial;	//Initial for docotr
		private bool m_bAddNew;

		public FormEditPhysician(bool bAddNew, int physicianID,ClassSqlite.CSqlite cSqlite)
		{
			this.InitializeComponent();
			m_physicianID = physicianID;
			m_cSqlite = cSqlite;
			m_bAddNew = bAddNew;
			if (bAddNew)
				this.Text = "Add New Physician";
			else
				this.Text = "Edit Physician";
			this.Load += new System.EventHandler(this.FormEditPhysician_Load);
		}

		private void FormEditPhysician_Load(object sender, System.EventArgs e)
		{
			dtInitial = m_cSqlite.LoadInitialDoc();
			// Binding to the loaded table replaces the fixed title list set in
			// InitializeComponent.
			comboInitial.DataSource = dtInitial;
			comboInitial.DisplayMember = "Initial";
			comboInitial.ValueMember = "Initial";
			
			if (!m_bAddNew)
			{
				dt = m_cSqlite.LoadPhysicianID(m_physicianID);
				// An id with no matching row closes the dialog before any field is filled.
				if (dt.Rows.Count < 1)
				{
					MessageBox.Show("There is not physician to edit");
					this.Close();
					return;
				}
				string initialName = dt.Rows[0]["Initial"].ToString();
				// A stored title that is not in the list still shows as typed text, so saving
				// writes it back unchanged.
				int pos = comboInitial.FindStringExact(initialName);
				if (pos >= 0)
					comboInitial.SelectedIndex = pos;
				else
				{
					comboInitial.SelectedIndex = -1;
					comboInitial.Text = initialName;
				}
				// Trimmed so spaces around the stored values don't show in the boxes.
				this.tFirstName.Text = dt.Rows[0]["FirstName"].ToString().Trim();
				this.tLastName.Text = dt.Rows[0]["LastName"].ToString().Trim();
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
			this.comboInitial = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.tFirstName = new System.Windows.Forms.TextBox();
			this.tLastName = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.bOK = new System.Windows.Forms.Button();
			this.bCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// comboInitial
			// 
			this.comboInitial.Items.AddRange(new object[] {
															   "นพ.",
															   "พญ.",
															   "ศจ.นพ.",
															   "ศจ.พญ.",
															   "รศ.นพ.",
															   "รศ.พญ.",
															   "ผศ.นพ.",
															   "ผศ.พญ."});
			this.comboInitial.Location = new System.Drawing.Point(93, 18);
			this.comboInitial.MaxLength = 30;
			this.comboInitial.Name = "comboInitial";
			this.comboInitial.Size = new System.Drawing.Size(114, 21);
			this.comboInitial.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 23);
			this.label1.TabIndex = 1;
			this.label1.Text = "Initial:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(-1, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(89, 23);
			this.label2.TabIndex = 2;
			this.label2.Text = "First Name:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tFirstName
			// 
			this.tFirstName.Location = new System.Drawing.Point(93, 44);
			this.tFirstName.MaxLength = 50;
			this.tFirstName.Name = "tFirstName";
			this.tFirstName.Size = new System.Drawing.Size(304, 20);
			this.tFirstName.TabIndex = 1;
			// 
			// tLastName
			// 
			this.tLastName.Location = new System.Drawing.Point(93, 68);
			this.tLastName.MaxLength = 50;
			this.tLastName.Name = "tLastName";
			this.tLastName.Size = new System.Drawing.Size(304, 20);
			this.tLastName.TabIndex = 2;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(10, 64);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(78, 23);
			this.label3.TabIndex = 4;
			this.label3.Text = "Last Name:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// bOK
			// 
			this.bOK.Location = new System.Drawing.Point(93, 113);
			this.bOK.Name = "bOK";
			this.bOK.Size = new System.Drawing.Size(64, 24);
			this.bOK.TabIndex = 3;
			this.bOK.Text = "Save";
			this.bOK.Click += new System.EventHandler(this.bOK_Click);
			// 
			// bCancel
			// 
			this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bCancel.Location = new System.Drawing.Point(257, 113);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(65, 24);
			this.bCancel.TabIndex = 4;
			this.bCancel.Text = "Cancel";
			this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
			// 
			// FormEditPhysician
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(537, 197);
			this.Controls.Add(this.bCancel);
			this.Controls.Add(this.bOK);
			this.Controls.Add(this.tLastName);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.tFirstName);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.comboInitial);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "FormEditPhysician";
			this.Text = "Edit/Add Physician";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void bCancel_Click(object sender, System.EventArgs e)
		{
		
		}

		private void bOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The combo's text is used, so a title typed in is saved as well as one picked
				// from the list.
				string selectedInitial = this.comboInitial.Text;
				if (!m_bAddNew)	// in Edit mode
				{
					MessageBox.Show("Update Physician Table: " +
						m_cSqlite.UpdatePhysician(m_physicianID,selectedInitial,this.tFirstName.Text,this.tLastName.Text).ToString() + 
						" Rows");
				}
				else	// in Add New Mode
				{
					MessageBox.Show("Add Physician Table: " + 
						m_cSqlite.AddPhysician(selectedInitial,this.tFirstName.Text,this.tLastName.Text).ToString() + 
						" Rows");
				}
				// A title typed in rather than picked still matches a listed one, so the list is
				// searched; a new title is added only after the physician row is written, so a
				// failed save adds nothing.
				if (comboInitial.FindStringExact(selectedInitial) < 0)
				{
					MessageBox.Show("Add New Initial for Doctor: " + 
						m_cSqlite.AddInitialDoc(selectedInitial).ToString() + 
						"Rows");
				}
				// Save has no DialogResult in InitializeComponent, so OK is set here, only after
				// the writes succeed.
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch(Exception exe)
			{
				// A message containing UNIQUE is shown as a duplicate first-and-last-name notice;
				// any other error shows its own message.
				if (exe.Message.Contains("UNIQUE"))
				{
					MessageBox.Show("ชื่อ และนามสกุล ที่กรอกนั้นมีอยู่ในระบบข้อมูล ข้อมูลซ้ำกันไม่ได้");
				}
				else
					MessageBox.Show(exe.Message);
			}
		}

	}
}
