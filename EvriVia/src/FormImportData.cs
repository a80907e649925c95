/*
 * Lets the user copy rows from a source DataTable into the caller's destination table, check them
 * for duplicates, and then save the new rows through CSqlite. The constructor binds both tables to
 * grids, and Load fills the column pickers and the culture list. The user then builds the
 * fieldTrans mapping with bMap or bAutoMap and the fieldDups list with bAddDup. bDup compares rows
 * before any Transform, bTransform builds rows in dTable and records them in newRows, and
 * bUpdateDestTable passes each recorded row to AddPatient. The text of tTransCount acts as shared
 * state: "0" lets the duplicate check run and blocks saving, so a Transform has to come before a
 * save.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Data;
using ClassSqlite;    //28/05/2021

namespace EvriVia
{
	/// <summary>
	/// Summary description for FormImportData.
	/// </summary>
	public class FormImportData : System.Windows.Forms.Form
	{
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;
        private System.Windows.Forms.Button bMap;
        /// <summary>
        /// Load fills this with sTable column names and cbDest with dTable column names, so bMap
        /// and bAddDup can use SelectedItem text directly as column names.
        /// </summary>
        private System.Windows.Forms.ComboBox cbSource;
        private System.Windows.Forms.ComboBox cbDest;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Display only: Transform reads fieldTrans, so text the user types or deletes here changes
        /// no mapping.
        /// </summary>
        private System.Windows.Forms.TextBox tMapResult;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button bUpdateDestTable;
        private System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.Button bTransform;
        /// <summary>
        /// Only read in this form, by Load, Transform and the duplicate check. Its rows are never
        /// changed.
        /// </summary>
        private System.Data.DataTable sTable;
        private System.Data.DataTable dTable;
        private System.Windows.Forms.Button bClearMap;
        private System.Windows.Forms.Button bClearTransform;
        private System.Windows.Forms.Button bAutoMap;
        private System.Windows.Forms.DataGridView dgShow;
        /// <summary>
        /// Each item is a culture name passed to new CultureInfo, both for the pattern label and in
        /// Transform, so every item must be a name CultureInfo accepts.
        /// </summary>
        private System.Windows.Forms.ComboBox cbCulture;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lCulture;
        /// <summary>
        /// Destination column names whose values Transform reparses as dates. They are matched
        /// against mp.destField by exact, case-sensitive comparison.
        /// </summary>
        private string[] dateF;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tCSVcount;
        private System.Windows.Forms.TextBox tRecCount;
        /// <summary>
        /// Besides showing a count, its text gates two actions: bDup runs only while it reads "0",
        /// and bUpdateDestTable refuses to save while it reads "0".
        /// </summary>
        private System.Windows.Forms.TextBox tTransCount;
        private System.Windows.Forms.TextBox tTotalCount;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.DataGridView dgSn;
        private System.Windows.Forms.Button bDup;
        private System.Windows.Forms.TextBox tDupCheckList;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button bAddDup;
        private System.Windows.Forms.Button bClearDup;
        /// <summary>
        /// True only while Transform or the duplicate check runs, so dgSn_RowsAdded highlights rows
        /// added by code and ignores rows the user adds in the grid.
        /// </summary>
        private bool bSelected;
        /// <summary>
        /// Ordered list of mapField pairs used by Transform. Duplicates are allowed, and a later
        /// pair for the same destination column overwrites the earlier value.
        /// </summary>
        private ArrayList fieldTrans = new ArrayList();
        /// <summary>
        /// Pairs chosen for the duplicate check, kept in the order added. bAddDup_Click caps the
        /// list at three, and bDup_Click has a case for each count from one to three.
        /// </summary>
        private ArrayList fieldDups = new ArrayList();
        /// <summary>
        /// Every row added by the last Transform, until cleared. bClearTransform deletes this list
        /// and bUpdateDestTable saves it.
        /// </summary>
        private ArrayList newRows = new ArrayList();  //26/05/2021
        private Label lStatus;
        /// <summary>
        /// Used by bUpdateDestTable_Click to call AddPatient once for each row in newRows.
        /// </summary>
        private CSqlite m_cSqlite;

        //Culture info
        //Format: LongDatePattern dddd MMMM yyyy
        //Format: ShortDatePattern dd/MM/yyyy

        public FormImportData(System.Data.DataTable sourceTable, ref System.Data.DataTable destDt, string[] dateFields, CSqlite cSqlite)
		{
            // Must run first, since every following line uses controls it creates.
            InitializeComponent();
            // Mono's DataGridView loses its rows when it keeps AllCells columns sized itself, so
            // the columns are sized once, after the table is bound.
            dgShow.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            dgShow.DataSource = sourceTable;
            dgShow.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            
            sTable = sourceTable;
            // Binding dgSn to the same table means each row Transform adds to dTable appears in
            // this grid and raises RowsAdded.
            dgSn.DataSource = destDt;
            // dTable is the caller's table, so rows added here show up there even when the dialog
            // is cancelled.
            dTable = destDt;
            dateF = dateFields;
            m_cSqlite = cSqlite;
            //Culture format event
            this.Load += new EventHandler(this.FormImportData_Load);
            // Hooked before Load, so setting SelectedIndex in Load fills lCulture at once.
            cbCulture.SelectedIndexChanged += new EventHandler(cbCulture_SelectedIndexChanged);
            // The handler acts only while bSelected is true, so rows the grid creates when it
            // first shows the bound table are not highlighted.
            dgSn.RowsAdded += new DataGridViewRowsAddedEventHandler(dgSn_RowsAdded);
            dgSn.RowsRemoved += new DataGridViewRowsRemovedEventHandler(dgSn_RowsRemoved);
        }

        private void dgSn_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
        }

        /// <summary>
        /// Selects and scrolls to each row added while bSelected is set, so the user sees where new
        /// rows landed.
        /// </summary>
        private void dgSn_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            // Only e.RowIndex is used, the first of e.RowCount rows. Each dTable.Rows.Add in
            // Transform adds a single grid row.
            if (bSelected) //27/06/2005
            {
                dgSn.Rows[e.RowIndex].Selected = true;
                // Refresh repaints for every added row because the Transform loop blocks the UI
                // thread, and the user still sees where rows arrive.
                dgSn.FirstDisplayedScrollingRowIndex = e.RowIndex;
                dgSn.Refresh();
            }
        }

        /// <summary>
        /// Shows the short and long date patterns separated by a semicolon. For en-GB the short
        /// part is dd/MM/yyyy.
        /// </summary>
        private void cbCulture_SelectedIndexChanged(object sender, EventArgs e)
        {
            CultureInfo ci;

            // The names come from Load. For example, en-US gives a short pattern of M/d/yyyy,
            // while en-GB gives dd/MM/yyyy.
            ci = new CultureInfo(cbCulture.SelectedItem.ToString()); 
            lCulture.Text = ci.DateTimeFormat.ShortDatePattern + ";" + ci.DateTimeFormat.LongDatePattern; 
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// InitializeComponent never assigns components, so this check is false and only
				// base.Dispose does work.
				if(components != null)
				{
					components.Dispose();
				}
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
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            this.bTransform = new System.Windows.Forms.Button();
            this.bMap = new System.Windows.Forms.Button();
            this.cbSource = new System.Windows.Forms.ComboBox();
            this.cbDest = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tMapResult = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.bUpdateDestTable = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.bClearMap = new System.Windows.Forms.Button();
            this.bClearTransform = new System.Windows.Forms.Button();
            this.bAutoMap = new System.Windows.Forms.Button();
            this.dgShow = new System.Windows.Forms.DataGridView();
            this.cbCulture = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lCulture = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.tCSVcount = new System.Windows.Forms.TextBox();
            this.tRecCount = new System.Windows.Forms.TextBox();
            this.tTransCount = new System.Windows.Forms.TextBox();
            this.tTotalCount = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.dgSn = new System.Windows.Forms.DataGridView();
            this.bDup = new System.Windows.Forms.Button();
            this.tDupCheckList = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.bAddDup = new System.Windows.Forms.Button();
            this.bClearDup = new System.Windows.Forms.Button();
            this.lStatus = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgShow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgSn)).BeginInit();
            this.SuspendLayout();
            // 
            // bTransform
            // 
            this.bTransform.Location = new System.Drawing.Point(300, 252);
            this.bTransform.Name = "bTransform";
            this.bTransform.Size = new System.Drawing.Size(118, 23);
            this.bTransform.TabIndex = 2;
            this.bTransform.Text = "Transform โอนข้อมูล";
            this.bTransform.Click += new EventHandler(this.bTransform_Click);
            // 
            // bMap
            // 
            this.bMap.Location = new System.Drawing.Point(732, 182);
            this.bMap.Name = "bMap";
            this.bMap.Size = new System.Drawing.Size(107, 23);
            this.bMap.TabIndex = 3;
            this.bMap.Text = "Add Map Fields list";
            this.bMap.Click += new EventHandler(this.bMap_Click);
            // 
            // cbSource
            // 
            this.cbSource.Location = new System.Drawing.Point(732, 113);
            this.cbSource.Name = "cbSource";
            this.cbSource.Size = new System.Drawing.Size(224, 21);
            this.cbSource.TabIndex = 4;
            // 
            // cbDest
            // 
            this.cbDest.Location = new System.Drawing.Point(732, 155);
            this.cbDest.Name = "cbDest";
            this.cbDest.Size = new System.Drawing.Size(224, 21);
            this.cbDest.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(732, 97);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 23);
            this.label1.TabIndex = 6;
            this.label1.Text = "Source Field";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(732, 139);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 23);
            this.label2.TabIndex = 7;
            this.label2.Text = "Destination Field";
            // 
            // tMapResult
            // 
            this.tMapResult.AcceptsReturn = true;
            this.tMapResult.Location = new System.Drawing.Point(728, 239);
            this.tMapResult.Multiline = true;
            this.tMapResult.Name = "tMapResult";
            this.tMapResult.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tMapResult.Size = new System.Drawing.Size(240, 118);
            this.tMapResult.TabIndex = 8;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(728, 213);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 23);
            this.label3.TabIndex = 9;
            this.label3.Text = "Map fields list";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // bUpdateDestTable
            // 
            this.bUpdateDestTable.Location = new System.Drawing.Point(728, 529);
            this.bUpdateDestTable.Name = "bUpdateDestTable";
            this.bUpdateDestTable.Size = new System.Drawing.Size(151, 23);
            this.bUpdateDestTable.TabIndex = 10;
            this.bUpdateDestTable.Text = "UpdateDataBaseAndExit";
            this.bUpdateDestTable.Click += new EventHandler(this.bUpdateDestTable_Click);
            // 
            // bCancel
            // 
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Location = new System.Drawing.Point(885, 529);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 23);
            this.bCancel.TabIndex = 11;
            this.bCancel.Text = "Cancel";
            // 
            // bClearMap
            // 
            this.bClearMap.Location = new System.Drawing.Point(845, 182);
            this.bClearMap.Name = "bClearMap";
            this.bClearMap.Size = new System.Drawing.Size(111, 23);
            this.bClearMap.TabIndex = 12;
            this.bClearMap.Text = "Clear Map Fields list";
            this.bClearMap.Click += new EventHandler(this.bClearMap_Click);
            // 
            // bClearTransform
            // 
            this.bClearTransform.Location = new System.Drawing.Point(520, 252);
            this.bClearTransform.Name = "bClearTransform";
            this.bClearTransform.Size = new System.Drawing.Size(167, 23);
            this.bClearTransform.TabIndex = 13;
            this.bClearTransform.Text = "ลบรายการที่ Transform ไปแล้ว";
            this.bClearTransform.Click += new EventHandler(this.bClearTransform_Click);
            // 
            // bAutoMap
            // 
            this.bAutoMap.Location = new System.Drawing.Point(845, 211);
            this.bAutoMap.Name = "bAutoMap";
            this.bAutoMap.Size = new System.Drawing.Size(111, 23);
            this.bAutoMap.TabIndex = 14;
            this.bAutoMap.Text = "AutoMap fields list";
            this.bAutoMap.Click += new EventHandler(this.bAutoMap_Click);
            // 
            // dgShow
            // 
            dataGridViewCellStyle1.NullValue = null;
            this.dgShow.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgShow.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgShow.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgShow.Location = new System.Drawing.Point(0, 0);
            this.dgShow.Name = "dgShow";
            this.dgShow.Size = new System.Drawing.Size(722, 250);
            this.dgShow.TabIndex = 15;
            // 
            // cbCulture
            // 
            this.cbCulture.FormattingEnabled = true;
            this.cbCulture.Location = new System.Drawing.Point(813, 27);
            this.cbCulture.Name = "cbCulture";
            this.cbCulture.Size = new System.Drawing.Size(143, 21);
            this.cbCulture.TabIndex = 16;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(732, 25);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(72, 36);
            this.label4.TabIndex = 17;
            this.label4.Text = "Culture เลือกประเถทวันที่";
            // 
            // lCulture
            // 
            this.lCulture.Location = new System.Drawing.Point(729, 61);
            this.lCulture.Name = "lCulture";
            this.lCulture.Size = new System.Drawing.Size(227, 21);
            this.lCulture.TabIndex = 18;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(12, 515);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 23);
            this.label5.TabIndex = 19;
            this.label5.Text = "Total CSV records";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label6.Location = new System.Drawing.Point(265, 515);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(104, 23);
            this.label6.TabIndex = 20;
            this.label6.Text = "Existing records";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(184, 538);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(185, 23);
            this.label7.TabIndex = 21;
            this.label7.Text = "Total success transform Records";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tCSVcount
            // 
            this.tCSVcount.Location = new System.Drawing.Point(118, 517);
            this.tCSVcount.Name = "tCSVcount";
            this.tCSVcount.ReadOnly = true;
            this.tCSVcount.Size = new System.Drawing.Size(62, 20);
            this.tCSVcount.TabIndex = 22;
            // 
            // tRecCount
            // 
            this.tRecCount.Location = new System.Drawing.Point(375, 517);
            this.tRecCount.Name = "tRecCount";
            this.tRecCount.ReadOnly = true;
            this.tRecCount.Size = new System.Drawing.Size(62, 20);
            this.tRecCount.TabIndex = 23;
            // 
            // tTransCount
            // 
            this.tTransCount.Location = new System.Drawing.Point(375, 540);
            this.tTransCount.Name = "tTransCount";
            this.tTransCount.ReadOnly = true;
            this.tTransCount.Size = new System.Drawing.Size(62, 20);
            this.tTransCount.TabIndex = 24;
            // 
            // tTotalCount
            // 
            this.tTotalCount.Location = new System.Drawing.Point(533, 518);
            this.tTotalCount.Name = "tTotalCount";
            this.tTotalCount.ReadOnly = true;
            this.tTotalCount.Size = new System.Drawing.Size(62, 20);
            this.tTotalCount.TabIndex = 26;
            // 
            // label8
            // 
            this.label8.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label8.Location = new System.Drawing.Point(443, 516);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(84, 23);
            this.label8.TabIndex = 25;
            this.label8.Text = "Total records";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dgSn
            // 
            this.dgSn.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgSn.Location = new System.Drawing.Point(0, 278);
            this.dgSn.Name = "dgSn";
            this.dgSn.Size = new System.Drawing.Size(722, 233);
            this.dgSn.TabIndex = 27;
            // 
            // bDup
            // 
            this.bDup.Location = new System.Drawing.Point(12, 252);
            this.bDup.Name = "bDup";
            this.bDup.Size = new System.Drawing.Size(118, 23);
            this.bDup.TabIndex = 28;
            this.bDup.Text = "ตรวจสอบข้อมูลซ้ำ";
            this.bDup.Click += new EventHandler(this.bDup_Click);
            // 
            // tDupCheckList
            // 
            this.tDupCheckList.AcceptsReturn = true;
            this.tDupCheckList.Location = new System.Drawing.Point(728, 415);
            this.tDupCheckList.Multiline = true;
            this.tDupCheckList.Name = "tDupCheckList";
            this.tDupCheckList.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tDupCheckList.Size = new System.Drawing.Size(240, 96);
            this.tDupCheckList.TabIndex = 29;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(729, 389);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(195, 23);
            this.label9.TabIndex = 30;
            this.label9.Text = "Data duplicated for field check list";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // bAddDup
            // 
            this.bAddDup.Location = new System.Drawing.Point(725, 363);
            this.bAddDup.Name = "bAddDup";
            this.bAddDup.Size = new System.Drawing.Size(151, 23);
            this.bAddDup.TabIndex = 31;
            this.bAddDup.Text = "AddSourceDupFieldsList";
            this.bAddDup.Click += new EventHandler(this.bAddDup_Click);
            // 
            // bClearDup
            // 
            this.bClearDup.Location = new System.Drawing.Point(882, 363);
            this.bClearDup.Name = "bClearDup";
            this.bClearDup.Size = new System.Drawing.Size(86, 23);
            this.bClearDup.TabIndex = 32;
            this.bClearDup.Text = "ClearDupFields";
            this.bClearDup.Click += new EventHandler(this.bClearDup_Click);
            // 
            // lStatus
            // 
            this.lStatus.ForeColor = System.Drawing.Color.Red;
            this.lStatus.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lStatus.Location = new System.Drawing.Point(463, 541);
            this.lStatus.Name = "lStatus";
            this.lStatus.Size = new System.Drawing.Size(259, 23);
            this.lStatus.TabIndex = 33;
            this.lStatus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // FormImportData
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(1558, 845);
            this.Controls.Add(this.lStatus);
            this.Controls.Add(this.bClearDup);
            this.Controls.Add(this.bAddDup);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.tDupCheckList);
            this.Controls.Add(this.bDup);
            this.Controls.Add(this.dgSn);
            this.Controls.Add(this.tTotalCount);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.tTransCount);
            this.Controls.Add(this.tRecCount);
            this.Controls.Add(this.tCSVcount);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.lCulture);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cbCulture);
            this.Controls.Add(this.dgShow);
            this.Controls.Add(this.bAutoMap);
            this.Controls.Add(this.bClearTransform);
            this.Controls.Add(this.bClearMap);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bUpdateDestTable);
            this.Controls.Add(this.tMapResult);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbDest);
            this.Controls.Add(this.cbSource);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bMap);
            this.Controls.Add(this.bTransform);
            this.Name = "FormImportData";
            this.Text = "FormImportData";
            ((System.ComponentModel.ISupportInitialize)(this.dgShow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgSn)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Copies every source row into dTable through the mapping list and records each new row in
        /// newRows.
        /// </summary>
        private void bTransform_Click(object sender, EventArgs e)
        {
            // With no mapping, the method returns before touching newRows or dTable.
            if (fieldTrans.Count == 0)
            {
                MessageBox.Show("ยังไม่เลือก Map Fields\nคุณสามารถเลือก AutoMap fields list เพื่อความสะดวก ถ้าชื่อฟิลด์ตรงกันหมด");
                return;
            }
            // The cursor is restored at the end whether or not the loop throws, because the catch
            // handles every Exception.
            this.Cursor = Cursors.WaitCursor;
            // A new Transform replaces the rows of the last one, so each source row is saved once.
            foreach (DataRow drDel in this.newRows)
            {
                // Rows from the last click are still in the Added state, so Delete removes them
                // from dTable instead of marking them.
                drDel.Delete();
            }
            this.newRows.Clear();

            CultureInfo ci;
            // Built once per click and used for every date cell. Load selects en-GB, so
            // SelectedItem is set here.
            ci = new CultureInfo(cbCulture.SelectedItem.ToString());
            // Counts rows added in this click. If a later row throws, it still holds the rows
            // already added, and that is the figure shown afterwards.
            int recCount = 0;
            //add assign data to dtable
            bSelected = true; //27/06/2005
            try
            {
                DateTime dt;
                // Summed over all rows, so a table of 10 rows with two bad date columns each gives
                // 20.
                int count = 0;
                string yearStr = "";
                foreach (DataRow dr in this.sTable.Rows)
                {
                    // A new row starts with each column's default value, so destination columns
                    // with no mapping keep their defaults.
                    DataRow newRow = this.dTable.NewRow();

                    //map field [source]->[dest]
                    foreach (mapField mp in fieldTrans)
                    {
                        //check f field un dateF
                        bool bDateFound = false;
                        // Scanned again for every mapping of every row. If dateF were null, the
                        // foreach would throw on the first mapping, and the catch would report it
                        // with no rows added.
                        foreach (string fd in this.dateF)
                        {
                            if (mp.destField == fd)
                            {
                                bDateFound = true; //found field is date
                                break;
                            }
                        }
                        // Date columns are reparsed with the chosen culture rather than copied, so
                        // the day/month order and calendar of the source text are honoured.
                        if (bDateFound) //format date again
                        {
                            // Under th-TH the year is read in the Buddhist era, so "15/03/2530"
                            // becomes 1987, while "15/03/1987" becomes 1444 and trips the check
                            // below. Empty or unparsable text throws, which ends the loop but
                            // keeps the rows already added.
                            dt = Convert.ToDateTime(dr[mp.sourceField].ToString(), ci);
                            // The message asks for Buddhist-era years, so a year this low is taken
                            // as a wrong culture. count counts offending date cells, not rows, and
                            // yearStr keeps only the last year for the message.
                            if (dt.Year < 1891)
                            {
                                count++;
                                yearStr = dt.Year.ToString();
                            }

                            // Stored as text in the current thread culture, not the chosen one.
                            // AddPatient later receives this string.
                            newRow[mp.destField] = dt.ToShortDateString(); //ok
                        }
                        else
                        {
                            // Non-date values are copied as objects. If a value cannot be
                            // converted to the destination column's type, the setter throws and
                            // the catch ends the loop.
                            newRow[mp.destField] = dr[mp.sourceField];
                        }
                    }  //foreach mapfield

                    //new record
                    recCount++;
                    // tTransCount shows this click's count, which is what newRows holds.
                    dTable.Rows.Add(newRow);
                    // Recorded only after Rows.Add succeeds, so newRows holds exactly the rows
                    // that entered dTable. If Add throws on a constraint, that row is in neither.
                    this.newRows.Add(newRow);
                }//foreach

                // Only a warning: rows with low years stay in dTable and newRows until the user
                // clears them or runs Transform again.
                if (count > 0)
                {
                    MessageBox.Show("มีข้อมูลวันที่ จำนวนทั้งสิ้น=" + count.ToString() + "คอลัมน์ ที่มีค่า ปี = " + yearStr +" ซึ่งผิดปกติ\r\n ท่านกำหนด Culture ผิดครับ\r\nกรุณาเลือก Culture ใหม่ครับ ปีจะต้องเป็น พ.ศ. เท่านั้น");
                }
                
            }
            catch (Exception er)
            {
                // Source rows after the failing one are skipped, and rows added before it stay in
                // dTable and newRows.
                MessageBox.Show(er.Message);
            }
            tTransCount.Text = recCount.ToString();
            tTotalCount.Text = this.dTable.Rows.Count.ToString(); 
            // Placed after the catch so highlighting is switched off even when the loop ends in an
            // exception.
            bSelected = false; //27/06/2005    
            this.Cursor = Cursors.Default;
    }

        private void bMap_Click(object sender, EventArgs e)
        {
            // Unlike bAddDup_Click, a missing choice ends the click without any message.
            if (cbSource.SelectedItem == null || cbDest.SelectedItem == null)
                return;
            // Choosing Name as source and firstName as destination appends the line
            // Name->firstName to tMapResult and adds one pair to fieldTrans.
            mapField mp = new mapField(cbSource.SelectedItem.ToString(), cbDest.SelectedItem.ToString());
            this.fieldTrans.Add(mp);
            this.tMapResult.Text += mp.sourceField + "->" + mp.destField + "\r\n";
        }

        private void FormImportData_Load(object sender, EventArgs e)
        {
            // Items are added without clearing the combo box, which relies on Load firing once per
            // form.
            foreach (DataColumn dc in this.sTable.Columns)
            {
                cbSource.Items.Add(dc.ColumnName);
            }
            foreach (DataColumn dc in this.dTable.Columns)
            {
                cbDest.Items.Add(dc.ColumnName);
            }
            //en-GB
            //Format: dd/MM/yyyy
            cbCulture.Items.Add("en-GB"); //dd/mm/yyyy
            //en-US
            //Format: MM/dd/yyyy
            cbCulture.Items.Add("en-US");
            //th-TH
            cbCulture.Items.Add("th-TH");

            // Selecting en-GB here fires cbCulture_SelectedIndexChanged, so the pattern label is
            // filled before any Transform.
            cbCulture.SelectedIndex = 0;
            // tCSVcount and tRecCount keep their load-time values. Transform and ClearTransform
            // update only tTransCount and tTotalCount.
            tCSVcount.Text = this.sTable.Rows.Count.ToString();
            tRecCount.Text = this.dTable.Rows.Count.ToString();
            // Starting at "0" lets the duplicate check run and blocks saving until a Transform
            // succeeds in adding rows.
            tTransCount.Text = "0";
            tTotalCount.Text = this.dTable.Rows.Count.ToString();
        }

        private void bClearTransform_Click(object sender, EventArgs e)
        {
            // The prompt is shown even when newRows is empty. Only No returns early, and Yes goes
            // on to delete.
            if(MessageBox.Show("มีรายการจำนวน " + newRows.Count.ToString() + " "  +  "ที่ต้องการลบออกไฟ", "WARNING", MessageBoxButtons.YesNo)==DialogResult.No)
            {
                return;
            }
            foreach (DataRow drDel in newRows)
            {
                // Rows still in the Added state are removed from dTable outright by Delete, so the
                // total count drops.
                drDel.Delete();
            }
            // Emptying the list means a later Transform or save does not touch the deleted rows
            // again.
            newRows.Clear();
            // Setting "0" turns the duplicate check back on and blocks saving again.
            tTransCount.Text = "0";
            tTotalCount.Text = this.dTable.Rows.Count.ToString();
        }

        private void bClearMap_Click(object sender, EventArgs e)
        {
            // Clears only the mapping. Rows already transformed stay in dTable and newRows.
            tMapResult.Text = "";
            fieldTrans.Clear();
        }

        private void bAutoMap_Click(object sender, EventArgs e)
        {
            try
            {
                // Each source column is compared with each destination column. For example, source
                // columns HN and Name against destination columns HN and firstName add only
                // HN->HN.
                foreach (DataColumn dc in this.sTable.Columns)
                {
                    foreach (DataColumn dd in this.dTable.Columns)
                    {
                        // Exact, case-sensitive name match. Clicking twice adds every pair again.
                        if (dd.ColumnName == dc.ColumnName)
                        {
                            mapField mp2 = new mapField(dc.ColumnName, dd.ColumnName);
                            fieldTrans.Add(mp2);
                            this.tMapResult.Text += mp2.sourceField + "->" + mp2.destField + "\r\n";
                        }
                    }
                }
            }
            catch (Exception er)
            {
                // The loops only read names and add to a list, so errors here are reported and any
                // pairs added before the error remain.
                MessageBox.Show(er.Message);
            }
        }

        /// <summary>
        /// Highlights source and destination rows whose chosen fields all match.
        /// </summary>
        private void bDup_Click(object sender, EventArgs e)
        {
            // Runs only before any Transform, since transformed rows in dTable would match their
            // own source rows.
            if (tTransCount.Text != "0")
            {
                MessageBox.Show("ท่านได้ทำการโอนข้อมูลแล้ว (Transform) ดังนั้นไม่มีประโยชน์ที่จะตรวจข้อมูลซ้ำ\r\n" +
		        "การตรวจข้อมูลซ้ำ ควรจะทำก่อนการโอนข้อมูล เพื่อตรวจสอบว่าข้อมูลที่จะโอน ซ้ำกับข้อมูลเดิมหรือไม่");
                return;
            }
            // Stops with a prompt before the cursor changes or any selection is cleared.
            if (fieldDups.Count == 0)
            {
                MessageBox.Show("ท่านยังไม่กำหนดรายการฟิลด์ที่ต้องการตรวจสอบ");
                return;
            }
            this.Cursor = Cursors.WaitCursor;
            bSelected = true; //27/06/2005
            // Both selections are cleared first because the match count at the end is read from
            // dgShow.SelectedRows.
            dgShow.ClearSelection();
            dgSn.ClearSelection();
            try
            {
                // rw and colNo are table row indexes used as grid row indexes. This holds only
                // while neither grid is sorted or filtered.
                int rw = 0;
                foreach (DataRow dr in sTable.Rows)
                {
                    int colNo = 0;
                    // Every source row is compared with every live destination row. For example,
                    // 500 source rows against 2,000 destination rows make one million comparisons,
                    // all on the UI thread.
                    foreach (DataRow drd in dTable.Rows)
                    {
                        // A row deleted in the grid is still in the table but not in the grid.
                        if (drd.RowState == DataRowState.Deleted)
                            continue;
                        // bAddDup_Click allows one to three fields.
                        switch (fieldDups.Count)
                        {
                            // Both sides are strings, so the non-short-circuit & gives the same
                            // result as &&. For example, " 123 " in the source and "123" in the
                            // destination match after Trim.
                            case 1:
                                {
                                    // Values are compared as trimmed text, and an empty source
                                    // value never counts as a match.
                                    if (dr[((mapField)fieldDups[0]).sourceField].ToString().Trim() == drd[((mapField)fieldDups[0]).destField].ToString().Trim() &
                                         ((dr[((mapField)fieldDups[0]).sourceField].ToString().Trim() != ""))
                                       )
                                    { //highlight row same with sentence
                                        // Selections add up across matches, and the view scrolls
                                        // to each one, so after the loop it rests on the last
                                        // match found.
                                        dgShow.Rows[rw].Selected = true;
                                        dgShow.FirstDisplayedScrollingRowIndex = rw;
                                        dgShow.Refresh();
                                        dgSn.Rows[colNo].Selected = true;
                                        dgSn.FirstDisplayedScrollingRowIndex = colNo;
                                        dgSn.Refresh();
                                    }
                                }
                                break;
                            // Every listed pair must match, and every source value must be
                            // non-empty. For example, with firstName and LastName, a row whose
                            // LastName is blank never matches.
                            case 2:
                                {
                                    if (dr[((mapField)fieldDups[0]).sourceField].ToString().Trim() == drd[((mapField)fieldDups[0]).destField].ToString().Trim() &
                                        dr[((mapField)fieldDups[1]).sourceField].ToString().Trim() == drd[((mapField)fieldDups[1]).destField].ToString().Trim() &
                                        ((dr[((mapField)fieldDups[0]).sourceField].ToString().Trim() != "")) &
                                        ((dr[((mapField)fieldDups[1]).sourceField].ToString().Trim() != ""))
                                       )
                                    { //highlight row same with sentence
                                        dgShow.Rows[rw].Selected = true;
                                        dgShow.FirstDisplayedScrollingRowIndex = rw;
                                        dgShow.Refresh();
                                        dgSn.Rows[colNo].Selected = true;
                                        dgSn.FirstDisplayedScrollingRowIndex = colNo;
                                        dgSn.Refresh();
                                    }
                                }
                                break;
                            // The same rule as the two-field case, extended to the third pair.
                            case 3:
                                {
                                    if 
                                        (dr[((mapField)fieldDups[0]).sourceField].ToString().Trim() == drd[((mapField)fieldDups[0]).destField].ToString().Trim() &
                                            dr[((mapField)fieldDups[1]).sourceField].ToString().Trim() == drd[((mapField)fieldDups[1]).destField].ToString().Trim() &
                                            dr[((mapField)fieldDups[2]).sourceField].ToString().Trim() == drd[((mapField)fieldDups[2]).destField].ToString().Trim() &
                                            
                                            ((dr[((mapField)fieldDups[0]).sourceField].ToString().Trim() != "")) &
                                            ((dr[((mapField)fieldDups[1]).sourceField].ToString().Trim() != "")) &
                                             ((dr[((mapField)fieldDups[2]).sourceField].ToString().Trim() != ""))
                                        
                                       )
                                    { //highlight row same with sentence
                                        dgShow.Rows[rw].Selected = true;
                                        dgShow.FirstDisplayedScrollingRowIndex = rw;
                                        dgShow.Refresh();
                                        dgSn.Rows[colNo].Selected = true;
                                        dgSn.FirstDisplayedScrollingRowIndex = colNo;
                                        dgSn.Refresh();
                                    }
                                }
                                break;
                        }
                        // Incremented only for rows not skipped as deleted, so it keeps step with
                        // the rows the grid shows.
                        colNo++;
                    }
                    rw++;
                }
                
                // Counts source rows with at least one match, not matching pairs.
                if (dgShow.SelectedRows.Count > 0)
                {
                    // A source row that matches several destination rows is selected once, so it
                    // counts once here.
                    MessageBox.Show("มีข้อมูลซ้ำจำนวนทั้งสิ้น =" + dgShow.SelectedRows.Count.ToString() + " ตามแถบสีที่เลือกไว้");
                }
                else
                {
                    MessageBox.Show("ไม่มีข้อมูลซ้ำกัน");
                }
            }
            catch (Exception er)
            {
                // Selections made before the error stay visible, but no count message appears.
                MessageBox.Show(er.Message);
            }
            // Reset after the catch, so later rows added to dgSn are not highlighted.
            bSelected = false; //27/06/2005
            this.Cursor = Cursors.Default;
        }

        private void bAddDup_Click(object sender, EventArgs e)
        {
            mapField fl;
            try
            {
                // SelectedItem is null when nothing is chosen, and the catch turns that into a
                // prompt.
                fl = new mapField(cbSource.SelectedItem.ToString(), cbDest.SelectedItem.ToString());
            }
            catch
            {
                MessageBox.Show("ท่านได้เลือกรายการทั้งใน Source Field และ Destination Field เพื่อตรวจสอบข้อมูลซ้ำ");
                return;
            }
            // Checked after the pair is built, so a fourth pick with both boxes chosen gets the
            // cap message and the list stays at three.
            if (fieldDups.Count == 3)
            {
                MessageBox.Show("เลือกตรวจสอบข้อมูลซ้ำได้สูงสุด 3 ฟิลด์");
                return;
            }
            // A pair already in the list is not rejected, and a repeat uses up one of the three
            // slots.
            fieldDups.Add(fl);
            // Only the first entry lacks the " and " prefix, so two entries read as
            // CheckDupFieldA->B followed by and CheckDupFieldC->D.
            if (fieldDups.Count == 1)
            {
                tDupCheckList.Text += "CheckDupField" + fl.sourceField + "->" + fl.destField + "\r\n";
            }
            else
            {
                tDupCheckList.Text += " and CheckDupField" + fl.sourceField + "->" + fl.destField + "\r\n";
            }
        }

        private void bClearDup_Click(object sender, EventArgs e)
        {
            tDupCheckList.Text = "";
            // After clearing, bDup refuses to run until at least one field pair is added again.
            fieldDups.Clear();
        }

        /// <summary>
        /// Pair of column names: the source in sTable and the destination in dTable.
        /// </summary>
        public struct mapField //map field data
        {
            /// <summary>
            /// Instances are stored boxed in ArrayLists, so each cast reads a copy. Changing a
            /// field of that copy would not change the stored entry.
            /// </summary>
            public string sourceField;
            public string destField;
            public mapField(string source, string dest)
            {
                sourceField=source;
                destField=dest;
            }
        }

        /// <summary>
        /// Saves every row in newRows through AddPatient, one at a time, and closes with OK when
        /// done.
        /// </summary>
        private void bUpdateDestTable_Click(object sender, EventArgs e)
        {
            // The last Transform count is the number of rows in newRows.
            if (tTransCount.Text == "0")
            {
                // tTransCount reads "0" after Load, after a clear, or when a Transform added
                // nothing.
                MessageBox.Show("ยังไม่มีรายการข้อมูลคนไข้ที่เพิ่มเข้ามาในระบบ เพื่อบันทึกลง SQLite");
                return;
            }
            if (MessageBox.Show("ท่านแน่ใจว่าจะเพิ่มรายการข้อมูลคนไข้จำนวน: " + tTransCount.Text + " รายการ เพื่อเก็บลง SQLite?","WARNING",MessageBoxButtons.YesNo) == DialogResult.No) 
            {
                return;
            }
            // Saves are not undone when a later row fails, so this count is what stays in the
            // database.
            int recInDb = 0;
            // Fixed before the loop, so progress reads, for example, 3/10 after the third of ten
            // rows.
            string totalStr = newRows.Count.ToString();

            try
            {
                foreach (DataRow dr in newRows)
                {
                    // Requires destination columns Initial, firstName, LastName, BirthDate and HN.
                    // recInDb sums whatever AddPatient returns.
                    recInDb += m_cSqlite.AddPatient(dr["Initial"].ToString(), 
                        dr["firstName"].ToString(), dr["LastName"].ToString(), dr["BirthDate"].ToString(), dr["HN"].ToString());
                    // Refresh repaints the label at once, since the loop blocks the UI thread
                    // until every row is sent.
                    lStatus.Text = "สถานะการบันทึก:" + recInDb.ToString() + "/" + totalStr;
                    lStatus.Refresh();
                }
                MessageBox.Show("ได้บันทึกรายการคนไข้จำนวน: " + recInDb.ToString() + " รายการ เสร็จเรียบร้อยแล้ว");
                lStatus.Text = "";
                // The caller receives OK only after every row in newRows was passed to AddPatient
                // without an exception.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch(Exception er) { 
                 // The raw exception text is shown first, and the messages below are added to it.
                 MessageBox.Show(er.Message);
                // An error naming IX_Patient gets an extra message about a repeated first and last
                // name.
                if (er.Message.Contains("IX_Patient"))
                {
                    MessageBox.Show("ไม่สามารถบันทึกได้ เนื่องจากมี FirstName และ LastName ซ้ำกับข้อมูลเดิมในไฟล์ฐานข้อมูล");
                }
                // Rows saved before the failure stay saved and later rows are not tried. If any
                // were saved, the dialog still returns OK.
                if (recInDb > 0)
                {
                    MessageBox.Show("แต่ระบบสามารถเพิ่มรายการคนไข้ได้สำเร็จ เป็นจำนวน: " + recInDb.ToString());
                    lStatus.Text = "";
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }
    } //end form class
} //end namespace
