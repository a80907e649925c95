/*
 * Runs EvriVia through Program.Run with a command and its arguments, answers each dialog from a
 * handler set up before the run, and checks the rows CSqlite then finds in EvriVia.db. The
 * database beside the application is deleted before every test, so IDs start at 1 and only rows
 * added through Db() beforehand exist. Console output and errors go to one StringWriter for the
 * whole test, so the usage text and the seconds printed by the video command can be compared.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ClassSqlite;
using Xunit;

namespace EvriVia.Tests
{
    /// <summary>
    /// The program's start and the dialogs of EvriVia, driven as a user drives them.
    /// </summary>
    public class EvriViaTests : IDisposable
    {
        /// <summary>
        /// Deleted in the constructor; each test builds its own data in it.
        /// </summary>
        static readonly string dbFile = Path.Combine(Application.StartupPath, "EvriVia.db");
        readonly string temp = Path.Combine(Path.GetTempPath(), "evrivia-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The real writers are kept so Dispose can put them back; otherwise later output would
        /// keep going into this instance's StringWriter.
        /// </summary>
        readonly TextWriter stdout = Console.Out, stderr = Console.Error;
        readonly StringWriter output = new StringWriter();

        public EvriViaTests()
        {
            Ui.Reset();
            File.Delete(dbFile);
            Directory.CreateDirectory(temp);
            Console.SetOut(output);
            Console.SetError(output);
        }

        public void Dispose()
        {
            Console.SetOut(stdout);
            Console.SetError(stderr);
            Environment.SetEnvironmentVariable("FOOTSTRAMP_DEVICES", null);
            Directory.Delete(temp, true);
            Ui.Check();
        }

        static CSqlite Db()
        {
            // A new CSqlite on the same file per call, so each assertion reads the file as it is
            // after the run.
            return new CSqlite(dbFile);
        }

        static void Fill(Form f, string initial, string first, string last, string hn = null)
        {
            Ui.Get<ComboBox>(f, "comboInitial").Text = initial;
            Ui.Get<TextBox>(f, "tFirstName").Text = first;
            Ui.Get<TextBox>(f, "tLastName").Text = last;
            // A null hn leaves the HN box as the form set it; the physician form is filled without
            // one.
            if (hn != null) Ui.Get<TextBox>(f, "tHN").Text = hn;
        }

        [Fact]
        public void UnknownCommandOrMissingArgumentPrintsUsageAndFails()
        {
            // An unknown command, editpatient without its ID and no command at all each return 1.
            Assert.Equal(1, Program.Run(new[] { "nonsense" }));
            Assert.Equal(1, Program.Run(new[] { "editpatient" }));
            Assert.Equal(1, Program.Run(new string[0]));
            Assert.Contains("capture PREFIX HN SECONDS [FOOTDEVICE]", output.ToString());
        }

        /// <summary>
        /// Ms. is typed, not picked, so saving the patient also adds it to the patient initials
        /// table. The stored birth date must parse back to the same day.
        /// </summary>
        [Fact]
        public void AddPatientSavesTheRowAndATypedInitial()
        {
            DateTime birth = new DateTime(1980, 5, 17);
            Ui.Then<FormAddEditPatient>(f =>
            {
                Fill(f, "Ms.", "Suda", "Dee", "HN1");
                Ui.Get<DateTimePicker>(f, "dBirthDate").Value = birth;
                Ui.Click(f, "bOK");
            });
            Assert.Equal(0, Program.Run(new[] { "addpatient" }));

            Assert.True(Ui.Said("Add Patient Table: 1 Rows"));
            Assert.True(Ui.Said("Add New Initial for Patient: 1"));
            DataRow row = Db().LoadPatientID(1).Rows[0];
            Assert.Equal(new object[] { "Ms.", "Suda", "Dee", "HN1" }, new[] { row["Initial"], row["FirstName"], row["LastName"], row["HN"] });
            Assert.Equal(birth, Convert.ToDateTime(row["BirthDate"].ToString()));
            Assert.Equal("Ms.", Db().LoadInitialPat().Rows[0]["Initial"]);
        }

        [Fact]
        public void AddPatientRefusesAnEmptyHnAndWarnsOfDuplicates()
        {
            // Patient 1 already holds HN1 and this first and last name, so both later saves in the
            // dialog break a UNIQUE rule.
            Db().AddPatient("Mr.", "Somchai", "Jaidee", "01/01/1970", "HN1");
            DialogResult result = DialogResult.None;
            Ui.Then<FormAddEditPatient>(f =>
            {
                Fill(f, "Mr.", "Other", "Name", "");
                Ui.Click(f, "bOK");                         // empty HN: refused
                Ui.Get<TextBox>(f, "tHN").Text = "HN1";
                Ui.Click(f, "bOK");                         // same HN: UNIQUE, Retry keeps the dialog
                Assert.True(f.Visible);
                Fill(f, "Mr.", "Somchai", "Jaidee", "HN2");
                Ui.Click(f, "bOK");                         // same first and last name: UNIQUE, Cancel closes
            });
            // The three answers are used in order: OK to the empty-HN message, Retry to the first
            // duplicate warning and Cancel to the second.
            Ui.ThenMessage(DialogResult.OK);
            Ui.ThenMessage(DialogResult.Retry);
            Ui.ThenMessage(DialogResult.Cancel);
            using (FormAddEditPatient form = new FormAddEditPatient(true, 0, Db()))
                result = form.ShowDialog();

            // Cancel on the warning closes the dialog with Cancel, and the initial typed for the
            // refused rows is never stored.
            Assert.Equal(DialogResult.Cancel, result);
            Assert.True(Ui.Said("คุณจะต้องกรอกเลขที่ HN"));
            Assert.Equal(2, Ui.Messages.Count(m => m.StartsWith("WARNING") && m.Contains("ข้อมูลซ้ำกันไม่ได้")));
            Assert.Equal(1, Db().LoadPatientID(1).Rows.Count);
            Assert.Equal(0, Db().LoadPatientID(2).Rows.Count);
            Assert.Equal(0, Db().LoadInitialPat().Rows.Count);
        }

        [Fact]
        public void EditPatientShowsTheRowAndSavesIt()
        {
            DateTime birth = new DateTime(1975, 12, 3);
            // The birth date is stored as the current culture's short date, which the form must
            // parse back to the same day.
            Db().AddPatient("Mr.", "Somchai", "Jaidee", birth.ToShortDateString(), "HN1");
            // Mr. is already listed, so the combo selects index 0 and the edit adds no initial.
            Db().AddInitialPat("Mr.");
            Ui.Then<FormAddEditPatient>(f =>
            {
                Assert.Equal("Mr.", Ui.Get<ComboBox>(f, "comboInitial").Text);
                Assert.Equal(0, Ui.Get<ComboBox>(f, "comboInitial").SelectedIndex);
                Assert.Equal("Jaidee", Ui.Get<TextBox>(f, "tLastName").Text);
                Assert.Equal("HN1", Ui.Get<TextBox>(f, "tHN").Text);
                Assert.Equal(birth, Ui.Get<DateTimePicker>(f, "dBirthDate").Value.Date);
                Ui.Get<TextBox>(f, "tFirstName").Text = "Somsak";
                Ui.Click(f, "bOK");
            });
            Program.Run(new[] { "editpatient", "1" });

            Assert.True(Ui.Said("Update Patient Table: 1 Rows"));
            Assert.False(Ui.Said("Add New Initial"));
            Assert.Equal("Somsak", Db().LoadPatientID(1).Rows[0]["FirstName"]);

            // ID 7 does not exist, and this is reported.
            Program.Run(new[] { "editpatient", "7" });
            Assert.True(Ui.Said("There is no Patient to edit"));
        }

        [Fact]
        public void EditPatientDeletesTheRow()
        {
            Db().AddPatient("Mr.", "Somchai", "Jaidee", "01/01/1970", "HN1");
            Ui.Then<FormAddEditPatient>(f => Ui.Click(f, "bDelete"));
            Program.Run(new[] { "editpatient", "1" });

            Assert.True(Ui.Said("Delete Patient: 1"));
            Assert.Equal(0, Db().LoadPatientID(1).Rows.Count);
        }

        [Fact]
        public void ImportReadsTheCsvTransformsDatesAndSavesEveryRow()
        {
            string csv = Path.Combine(temp, "patients.csv");
            // The CSV is written in code page 874 so the Thai text survives. The first row's year
            // 2530 is read by th-TH as 1987, as the assertions further down show.
            File.WriteAllText(csv, "Initial,FirstName,LastName,BirthDate,HN\nนาง,สมศรี,ใจดี,15/03/2530,HN10\nMr.,John,Smith,01/02/2500,HN11\n",
                Encoding.GetEncoding(874));
            DialogResult result = DialogResult.None;
            Ui.Then<FormAddEditPatient>(f =>
            {
                Ui.Get<OpenFileDialog>(f, "openFileDialog1").FileName = csv;
                Ui.Click(f, "bImport");
                result = f.DialogResult;
            });
            // Handles the form whose type name is DialogForm by clicking its button labelled Open,
            // and declines every other form.
            Ui.Then(f =>
            {
                if (f.GetType().Name != "DialogForm") return false;
                f.Controls.OfType<Button>().First(b => b.Text.Contains("Open")).PerformClick();
                return true;
            });
            Ui.Then<FormImportData>(f =>
            {
                Assert.Equal("2", Ui.Get<TextBox>(f, "tCSVcount").Text);
                Ui.Click(f, "bMap");                        // no field chosen: nothing mapped
                Assert.Equal("", Ui.Get<TextBox>(f, "tMapResult").Text);
                Ui.Click(f, "bAutoMap");
                Assert.Equal(5, Ui.Get<TextBox>(f, "tMapResult").Lines.Count(l => l.Contains("->")));
                Ui.Click(f, "bTransform");                  // en-GB reads 2530 as a year of the Christian era: fine
                Ui.Click(f, "bClearTransform");             // Yes: the transformed rows go
                Ui.Get<ComboBox>(f, "cbCulture").SelectedItem = "th-TH";
                Assert.StartsWith("d/M/yyyy", Ui.Get<Label>(f, "lCulture").Text);
                Ui.Click(f, "bTransform");
                Ui.Click(f, "bTransform");                  // replaces the rows of the first click
                Assert.Equal("2", Ui.Get<TextBox>(f, "tTransCount").Text);
                Ui.Click(f, "bUpdateDestTable");
            });
            Ui.ThenMessage(DialogResult.Yes);   // clear the transformed rows
            Ui.ThenMessage(DialogResult.Yes);   // save them
            Program.Run(new[] { "addpatient" });

            // The add dialog closes with OK once the import has saved its rows.
            Assert.Equal(DialogResult.OK, result);
            Assert.True(Ui.Said("ได้บันทึกรายการคนไข้จำนวน: 2"));
            DataRow first = Db().LoadPatientID(1).Rows[0];
            Assert.Equal("สมศรี", first["FirstName"]);
            Assert.Equal(new DateTime(1987, 3, 15), Convert.ToDateTime(first["BirthDate"].ToString()));
            Assert.Equal("HN11", Db().LoadPatientID(2).Rows[0]["HN"]);
            // Only two rows were saved; the rows removed by bClearTransform did not add a third.
            Assert.Equal(0, Db().LoadPatientID(3).Rows.Count);    // the cleared rows were not saved
        }

        /// <summary>
        /// The first source row matches the existing patient on both first and last name, so the
        /// duplicate check counts 1. Under th-TH, 543 years are taken off, which puts both 1957 and
        /// 1958 below 1891. The report counts 2 and quotes 1415, that is 1958 - 543.
        /// </summary>
        [Fact]
        public void ImportTransformReportsYearsBefore1891AndDuplicateCheckCountsRows()
        {
            Db().AddPatient("Mr.", "John", "Smith", "01/01/1970", "HN11");
            DataTable source = new DataTable();
            foreach (string c in new[] { "FirstName", "LastName", "BirthDate" }) source.Columns.Add(c);
            source.Rows.Add("John", "Smith", "01/02/1957");
            source.Rows.Add("Jane", "Smith", "02/02/1958");
            // No patient has ID 0, so this gives the patient table's columns with no rows as the
            // destination.
            DataTable dest = Db().LoadPatientID(0);
            using (FormImportData f = Ui.Show(new FormImportData(source, ref dest, new[] { "BirthDate" }, Db())))
            {
                foreach (string field in new[] { "FirstName", "LastName" })
                {
                    Ui.Get<ComboBox>(f, "cbSource").SelectedItem = field;
                    Ui.Get<ComboBox>(f, "cbDest").SelectedItem = field;
                    Ui.Click(f, "bAddDup");
                }
                Ui.Click(f, "bDup");
                Assert.True(Ui.Said("มีข้อมูลซ้ำจำนวนทั้งสิ้น =1"));

                // A third field is listed, a fourth refused, and the check still finds the row.
                foreach (string field in new[] { "FirstName", "LastName" })
                {
                    Ui.Get<ComboBox>(f, "cbSource").SelectedItem = field;
                    Ui.Get<ComboBox>(f, "cbDest").SelectedItem = field;
                    Ui.Click(f, "bAddDup");
                }
                // The third pair is appended after and; the fourth is refused by the three-field
                // limit.
                Assert.EndsWith(" and CheckDupFieldFirstName->FirstName\r\n", Ui.Get<TextBox>(f, "tDupCheckList").Text);
                Assert.True(Ui.Said("เลือกตรวจสอบข้อมูลซ้ำได้สูงสุด 3 ฟิลด์"));
                Ui.Click(f, "bDup");
                Assert.Equal(2, Ui.Messages.Count(m => m.Contains("มีข้อมูลซ้ำจำนวนทั้งสิ้น =1")));

                Ui.Click(f, "bAutoMap");
                Ui.Get<ComboBox>(f, "cbCulture").SelectedItem = "th-TH";
                Ui.Click(f, "bTransform");
                Assert.True(Ui.Said("มีข้อมูลวันที่ จำนวนทั้งสิ้น=2คอลัมน์ ที่มีค่า ปี = 1415"));
                Assert.Equal("3", Ui.Get<TextBox>(f, "tTotalCount").Text);
                f.Close();
            }
        }

        [Fact]
        public void AddPhysicianSavesATypedInitialAndRefusesARepeatedName()
        {
            // Dr. is typed, so it is also added to the doctor initials table.
            Ui.Then<FormEditPhysician>(f => { Fill(f, "Dr.", "Anan", "Srisuk"); Ui.Click(f, "bOK"); });
            Program.Run(new[] { "addphysician" });
            Assert.True(Ui.Said("Add Physician Table: 1 Rows"));
            Assert.True(Ui.Said("Add New Initial for Doctor: 1"));
            Assert.Equal("Dr.", Db().LoadInitialDoc().Rows[0]["Initial"]);

            Ui.Messages.Clear();
            Ui.Then<FormEditPhysician>(f =>
            {
                Fill(f, "Dr.", "Anan", "Srisuk");
                Ui.Click(f, "bOK");
                // A repeated name keeps the dialog open, and Cancel then ends it without adding a
                // second initial.
                Assert.True(f.Visible);
                Ui.Click(f, "bCancel");
            });
            Program.Run(new[] { "addphysician" });
            Assert.True(Ui.Said("ชื่อ และนามสกุล ที่กรอกนั้นมีอยู่ในระบบข้อมูล"));
            Assert.Equal(1, Db().LoadInitialDoc().Rows.Count);

            // A listed title typed into the box, not picked from the list, is not added again.
            Ui.Then<FormEditPhysician>(f =>
            {
                // SelectedIndex -1 clears the pick and the text goes into the combo's inner
                // textbox_ctrl, so the title counts as typed. It equals the listed Dr., so it is
                // saved on the physician but not listed again.
                ComboBox initial = Ui.Get<ComboBox>(f, "comboInitial");
                initial.SelectedIndex = -1;
                Ui.Get<TextBox>(initial, "textbox_ctrl").Text = "Dr.";
                Ui.Get<TextBox>(f, "tFirstName").Text = "Boon";
                Ui.Click(f, "bOK");
            });
            Program.Run(new[] { "addphysician" });
            Assert.Equal("Dr.", Db().LoadPhysicianID(2).Rows[0]["Initial"]);
            Assert.Equal(1, Db().LoadInitialDoc().Rows.Count);
        }

        [Fact]
        public void EditPhysicianShowsTheRowAndUpdatesIt()
        {
            Db().AddPhysician("Dr.", "Anan", "Srisuk");
            Ui.Then<FormEditPhysician>(f =>
            {
                Assert.Equal("Dr.", Ui.Get<ComboBox>(f, "comboInitial").Text);
                Assert.Equal("Srisuk", Ui.Get<TextBox>(f, "tLastName").Text);
                Ui.Get<TextBox>(f, "tFirstName").Text = "Arun";
                Ui.Click(f, "bOK");
            });
            Program.Run(new[] { "editphysician", "1" });
            Assert.True(Ui.Said("Update Physician Table: 1 Rows"));
            Assert.Equal("Arun", Db().LoadPhysicianID(1).Rows[0]["FirstName"]);

            // ID 5 does not exist, and this is reported.
            Program.Run(new[] { "editphysician", "5" });
            Assert.True(Ui.Said("There is not physician to edit"));
        }

        [Fact]
        public void VideoKeepsTimesFrom10To3600AndShows60Otherwise()
        {
            // Each run prints its seconds on one line: 3600 is kept, while 9 is below 10 and gives
            // 60.
            Ui.Then<FormEditVideo>(f => Ui.Click(f, "button1"));
            Program.Run(new[] { "video", "3600" });
            Ui.Then<FormEditVideo>(f => Ui.Click(f, "button1"));
            Program.Run(new[] { "video", "9" });
            Assert.Equal("3600\n60\n", output.ToString().Replace("\r", ""));
        }

        [Fact]
        public void ReportsListsThePatientsReportsAndDeletesTheSelected()
        {
            // The test never creates this folder; the files are written inside the handler, after
            // the browser is open.
            string folder = Path.Combine(temp, "reports");
            ListView list = null;
            Ui.Then<FormHisReportBrowser>(f =>
            {
                File.WriteAllText(Path.Combine(folder, "ReportLog123_2024-01-02-03-04-05-4.pdf"), "");
                File.WriteAllText(Path.Combine(folder, "ReportLog999_2024-01-02-03-04-05-1.pdf"), "");
                Ui.Call(f, "updateListViewHisRpt");
                list = Ui.Get<ListView>(f, "listViewHisRpt");
                // After the refresh, item 0 is the report for HN 123, the one deleted; the file
                // for 999 remains.
                list.Items[0].Selected = true;
                Ui.Click(f, "bDelete");
                Ui.Click(f, "bBrowserExit");
            });
            // Yes confirms the delete.
            Ui.ThenMessage(DialogResult.Yes);
            Program.Run(new[] { "reports", "123", "Somchai Jaidee", folder });

            Assert.True(Ui.Said("Report Name: One Image Report"));
            Assert.True(Ui.Said("Date: 02/01/2024 03:04:05"));
            Assert.True(Ui.Said("History Report had been Deleted: 1 Files."));
            Assert.Equal(new[] { "ReportLog999_2024-01-02-03-04-05-1.pdf" }, Directory.GetFiles(folder).Select(Path.GetFileName));
        }
    }
}
