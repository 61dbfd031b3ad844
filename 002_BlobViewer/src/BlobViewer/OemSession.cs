/*
 * Holds one OemClient connection and the sign-in of one operator, and exposes the client's views
 * as DataSets. Connect opens the link and loads the operator list, and Authenticate signs an
 * operator in and stores the id and password. Every data method passes CheckClient, which throws
 * OemException until an operator is signed in. Two flags hold the state: the client's disconnect
 * event clears both, and its reconnect event sets the link flag and signs the stored operator in
 * again. Disconnect disposes the client and resets the flags and the id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Paxton.Net2.OemClientLibrary;

using log4net;
using dr;

namespace BlobViewer
{
    public class OemSession
    {
        private static readonly ILog LOG = LogManager.GetLogger(typeof(OemSession));

        public static int DefaultPort = 501;

        /// <summary>
        /// Replaced on each Connect, and the reconnect and disconnect handlers are attached to each
        /// new instance.
        /// </summary>
        private OemClient oemClient;

        /// <summary>
        /// -1 stands for no operator; Disconnect sets it back.
        /// </summary>
        private int userId = -1;
        private string userPassword = null; // Needed to re-authenticate if the Net2 Server restarts

        /// <summary>
        /// oemCLConnected means the link is up and gates GetUsers and Authenticate; userConnected
        /// means an operator is signed in and gates every call through CheckClient.
        /// </summary>
        private bool oemCLConnected;
        private bool userConnected;
        private IOperators operators;

        public bool IsConnected
        {
            get { return oemCLConnected; }
        }

        public bool IsAuthenticated
        {
            get { return userConnected; }
        }

        /// <summary>
        /// Returns false when GetListOfOperators gives null. The new client then stays in oemClient
        /// with its handlers attached and oemCLConnected false.
        /// </summary>
        public bool Connect(string serverName, int serverPort)
        {
            LOG.Debug(string.Format("EstablishNet2CLConnection({0},{1})", serverName, serverPort));

            // A client of an earlier call is released first, and its flags go with it.
            Disconnect();
            oemClient = new OemClient(serverName, serverPort);

            oemClient.Net2ServerReconnected += OnReconnected;

            oemClient.Net2ServerDisconnected += OnDisconnected;

            // GetUsers later reads from this object, so a failed Connect leaves it null or from
            // the new client only.
            operators = oemClient.GetListOfOperators();

            if (operators == null)
            {
                return false; // Failed to connect to OEM client
            }

            oemCLConnected = true;

            LOG.Debug("Connection OPEN.");

            return true;
        }

        /// <summary>
        /// Guards only the sign-in flag. OnDisconnected clears that flag, so data calls after a
        /// drop throw here until OnReconnected signs in again.
        /// </summary>
        private void CheckClient()
        {
            if (!userConnected)
            {
                throw new OemException(Strings.Df());
            }
        }       

        public Dictionary<int, string> GetUsers()
        {
            if (!oemCLConnected)
            {
                throw new OemException("OEM Client code is not connected.");
            }
            return operators.UsersDictionary();
        }

        /// <summary>
        /// The id and password are stored before the attempt, so even a rejected attempt replaces
        /// the credentials that OnReconnected will use.
        /// </summary>
        public bool Authenticate(int userId, string password)
        {
            LOG.Debug(string.Format("EstablishUserConnection(userId={0})", userId));

            if (!oemCLConnected)
            {
                throw new OemException("OEM Client code is not connected.");
            }

            this.userId = userId;
            this.userPassword = password;

            // A null result from AuthenticateUser means failure; userConnected is set only past
            // this check.
            if (oemClient.AuthenticateUser(userId, password) == null)
            {
                return false;
            }

            userConnected = true;            

            LOG.Debug("User Connection ESTABLISHED.");

            // GetOperatorLevel is evaluated as an argument, so this extra server call happens even
            // when debug logging is off.
            LOG.DebugFormat("Access Level = {0}", oemClient.GetOperatorLevel(userId));

            return true;
        }

        /// <summary>
        /// Signed-in operators only. A null result from QueryDb becomes an OemException carrying
        /// the client's own last error text.
        /// </summary>
        public DataSet QueryDatabase(string pQuery)
        {
            CheckClient();

            DataSet d = oemClient.QueryDb(pQuery);

            if (d == null)
            {
                throw new OemException(oemClient.LastErrorMessage);
            }

            return d;
        }

        public DataSet GetAccessLevels()
        {
            CheckClient();
            return oemClient.ViewAccessLevels().AccessLevelsDataSource;
        }

        public DataSet GetAccessLevelDetail(int pAccessLevelID)
        {
            CheckClient();
            return oemClient.ViewAccessLevelDetail(pAccessLevelID).AccessLevelDetailsDataSource;
        }

        public DataSet GetCardTemplates()
        {
            CheckClient();
            return oemClient.ViewCardTemplates().CardTemplatesDataSource;
        }

        public DataSet GetCardTypes()
        {
            CheckClient();
            return oemClient.ViewCardTypes().CardTypesDataSource;
        }

        public DataSet GetCustomDays()
        {
            CheckClient();
            return oemClient.ViewCustomDays().CustomDaysDataSource;
        }

        public DataSet GetCustomDayTypes()
        {
            CheckClient();
            return oemClient.ViewCustomDayTypes(false).CustomDayTypesDataSource;
        }

        public DataSet GetDepartments()
        {
            CheckClient();
            return oemClient.ViewDepartments().DepartmentsDataSource;
        }

        public DataSet GetDoors()
        {
            CheckClient();
            return oemClient.ViewDoors().DoorsDataSource;
        }

        public DataSet GetDoorGroups()
        {
            CheckClient();
            return oemClient.ViewDoorGroups().DoorGroupsDataSource;
        }

        public DataSet GetIoBoards()
        {
            CheckClient();
            return oemClient.ViewIoBoards().IOBoardsDataSource;
        }

        public DataSet GetIoBoardInputs(int pIoBoardID)
        {
            CheckClient();
            return oemClient.ViewIoBoardInputs(pIoBoardID).IoBoardInputsDataSource;
        }

        public DataSet GetIoBoardOutputs(int pIoBoardID)
        {
            CheckClient();
            return oemClient.ViewIoBoardOutputs(pIoBoardID).IoBoardOutputsDataSource;
        }

        public DataSet GetTimesheetUsersDetail(int year)
        {
            CheckClient();
            return oemClient.ViewTimesheetUsersDetail(year).TimesheetUsersDetailDataSource;
        }

        /// <summary>
        /// Turns the string array into a one-column table with one row per setting; an empty array
        /// gives the column with no rows.
        /// </summary>
        public DataSet GetOemSettings()
        {
            CheckClient();
            string[] viewOemSettings = oemClient.ViewOemSettings();
            DataSet ds = new DataSet();

            DataTable t = ds.Tables.Add();

            t.Columns.Add("SettingName", typeof(string));

            foreach (string setting in viewOemSettings)
            {
                t.Rows.Add(setting);
            }

            return ds;
        }

        public DataSet GetReportGroups()
        {
            CheckClient();
            return oemClient.ViewReportGroups().ReportGroupsDataSource;
        }

        public DataSet GetTimezones()
        {
            CheckClient();
            return oemClient.ViewTimezones().TimezonesDataSource;
        }

        public DataSet GetTimezoneSet(int pTimezoneId)
        {
            CheckClient();
            // Returns null when the client gives no timezones or fewer than two tables; otherwise
            // only the second table is returned.
            ITimezones tz = oemClient.ViewTimezones(pTimezoneId, false);
            if (tz == null)
            {
                return null;
            }
            TimezonesSet tzSet = tz.TimezonesDataSource;

            if (tzSet.Tables.Count < 2)
            {
                return null;
            }
            else
            {
                // Copy is needed because a DataTable can belong to one DataSet only; adding
                // tzSet.Tables[1] itself would throw ArgumentException.
                return new DataSet() { Tables = { tzSet.Tables[1].Copy() } };
            }
        }

        public DataSet GetUserAccessLevels(int pUserID)
        {
            CheckClient();
            return oemClient.ViewUserAccessLevelsAdvancedPermissions(pUserID).AccessLevelsDataSource;
        }

        public DataSet GetUserIndividualAccess(int pUserID)
        {
            CheckClient();
            return oemClient.ViewUserIndividualAccessAdvancedPermissions(pUserID).IndividualReaderAreasDataSource;
        }

        /// <summary>
        /// Get the cardholders.
        /// </summary>
        /// <returns></returns>
        public DataSet GetUserRecords()
        {
            CheckClient();
            return oemClient.ViewUserRecords().UsersDataSource;
        }

        /// <summary>
        /// Wraps the single flag as a table of one bool column and one row, so it displays like the
        /// other views.
        /// </summary>
        public DataSet GetDoorSyncStatus()
        {
            CheckClient();
            bool doorsBeingSynced = oemClient.AreDoorsBeingSynchronised();

            // Return the result.
            DataSet ds = new DataSet();
            DataTable t = ds.Tables.Add();
            t.Columns.Add("DoorsBeingSynced", typeof(bool));
            t.Rows.Add(doorsBeingSynced);

            return ds;
        }

        /// <summary>
        /// One int column with one row per card id; a user with no cards gives the column and no
        /// rows.
        /// </summary>
        public DataSet GetCards(int pUserID)
        {
            CheckClient();
            List<int> cards = oemClient.ViewCards(pUserID);

            DataSet ds = new DataSet();
            DataTable t = ds.Tables.Add();
            t.Columns.Add("CardIDs", typeof(int));

            foreach (int card in cards)
            {
                t.Rows.Add(card);
            }

            return ds;
        }

        /// <summary>
        /// Close connection to OEM Client.
        /// </summary>
        public void Disconnect()
        {
            // Dispose errors are swallowed and the reset follows the try, so the fields are
            // cleared whatever Dispose does.
            try
            {
                if (oemClient != null)
                {
                    oemClient.Dispose();
                    LOG.Debug("Connection CLOSE.");
                }
            }
            catch
            {
                ; // ignore exceptions - dying here anyway
            }
            oemClient = null;
            userId = -1;
            oemCLConnected = false;
            userConnected = false;
        }

        /// <summary>
        /// Clearing both flags makes GetUsers, Authenticate and every CheckClient call throw until
        /// the reconnect handler runs.
        /// </summary>
        public void OnDisconnected(object sender, Net2OemDisconnectedEventArgs e)
        {
            oemCLConnected = false;
            userConnected = false;
        }

        public void OnReconnected(object sender, Net2OemReconnectedEventArgs e)
        {
            // The drop cleared both flags, so the stored operator signs in again on every
            // reconnect, whether or not the server asks for it. The link flag is set before
            // Authenticate because Authenticate throws unless it is true. Failures are swallowed so
            // nothing propagates out of this handler, and userConnected then stays false.
            try
            {
                oemCLConnected = true;

                Authenticate(userId, userPassword);
            }
            catch
            {
                ; // ignore exceptions
            }
        }

        /// <summary>
        /// Splits the number into hundreds and remainder: 1234 gives (12,34), 5 gives (0,5), and
        /// -1234 gives (-12,-34) because integer division truncates toward zero.
        /// </summary>
        public static string FormatFacilityCode(int code)
        {
            int obverseEventCode = code / 100;
            int reverseEventCode = code - (obverseEventCode * 100);

            return string.Format("Foreign Event:  (Obverse, Reverse) = ({0},{1})", obverseEventCode, reverseEventCode);
        }

        /// <summary>
        /// Throws OemException when no operator is signed in, so OemDataSource.LastErrorMessage can
        /// throw too.
        /// </summary>
        public string GetLastError()
        {
            CheckClient();
            return oemClient.LastErrorMessage;
        }
    }
}
