/*
 * Shows a dialog that adds or edits one patient record through a CSqlite object, or deletes one or
 * imports many. The constructor stores the mode and patient ID, and the Load handler then fills
 * the initial list from the database and, in edit mode, fills the fields from the stored row. Save
 * rejects an empty HN, calls UpdatePatient or AddPatient, and then stores a typed initial that is
 * not already listed. Import reads a CSV file into an all-string DataTable and hands it to
 * FormImportData. Errors mentioning UNIQUE offer Retry or Cancel; other errors are shown as
 * messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ClassSqlite;
using System.Data;

namespace EvriVia
{
	/// <summary>
	/// Callers can read DialogResult: it is OK after a save, a delete or an accepted import, and
	/// Cancel after a failed load or a cancelled duplicate warning.
	/// </summary>
	public class FormAddEditPatient: System.Windows.Forms.Form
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
        /// Row key that Load, Save and Delete use in edit mode; Save ignores it when adding.
        /// </summary>
        private int m_patientID;
        private CSqlite m_cSqlite;
		private System.Data.DataTable dt;
        /// <summary>
        /// Bound as the combo's DataSource, so the listed initials come from the database.
        /// </summary>
        private System.Data.DataTable dtInitial;
        private System.Windows.Forms.TextBox tHN;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.DateTimePicker dBirthDate;
		private System.Windows.Forms.Button bImport;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.Button bDelete;
		/// <summary>
		/// Chooses AddPatient or UpdatePatient in bOK_Click and gates the delete call in
		/// bDelete_Click.
		/// </summary>
		private Boolean m_bAddNew;
		/// <summary>
		/// Width of the import table: set from the CSV header and widened by AddDataRowToTable, so
		/// the header must be read before any row.
		/// </summary>
		private int m_iColumnCount;

		public string FirstName
		{
			get { return tFirstName.Text; }
			set { tFirstName.Text = value; }
		}
		public string LastName
		{
			get { return tLastName.Text; }
			set { tLastName.Text = value; }
		}
		public string HN
		{
			get { return tHN.Text; }
			set { tHN.Text = value; }
		}
		public System.DateTime BirthDate
		{
			get { return dBirthDate.Value; }
			set { dBirthDate.Value = value; }
		}

        /// <summary>
        /// Only stores state here; the database reads wait for Load.
        /// </summary>
        public FormAddEditPatient(Boolean bAddNew, int patientID, CSqlite cSqlite)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// A Custom format with no pattern shows the short date on Windows, but nothing under Mono.
			dBirthDate.CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            this.m_patientID = patientID;
            this.m_cSqlite = cSqlite;
			m_bAddNew = bAddNew;

			// Delete is shown only when editing and Import only when adding.
			if (bAddNew)
			{
				this.Text = "Add New Patient";
				bDelete.Visible = !bAddNew;
				bImport.Visible = bAddNew;
			}
			else
			{
				this.Text = "Edit Patient";
				bDelete.Visible = !bAddNew;
				bImport.Visible = bAddNew;
			}
            // Attached after the fields are set, so the handler sees the mode and ID.
            this.Load += new System.EventHandler(this.FormAddEditPatient_Load);

		}

		private void FormAddEditPatient_Load(object sender, System.EventArgs e)
		{
			dtInitial = m_cSqlite.LoadInitialPat();
			comboInitial.DataSource = dtInitial;
			comboInitial.DisplayMember = "Initial";
			comboInitial.ValueMember = "Initial";

			if (!m_bAddNew)
			{
				try
				{
					// In edit mode the first returned row fills the form; any later rows are
					// ignored.
					dt = m_cSqlite.LoadPatientID(m_patientID);
					if (dt.Rows.Count < 1)
					{
						MessageBox.Show("There is no Patient to edit");
						Close();
						return;
					}

					string initial = dt.Rows[0]["Initial"].ToString();
					// A stored initial that is not in the list is still shown as typed text.
					// It matches no listed initial, so saving then adds it as a new initial in
					// bOK_Click.
					int index = comboInitial.FindStringExact(initial);
					if (index >= 0)
					{
						comboInitial.SelectedIndex = index;
					}
					else
					{
						comboInitial.SelectedIndex = -1;
						comboInitial.Text = initial;
					}

					tFirstName.Text = dt.Rows[0]["FirstName"].ToString().Trim();
					tLastName.Text = dt.Rows[0]["LastName"].ToString().Trim();
					tHN.Text = dt.Rows[0]["HN"].ToString().Trim();
					// Parses the stored text with the current culture, matching the
					// ToShortDateString format that Save writes; a parse failure goes to the catch
					// below.
					dBirthDate.Value = Convert.ToDateTime(dt.Rows[0]["BirthDate"].ToString());
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
					// A failed load closes the form with Cancel so the caller does not treat it as
					// a save.
					DialogResult = DialogResult.Cancel;
					Close();
				}
			}
		}

        protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Windows Form Designer generated code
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
            this.tHN = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.dBirthDate = new System.Windows.Forms.DateTimePicker();
            this.bImport = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.bDelete = new System.Windows.Forms.Button();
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
            this.label2.Location = new System.Drawing.Point(-1, 41);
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
            this.tFirstName.TabIndex = 2;
            // 
            // tLastName
            // 
            this.tLastName.Location = new System.Drawing.Point(93, 68);
            this.tLastName.MaxLength = 50;
            this.tLastName.Name = "tLastName";
            this.tLastName.Size = new System.Drawing.Size(304, 20);
            this.tLastName.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(10, 66);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(78, 22);
            this.label3.TabIndex = 4;
            this.label3.Text = "Last Name:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // bOK
            // 
            this.bOK.Location = new System.Drawing.Point(92, 155);
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(65, 24);
            this.bOK.TabIndex = 6;
            this.bOK.Text = "Save";
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            // 
            // bCancel
            // 
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Location = new System.Drawing.Point(275, 155);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(64, 24);
            this.bCancel.TabIndex = 7;
            this.bCancel.Text = "Cancel";
            // 
            // tHN
            // 
            this.tHN.Location = new System.Drawing.Point(93, 93);
            this.tHN.MaxLength = 50;
            this.tHN.Name = "tHN";
            this.tHN.Size = new System.Drawing.Size(159, 20);
            this.tHN.TabIndex = 4;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(10, 90);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(78, 23);
            this.label4.TabIndex = 31;
            this.label4.Text = "HN:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(10, 114);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(78, 23);
            this.label5.TabIndex = 33;
            this.label5.Text = "Birth Date:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dBirthDate
            // 
            this.dBirthDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dBirthDate.Location = new System.Drawing.Point(92, 117);
            this.dBirthDate.Name = "dBirthDate";
            this.dBirthDate.Size = new System.Drawing.Size(167, 20);
            this.dBirthDate.TabIndex = 5;
            // 
            // bImport
            // 
            this.bImport.Location = new System.Drawing.Point(93, 227);
            this.bImport.Name = "bImport";
            this.bImport.Size = new System.Drawing.Size(206, 29);
            this.bImport.TabIndex = 10;
            this.bImport.Text = "Import Patient From Excel";
            this.bImport.UseVisualStyleBackColor = true;
            this.bImport.Click += new System.EventHandler(this.bImport_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // bDelete
            // 
            this.bDelete.Location = new System.Drawing.Point(186, 155);
            this.bDelete.Name = "bDelete";
            this.bDelete.Size = new System.Drawing.Size(65, 24);
            this.bDelete.TabIndex = 34;
            this.bDelete.Text = "Delete";
            this.bDelete.Click += new System.EventHandler(this.bDelete_Click);
            // 
            // FormAddEditPatient
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(537, 329);
            this.Controls.Add(this.bDelete);
            this.Controls.Add(this.bImport);
            this.Controls.Add(this.dBirthDate);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tHN);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.tLastName);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tFirstName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboInitial);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FormAddEditPatient";
            this.Text = "Edit/Add Patient";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
        private void bImport_Click(object sender, System.EventArgs e)
		{
			try
			{
				openFileDialog1.Filter = "Commadelimited Text (*.CSV)|*.CSV|All file (*.)|*.*";
				openFileDialog1.FilterIndex = 1;

				if (openFileDialog1.ShowDialog() != DialogResult.OK)
					return;

				string filePath = openFileDialog1.FileName;

				//Get file path and Parse It [  Interst Field ]

				string[] lines1 = System.IO.File.ReadAllLines(filePath, Encoding.GetEncoding(874));
				// An empty file has no lines1[0] and throws, and the catch below shows that
				// exception.
				DataTable dt1 = CreateDataTableForCSVData(lines1[0]);     // This Sigle command makes DT structure with columns, which is define with first line of csv file.

				// Each line after the header becomes one row, e.g. a header and 10 data lines give
				// 10 rows.
				for (int i = 1; i < lines1.Length; i++)
				{
					AddDataRowToTable(lines1[i], dt1);
				}
				// The table LoadPatientID returns for ID 0 is passed as the target structure, with
				// BirthDate named separately for FormImportData.
				DataTable dtPatient = m_cSqlite.LoadPatientID(0);
	            FormImportData frm = new FormImportData(dt1, ref dtPatient, new string[]{"BirthDate"}, m_cSqlite);

				// Only an accepted import closes this dialog with OK; otherwise it stays open.
				if (frm.ShowDialog() == DialogResult.OK)
				{
					DialogResult = DialogResult.OK;
					Close();
				}
				frm.Dispose();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		private DataTable CreateDataTableForCSVData(string strLine)
		{
			DataTable dt1 = new DataTable("NewTable");

			// Plain split with no quote handling: a quoted field holding a comma becomes two
			// columns.
			string[] strArray = strLine.Split(',');  // Interest point , all to it's coloumm

			m_iColumnCount = strArray.Length;

			foreach (string strArrayData in strArray)
			{
				// Every column is a string; a header name repeated in the line makes Columns.Add
				// throw.
				dt1.Columns.Add(strArrayData, System.Type.GetType("System.String"));
			}
			return dt1;
		}

		private DataRow AddDataRowToTable(string strCSVLine, DataTable dt)
		{
			string[] strArray = strCSVLine.Split(',');     // Interest point
			int length = strArray.Length;                  // Data row have more item than datatable column in some cav file. So make more column

			// Example: with a 3-column header, the row "a,b,c,d,e" has length 5, so Column-3 and
			// Column-4 are added and the count becomes 5. Shorter rows leave their trailing
			// columns null.
			if (length > m_iColumnCount)
			{
				int variance = length - m_iColumnCount;
				for (int intI = 0; intI < variance; intI++)
				{
					string columnName = string.Format("Column-{0}", m_iColumnCount + intI);
					dt.Columns.Add(columnName, System.Type.GetType("System.String"));
				}
				m_iColumnCount = length;
			}

			int intColumnIndex = 0;                        // Column number inseide data row set

			DataRow dr = dt.NewRow();
			foreach (string strArrayData in strArray)
			{
				// Values are trimmed, but the header names are not.
				dr[intColumnIndex] = strArrayData.Trim();  // add all data in data row

				intColumnIndex++;                          // add second column of data row
			}

			dt.Rows.Add(dr);  // Data row is added.

			return dr;
		}

        /// <summary>
        /// The button is visible only in edit mode, yet the form still closes with OK even if no
        /// delete runs.
        /// </summary>
        private void bDelete_Click(object sender, System.EventArgs e)
		{
			try
			{
                if (!m_bAddNew)
                    MessageBox.Show("Delete Patient: " + m_cSqlite.DeletePatient(m_patientID).ToString());

				DialogResult = DialogResult.OK;
                Close();
			}
			catch (Exception ex)
			{

                // Same duplicate handling as Save; Retry leaves the dialog open.
                if (ex.Message.Contains("UNIQUE"))
                {

                    if (MessageBox.Show("ชื่อ และนามสกุล หรือ HN ที่กรอกนั้นมีอยู่ในระบบข้อมูล ข้อมูลซ้ำกันไม่ได้!", "WARNING", MessageBoxButtons.RetryCancel) == DialogResult.Cancel)
                    {
                        DialogResult = DialogResult.Cancel;
                        Close();
                    }
                }
                else
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

		// Add | Edit Patient
		private void bOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Only an exactly empty HN is rejected; an HN of spaces passes.
				if (tHN.Text == "")
				{
					MessageBox.Show("คุณจะต้องกรอกเลขที่ HN ไม่อนุญาติให้เป็นช่องว่าง");
					return;
				}

				// Reads Text rather than SelectedValue, so a typed initial is saved as well as a
				// listed one.
				string initial = comboInitial.Text;

                if (!m_bAddNew)
                {
                    // The message shows the row count that UpdatePatient returns; the birth date
                    // is sent as a current-culture short date string.
                    MessageBox.Show("Update Patient Table: " + m_cSqlite.UpdatePatient(m_patientID, initial,
                                                                                                tFirstName.Text,
                                                                                                tLastName.Text,
                                                                                                dBirthDate.Value.ToShortDateString(),
                                                                                                tHN.Text).ToString()
                                                                                                + " Rows");
                }
                else
                {
                    MessageBox.Show("Add Patient Table: " + m_cSqlite.AddPatient(initial, 
                                                                                tFirstName.Text, 
                                                                                tLastName.Text, 
                                                                                dBirthDate.Value.ToShortDateString(),
                                                                                tHN.Text).ToString()
                                                                                + " Rows");
                }

                // This runs only after the patient row is saved, so a duplicate-key failure never
                // adds the initial; a listed initial that was typed in is not added again.
                if (comboInitial.FindStringExact(initial) < 0)
                    MessageBox.Show("Add New Initial for Patient: " + m_cSqlite.AddInitialPat(initial).ToString() + "Rows");

                // Reached only when the save and any initial insert did not throw.
                DialogResult = DialogResult.OK;
                Close();
			}
			catch (Exception ex)
			{
                // The duplicate check is a substring test on the exception message; Retry keeps
                // the entered values for editing.
                if (ex.Message.Contains("UNIQUE"))
                {

                    if (MessageBox.Show("ชื่อ และนามสกุล หรือ HN ที่กรอกนั้นมีอยู่ในระบบข้อมูล ข้อมูลซ้ำกันไม่ได้!", "WARNING", MessageBoxButtons.RetryCancel) == DialogResult.Cancel)
                    {
                        DialogResult = DialogResult.Cancel;
                        Close();
                    }
                }
                else
                {
                    MessageBox.Show(ex.Message);
                }
            }
		}
	}
}
