// Stand-in for the client class of the OEM client library (the namespace of the `using` line in
// OemSession.cs and Net2XS.cs), with only the members those files call. It reaches no server:
// the server's data is kept in a SQLite file whose path the environment variable OEM_STUB_DB
// gives (stubs/oem-sample.sql makes one); host and port are not used. With no file set, or one
// that can't be opened, GetListOfOperators returns null, as when the server can't be reached.
// QueryDb runs SQL Server's catalogue views and TOP (n) on the file through ../SqliteCatalog.cs.
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using Stubs;

namespace Paxton.Net2.OemClientLibrary
{
	public class Net2OemDisconnectedEventArgs : EventArgs
	{
	}

	public class Net2OemReconnectedEventArgs : EventArgs
	{
		public bool ReAuthenticationRequired { get; set; }
	}

	public class OemClient : IDisposable
	{
		public delegate void Net2ServerReconnectedHandler(object sender, Net2OemReconnectedEventArgs e);
		public delegate void Net2ServerDisconnectedHandler(object sender, Net2OemDisconnectedEventArgs e);

		// A file never drops its link, so these are never raised.
		public event Net2ServerReconnectedHandler Net2ServerReconnected;
		public event Net2ServerDisconnectedHandler Net2ServerDisconnected;

		private readonly SqliteConnection db;

		public string LastErrorMessage { get; private set; }

		public OemClient(string host, int port)
		{
			db = new SqliteConnection("Data Source=" + Environment.GetEnvironmentVariable("OEM_STUB_DB") + ";FailIfMissing=True");
		}

		/// <summary>
		/// Opens the file; null (with LastErrorMessage set) when it can't be opened or read.
		/// </summary>
		public IOperators GetListOfOperators()
		{
			try {
				if (db.State != ConnectionState.Open) {
					db.Open();
					SqliteCatalog.AttachInformationSchema(db);
				}
				return new OemResult(Fill(new DataSet(), "select OperatorID, Name from Operators"));
			} catch (Exception e) {
				LastErrorMessage = e.Message;
				return null;
			}
		}

		/// <summary>
		/// The signed-in operator, or null for a wrong id or password.
		/// </summary>
		public IOperators AuthenticateUser(int operatorId, string password)
		{
			DataSet ds = Fill(new DataSet(), "select OperatorID, Name from Operators where OperatorID = @p0 and Password = @p1", operatorId, password);
			return ds.Tables[0].Rows.Count == 0 ? null : new OemResult(ds);
		}

		public int GetOperatorLevel(int operatorId)
		{
			return Convert.ToInt32(Fill(new DataSet(), "select Level from Operators where OperatorID = @p0", operatorId).Tables[0].Rows[0][0]);
		}

		/// <summary>
		/// Runs the SQL on the file; null with LastErrorMessage set when it fails.
		/// </summary>
		public DataSet QueryDb(string query)
		{
			try {
				return Fill(new DataSet(), SqliteCatalog.TranslateTop(query));
			} catch (Exception e) {
				LastErrorMessage = e.Message;
				return null;
			}
		}

		public IAccessLevels ViewAccessLevels() { return View("AccessLevels"); }
		public IAccessLevelDetails ViewAccessLevelDetail(int accessLevelId) { return View("AccessLevelDetails", "AccessLevelID", accessLevelId); }
		public ICardTemplates ViewCardTemplates() { return View("CardTemplates"); }
		public ICardTypes ViewCardTypes() { return View("CardTypes"); }
		public ICustomDays ViewCustomDays() { return View("CustomDays"); }
		// The callers pass false; what true would change is not known here, so it is not used.
		public ICustomDayTypes ViewCustomDayTypes(bool flag) { return View("CustomDayTypes"); }
		public IDepartments ViewDepartments() { return View("Departments"); }
		public IDoors ViewDoors() { return View("Doors"); }
		public IDoorGroups ViewDoorGroups() { return View("DoorGroups"); }
		public IIoBoards ViewIoBoards() { return View("IoBoards"); }
		public IIoBoardInputs ViewIoBoardInputs(int ioBoardId) { return View("IoBoardInputs", "IoBoardID", ioBoardId); }
		public IIoBoardOutputs ViewIoBoardOutputs(int ioBoardId) { return View("IoBoardOutputs", "IoBoardID", ioBoardId); }
		public ITimesheetUsersDetail ViewTimesheetUsersDetail(int year) { return View("TimesheetUsersDetail", "Year", year); }
		public IReportGroups ViewReportGroups() { return View("ReportGroups"); }
		public IAccessLevels ViewUserAccessLevelsAdvancedPermissions(int userId) { return View("UserAccessLevels", "UserID", userId); }
		public IIndividualReaderAreas ViewUserIndividualAccessAdvancedPermissions(int userId) { return View("UserIndividualAccess", "UserID", userId); }
		public IUsers ViewUserRecords() { return View("Users"); }

		public ITimezones ViewTimezones()
		{
			return new OemResult(Fill(new TimezonesSet(), "select * from Timezones"));
		}

		/// <summary>
		/// Two tables, the time zone's row and its time blocks; null when there is no such time
		/// zone. The flag is not used, as in ViewCustomDayTypes.
		/// </summary>
		public ITimezones ViewTimezones(int timezoneId, bool flag)
		{
			TimezonesSet ds = new TimezonesSet();
			if (Fill(ds, "select * from Timezones where TimezoneID = @p0", timezoneId).Tables[0].Rows.Count == 0) {
				return null;
			}
			return new OemResult(Fill(ds, "select * from TimezoneBlocks where TimezoneID = @p0", timezoneId));
		}

		public string[] ViewOemSettings()
		{
			List<string> settings = new List<string>();
			foreach (DataRow row in Fill(new DataSet(), "select Setting from OemSettings").Tables[0].Rows) {
				settings.Add(row[0].ToString());
			}
			return settings.ToArray();
		}

		public bool AreDoorsBeingSynchronised()
		{
			return Convert.ToInt32(new SqliteCommand("select count(*) from Doors where Synchronising <> 0", db).ExecuteScalar()) > 0;
		}

		public List<int> ViewCards(int userId)
		{
			List<int> cards = new List<int>();
			foreach (DataRow row in Fill(new DataSet(), "select CardNumber from Cards where UserID = @p0", userId).Tables[0].Rows) {
				cards.Add(Convert.ToInt32(row[0]));
			}
			return cards;
		}

		public void Dispose()
		{
			db.Dispose();
		}

		// All rows of a table, or only those whose idColumn holds id.
		private OemResult View(string table, string idColumn = null, int id = 0)
		{
			return new OemResult(Fill(new DataSet(), "select * from " + table + (idColumn == null ? "" : " where " + idColumn + " = @p0"), id));
		}

		// Adds the result of the SQL, its values bound as @p0, @p1, ..., as a new table of ds.
		private DataSet Fill(DataSet ds, string sql, params object[] values)
		{
			using (SqliteCommand cmd = new SqliteCommand(sql, db)) {
				for (int i = 0; i < values.Length; i++) {
					cmd.Parameters.AddWithValue("@p" + i, values[i]);
				}
				DataTable table = new DataTable();
				new SqliteDataAdapter(cmd).Fill(table);
				ds.Tables.Add(table);
			}
			return ds;
		}
	}
}
