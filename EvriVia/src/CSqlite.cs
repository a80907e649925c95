/*
 * Stores patients, physicians and two lists of initials in one SQLite file, and creates any
 * missing table or index when an instance is built. Each public method is a single statement: its
 * SQL and values go to execute or query, which open their own connection, bind the values through
 * command and close the connection before returning. No connection or transaction outlives a call,
 * so after construction the methods can be called in any order.
 */
using System;
using System.Data;
using Mono.Data.Sqlite;

namespace ClassSqlite
{
	/// <summary>
	/// The patient and physician database: one SQLite file, with its tables created when missing.
	/// A constraint error is not caught here; the dialogs look for "UNIQUE" in its message.
	/// </summary>
	public class CSqlite
	{
		/// <summary>
		/// Every statement uses IF NOT EXISTS, so running it on a file that already has these
		/// tables leaves the tables and their rows alone. Patient HN is unique, and IX_Patient
		/// makes FirstName plus LastName unique; Physician has the same name rule as a table
		/// constraint.
		/// </summary>
		private const string schema =
			"CREATE TABLE IF NOT EXISTS Patient (PatientID INTEGER PRIMARY KEY AUTOINCREMENT, Initial TEXT, FirstName TEXT, LastName TEXT, BirthDate TEXT, HN TEXT UNIQUE);" +
			"CREATE UNIQUE INDEX IF NOT EXISTS IX_Patient ON Patient (FirstName, LastName);" +
			"CREATE TABLE IF NOT EXISTS Physician (PhysicianID INTEGER PRIMARY KEY AUTOINCREMENT, Initial TEXT, FirstName TEXT, LastName TEXT, UNIQUE (FirstName, LastName));" +
			"CREATE TABLE IF NOT EXISTS PatientInitial (Initial TEXT);" +
			"CREATE TABLE IF NOT EXISTS DoctorInitial (Initial TEXT);";
		private string connectionString;

		public CSqlite(string databaseFile)
		{
			connectionString = "Data Source=" + databaseFile + ";Version=3";
			// The whole schema string goes through one command with no values, and a failure here
			// throws out of the constructor.
			execute(schema);
		}

		public DataTable LoadInitialPat()
		{
			return query("SELECT Initial FROM PatientInitial");
		}

		public DataTable LoadInitialDoc()
		{
			return query("SELECT Initial FROM DoctorInitial");
		}

		public DataTable LoadPatientID(int id)
		{
			// An id of 0 makes @p0 = 0 true for every row, so 0 returns all patients; any other id
			// returns that patient or no row.
			return query("SELECT * FROM Patient WHERE @p0 = 0 OR PatientID = @p0", id);
		}

		public DataTable LoadPhysicianID(int id)
		{
			return query("SELECT * FROM Physician WHERE PhysicianID = @p0", id);
		}

		public int AddPatient(string initial, string firstName, string lastName, string birthDate, string hn)
		{
			return execute("INSERT INTO Patient (Initial, FirstName, LastName, BirthDate, HN) VALUES (@p0, @p1, @p2, @p3, @p4)",
				initial, firstName, lastName, birthDate, hn);
		}

		public int UpdatePatient(int id, string initial, string firstName, string lastName, string birthDate, string hn)
		{
			// The id is the first value, so it is bound as @p0, and the SET values therefore start
			// at @p1.
			return execute("UPDATE Patient SET Initial = @p1, FirstName = @p2, LastName = @p3, BirthDate = @p4, HN = @p5 WHERE PatientID = @p0",
				id, initial, firstName, lastName, birthDate, hn);
		}

		public int DeletePatient(int id)
		{
			return execute("DELETE FROM Patient WHERE PatientID = @p0", id);
		}

		public int AddInitialPat(string initial)
		{
			return execute("INSERT INTO PatientInitial (Initial) VALUES (@p0)", initial);
		}

		public int AddPhysician(string initial, string firstName, string lastName)
		{
			return execute("INSERT INTO Physician (Initial, FirstName, LastName) VALUES (@p0, @p1, @p2)", initial, firstName, lastName);
		}

		public int UpdatePhysician(int id, string initial, string firstName, string lastName)
		{
			return execute("UPDATE Physician SET Initial = @p1, FirstName = @p2, LastName = @p3 WHERE PhysicianID = @p0",
				id, initial, firstName, lastName);
		}

		public int AddInitialDoc(string initial)
		{
			return execute("INSERT INTO DoctorInitial (Initial) VALUES (@p0)", initial);
		}

		private SqliteCommand command(SqliteConnection connection, string sql, object[] values)
		{
			SqliteCommand cmd = new SqliteCommand(sql, connection);
			// Values bind by position, so the third value becomes @p2 whatever the SQL text calls
			// it.
			for (int i = 0; i < values.Length; i++)
				cmd.Parameters.AddWithValue("@p" + i, values[i]);
			return cmd;
		}

		private int execute(string sql, params object[] values)
		{
			using (SqliteConnection connection = new SqliteConnection(connectionString))
			{
				connection.Open();
				// Returns the row count SQLite reports, for example 0 when an UPDATE or DELETE
				// finds no such id.
				using (SqliteCommand cmd = command(connection, sql, values))
					return cmd.ExecuteNonQuery();
			}
		}

		private DataTable query(string sql, params object[] values)
		{
			using (SqliteConnection connection = new SqliteConnection(connectionString))
			{
				connection.Open();
				DataTable dt = new DataTable();
				using (SqliteCommand cmd = command(connection, sql, values))
					new SqliteDataAdapter(cmd).Fill(dt);
				// The adapter fills dt while the connection is open; the table is returned after
				// the connection closes.
				return dt;
			}
		}
	}
}
