/*
 * Wraps one OemClient session with a Net2 server and turns its results into DataSets. Connect
 * creates the client, hooks its disconnect and reconnect events and proves the link by fetching
 * the operator list; Authenticate then stores the operator id and password and sets the flag that
 * CheckClient demands before every read or SQL query. The two flags are shared with the event
 * handlers: a disconnect clears both, and a reconnect sets the connected flag and replays the
 * stored credentials. Dispose releases the client and resets the flags.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Paxton.Net2.OemClientLibrary;

namespace Net2Query.Model
{
	// wrapper for Net2 SDK
	public class Net2XS
	{
		// minimum system version required for this program to work
		public static int MIN_VERSION = 501;

		private static readonly log4net.ILog m_Logger = log4net.LogManager.GetLogger(typeof(Net2XS));
		private OemClient m_Client;
		/// <summary>
		/// -1 until Authenticate stores an id, and again after Dispose.
		/// </summary>
		private int m_UserId = -1;
		private string m_Password;
		private bool m_Connected;
		private bool m_Authenticated;
		/// <summary>
		/// Kept from Connect so GetOperators can read from it later.
		/// </summary>
		private IOperators m_Operators;

		// These go false when the server is disconnected
		public bool IsConnected {
			get { return m_Connected; }
		}
		public bool IsAuthenticated {
			get { return m_Authenticated; }
		}

		public bool Connect(string host, int port)
		{
			m_Logger.Debug(String.Format("Connect to {0}:{1}", host, port));
			// A client of an earlier call is released first, and its flags go with it.
			Dispose();
			m_Client = new OemClient(host, port);
			m_Client.Net2ServerReconnected += new OemClient.Net2ServerReconnectedHandler(Net2ServerReconnected);
			m_Client.Net2ServerDisconnected += new OemClient.Net2ServerDisconnectedHandler(Net2ServerDisconnected);
			// attempt to get a list of operators to check connection
			m_Operators = m_Client.GetListOfOperators();
			// A null list counts as a failed connection: m_Connected stays false and the new
			// client stays in m_Client until the next Connect or Dispose.
			if (m_Operators == null) {
				return false;
			}
			m_Connected = true;
			m_Logger.Debug("Connect successful");
			return true;
		}


		/// <summary>
		/// Guards reads on authentication only; since a disconnect clears m_Authenticated, reads
		/// throw Net2XSException until a reconnect signs in again.
		/// </summary>
		private void CheckClient()
		{
			if (!this.m_Authenticated) {
				throw new Net2XSException("Not authenticated to a Net2 server");
			}
		}

		public Dictionary<int, string> GetOperators()
		{
			// Needs a connection but not authentication, unlike the reads.
			if (!m_Connected) {
				throw new Net2XSException("Not connected to a Net2 server");
			}
			return this.m_Operators.UsersDictionary();
		}

		public bool Authenticate(int userId, string password)
		{
			m_Logger.Debug(String.Format("Authenticate with user id: {0}", userId));
			if (!m_Connected) {
				throw new Net2XSException("Not connected to a Net2 server");
			}
			// Credentials are stored before the server answers, so even a rejected attempt becomes
			// what the reconnect handler replays.
			m_UserId = userId;
			m_Password = password;


			// A null reply means rejection: false is returned and m_Authenticated keeps whatever
			// value it had.
			if (m_Client.AuthenticateUser(userId, password) == null) {
				return false;
			}
			m_Authenticated = true;
			m_Logger.Debug("Authentication successful");
			m_Logger.DebugFormat("Operator level: {0}",
				m_Client.GetOperatorLevel(userId)
			);
			return true;
		}

		#region Query DB
		/* run an SQL query and return the result */
		public DataSet QueryDb(string query)
		{
			CheckClient();
			DataSet res = m_Client.QueryDb(query);
			// A null result comes with no exception from the client, so the client's
			// LastErrorMessage is carried in a Net2XSException.
			if (res == null) {
				throw new Net2XSException(m_Client.LastErrorMessage);
			}
			return res;
		}
		#endregion

		#region Read from client 
		public DataSet ViewAccessLevels()
		{
			CheckClient();
			IAccessLevels accessLevels = m_Client.ViewAccessLevels();
			return accessLevels.AccessLevelsDataSource;
		}

		public DataSet ViewAccessLevelDetail(int id)
		{
			CheckClient();

			IAccessLevelDetails data = this.m_Client.ViewAccessLevelDetail(id);
			return data.AccessLevelDetailsDataSource;
		}

		public DataSet ViewCardTemplates()
		{
			CheckClient();

			ICardTemplates card = m_Client.ViewCardTemplates();
			return card.CardTemplatesDataSource;
		}

		public DataSet ViewCardTypes()
		{
			CheckClient();

			ICardTypes cardType = m_Client.ViewCardTypes();
			return cardType.CardTypesDataSource;
		}

		public DataSet ViewCustomDays()
		{
			CheckClient();

			ICustomDays data = m_Client.ViewCustomDays();
			return data.CustomDaysDataSource;
		}

		public DataSet ViewCustomDayTypes()
		{
			CheckClient();

			ICustomDayTypes data = m_Client.ViewCustomDayTypes(false);
			return data.CustomDayTypesDataSource;
		}

		public DataSet ViewDepartments()
		{
			CheckClient();

			IDepartments depts = m_Client.ViewDepartments();
			return depts.DepartmentsDataSource;
		}

		public DataSet ViewDoors()
		{
			CheckClient();

			IDoors doors = m_Client.ViewDoors();
			return doors.DoorsDataSource;
		}

		public DataSet ViewDoorGroups()
		{
			CheckClient();

			IDoorGroups groups = m_Client.ViewDoorGroups();
			return groups.DoorGroupsDataSource;
		}

		public DataSet ViewIOBoards()
		{
			CheckClient();

			IIoBoards data = m_Client.ViewIoBoards();
			return data.IOBoardsDataSource;
		}

		public DataSet ViewIOBoardInputs(int boardId)
		{
			CheckClient();

			IIoBoardInputs data = m_Client.ViewIoBoardInputs(boardId);
			return data.IoBoardInputsDataSource;
		}

		public DataSet ViewIOBoardOutputs(int boardId)
		{
			CheckClient();

			IIoBoardOutputs data = m_Client.ViewIoBoardOutputs(boardId);
			return data.IoBoardOutputsDataSource;
		}

		public DataSet ViewOemSettings()
		{
			CheckClient();
			string[] data = m_Client.ViewOemSettings();
			// Settings come back as a plain string array; each becomes one row of a single Setting
			// column so the result looks like any other table.
			DataSet ds = new DataSet();
			DataTable tab = ds.Tables.Add();
			tab.Columns.Add("Setting", typeof(string));
			foreach (string row in data) {
				tab.Rows.Add(new object[] { row });
			}
			return ds;
			
		}

		public DataSet ViewReportGroups()
		{
			CheckClient();
			IReportGroups data = m_Client.ViewReportGroups();
			return data.ReportGroupsDataSource;
		}

		public DataSet ViewTimezones()
		{
			CheckClient();
			ITimezones data = m_Client.ViewTimezones();
			return data.TimezonesDataSource;
		}

		public DataSet ViewTimezones(int timezoneId)
		{
			CheckClient();
			ITimezones data = m_Client.ViewTimezones(timezoneId, false);
			// Null from the client or a set with fewer than two tables yields null, not an empty
			// DataSet.
			if (data == null) {
				return null;
			}
			TimezonesSet dataSet = data.TimezonesDataSource;
			if (dataSet.Tables.Count < 2) {
				return null;
			}
			// return the second table - the first one is just repetition
			DataSet ds = new DataSet();
			// Copy is needed because a DataTable can belong to only one DataSet; adding the
			// original table would throw an ArgumentException.
			ds.Tables.Add(dataSet.Tables[1].Copy());
			return ds;
		}

		public DataSet ViewUserAccessLevelsAdvancedPermissions(int id)
		{
			CheckClient();
			IAccessLevels data = m_Client.ViewUserAccessLevelsAdvancedPermissions(id);
			return data.AccessLevelsDataSource;
		}

		public DataSet ViewUserIndividualAccessAdvancedPermissions(int id)
		{
			CheckClient();
			IIndividualReaderAreas data = m_Client.ViewUserIndividualAccessAdvancedPermissions(id);
			return data.IndividualReaderAreasDataSource;
		}

		public DataSet ViewUserRecords()
		{
			CheckClient();
			IUsers data = m_Client.ViewUserRecords();
			return data.UsersDataSource;
		}

		public DataSet AreDoorsBeingSynced()
		{
			CheckClient();
			bool data = m_Client.AreDoorsBeingSynchronised();
			// The single flag becomes a one-row, one-column table.
			DataSet ds = new DataSet();
			DataTable tab = ds.Tables.Add();
			tab.Columns.Add("DoorsAreBeingSynced", typeof(bool));
			tab.Rows.Add(new object[] { data });
			return ds;
		}

		public DataSet ViewCards(int userId)
		{
			CheckClient();
			List<int> data = m_Client.ViewCards(userId);
			DataSet ds = new DataSet();
			DataTable tab = ds.Tables.Add();
			tab.Columns.Add("CardId", typeof(int));
			// One row per card id; a user with no cards gives a table with the CardId column and
			// no rows.
			foreach (int cardId in data) {
				tab.Rows.Add(new object[]{cardId});
			}
			return ds;
		}
		#endregion


		public void Dispose()
		{
			try {
				if (m_Client != null) {
					m_Client.Dispose();
					m_Logger.Debug("Net2 client disposed");
				}
			} catch {}
			// Client, user id and flags are reset even when disposing the client throws.
			m_Client = null;
			m_UserId = -1;
			m_Connected = false;
			m_Authenticated = false;
		}

		/// <summary>
		/// Raised by the client; only the flags change, and the client and stored credentials stay
		/// for the reconnect.
		/// </summary>
		public void Net2ServerDisconnected(object sender, Net2OemDisconnectedEventArgs e)
		{
			m_Connected = false;
			m_Authenticated = false;
		}

		public void Net2ServerReconnected(object sender, Net2OemReconnectedEventArgs e)
		{
			// The disconnect cleared both flags, so the stored operator logs in again on every
			// reconnect, whether or not the server asks for it.
			try {
				// m_Connected is set first because Authenticate throws when not connected; any
				// exception from the replay is discarded, leaving m_Authenticated false if the
				// login fails.
				m_Connected = true;
				Authenticate(m_UserId, m_Password);
			} catch {}
		}

		// convert numeric representation of version to string
		// eg. 501 -> "5.01"
		public static string BinVersionToStr(int binVersion)
		{
			// Integer division splits off the hundreds: 1234 gives maj 12 and min 34, so "12.34";
			// the 00 format pads 1005 to "10.05".
			int maj = binVersion / 100;
			int min = binVersion - (maj * 100);
			return String.Format("{0}.{1:00}", maj, min);
		}

		public string GetLastErrorMsg()
		{
			// Requires authentication like the reads, so before a successful Authenticate it
			// throws instead of returning the client's message.
			CheckClient();
			return m_Client.LastErrorMessage;
		}
	}
}
