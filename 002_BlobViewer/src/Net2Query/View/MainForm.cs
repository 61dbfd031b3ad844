/*
 * Main window of a query tool that works through one of three BaseLogic back ends (Net2Logic,
 * DBLogic or CompactDBLogic). It runs typed queries and shows the first result table in a grid.
 * When HandleArgs is called before the form is shown, it logs on through Net2Logic, runs a query
 * file and writes separated text. On success it sets m_ConnectedToNet2, so Load skips the splash
 * and Shown opens the connected view directly; otherwise Shown calls Connect, which picks a back
 * end through dialogs. Every query goes through m_Logic, created by the setup methods and disposed
 * by Disconnect, and DoQuery feeds two capped history lists browsed by Go Back and the arrow
 * buttons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Data.Sql;
using System.IO;
using log4net;
using System.Reflection;
using Net2Query.Controller;
using Net2Query.View;
using Net2Query.Properties;
using System.Linq;
using BlobViewer;

namespace Net2Query.View {
    public class MainForm : Form {
        private static readonly ILog m_Logger = LogManager.GetLogger(typeof(MainForm));

        /// <summary>
        /// Cap shared by m_BackQueries and m_UniqueQueries; when either grows past 50, its oldest
        /// entry at index 0 is dropped.
        /// </summary>
        private const int MAX_BACK = 50;
        /// <summary>
        /// Run history in execution order for the Go Back button; DoQuery skips a query equal to
        /// the newest entry, so repeats in a row are stored once.
        /// </summary>
        private List<string> m_BackQueries;
        /// <summary>
        /// Distinct queries in first-run order, browsed cyclically by the arrow buttons through
        /// m_NaviQueryIdx.
        /// </summary>
        private List<string> m_UniqueQueries;
        /// <summary>
        /// Cursor into m_UniqueQueries; -1 means no browsing yet, and HandleNavi wraps any value
        /// that leaves the list range.
        /// </summary>
        private int m_NaviQueryIdx = -1;
        private string m_FullVersion;
        /// <summary>
        /// Top visible grid row, saved before a click on the table listing replaces it, so
        /// btnBack_Click can scroll back there after rerunning the listing.
        /// </summary>
        private int m_SavedScrollPosition = 0;
        private ToolTip m_ToolTip;
        /// <summary>
        /// Set once a grid tooltip is shown and cleared when the mouse leaves the grid, so each
        /// visit to the grid shows at most one tooltip.
        /// </summary>
        private bool m_TableTipped;
        /// <summary>
        /// Number for the next default tab title "query N"; Connect resets it to 1.
        /// </summary>
        private int m_NextTabNr = 1;
        private AboutDialog m_SplashForm;
        /// <summary>
        /// Active back end, null while disconnected. Disconnect disposes it, and each setup method
        /// assigns it before its dialogs, so an aborted setup still gets disposed.
        /// </summary>
        private BaseLogic m_Logic;
        private List<string> m_PrefabQueries;
        private Label m_PleaseConnect;
        /// <summary>
        /// Whether exports start with a column-name line; shared by the command-line export, the
        /// Export button and cbAddColumnNames.
        /// </summary>
        private bool m_addHeader = false;
        /// <summary>
        /// True once HandleArgs logged on; Load then skips the splash and Shown opens the query
        /// view without dialogs.
        /// </summary>
        private bool m_ConnectedToNet2 = false;

        /// <summary>
        /// Cleared by HandleArgs when a command-line query run succeeded and close-on-success was
        /// asked for.
        /// </summary>
        public bool DoRun { get; set; }
        /// <summary>
        /// Back end chosen in Connect; Shown sets Slot3 after a command-line logon, a value that
        /// Connect's switch sends to its default Net2Logic branch.
        /// </summary>
        public DatabaseSelectDialog.DatabaseIndex DBType { get; private set; }

        /// <summary>
        /// Builds the controls, then derives the window title (major.minor.build) and the four-part
        /// version that the splash shows. cbxMultiQuerySep starts on index 0, the ";" item. The
        /// "Please connect!" label is added straight to the form and centred; ShowConnected later
        /// swaps its visibility with the split container.
        /// </summary>
        public MainForm() {
            DoRun = true;
            m_Logger.Debug("MainForm constructor");
            InitializeComponent();
            Version ver = Assembly.GetExecutingAssembly().GetName().Version;
            m_FullVersion = String.Format("{0}.{1}.{2}.{3}", ver.Major, ver.Minor, ver.Build, ver.Revision);
            m_Logger.Debug(m_FullVersion);
            Text = String.Format("Net2Query V{0}.{1}.{2}", ver.Major, ver.Minor, ver.Build);
            m_BackQueries = new List<string>();
            m_UniqueQueries = new List<string>();
            m_ToolTip = new ToolTip();
            m_TableTipped = false;
            cbxMultiQuerySep.SelectedIndex = 0;
            m_PleaseConnect = new Label();
            m_PleaseConnect.Text = "Please connect!";
            m_PleaseConnect.AutoSize = true;
            m_PleaseConnect.Visible = true;
            Controls.Add(m_PleaseConnect);
            HandlePleasePosition();
        }

        /// <summary>
        /// Parses flag/value pairs, then logs on through Net2Logic and runs the query file. The
        /// connected flag is set as soon as logon works, so the window opens connected even when
        /// the query file is missing or fails. DoRun is cleared only when logon, file check and
        /// query all succeed and /cs was true. Server address and password have built-in defaults,
        /// and an absent operator name means operator id 0.
        /// </summary>
        public void HandleArgs(string[] args) {
            string queryFile = null;
            string outputFile = null;
            string operatorName = null;
            string operatorPassword = "net2";
            string net2ServerAddress = "localhost";
            string sepCharStr = ",";
            bool closeOnSuccessValue = false;

            // find and strip commandline params
            for (int i=0; i<args.Length-1; i++) {
                // Every flag takes the following argument as its value and skips it with i++. The
                // loop stops one before the end, so a flag in last place is never read. Unknown
                // tokens are logged and skipped one at a time. Example: /qf a.sql /cs yes gives
                // queryFile a.sql and close-on-success true.
                switch (args[i])
                {
                    case "/qf":
                    case "/queryFile":
                        queryFile = args[i + 1];
                        i++;
                        break;
                    case "/ef":
                    case "/exportFile":
                        outputFile = args[i + 1];
                        i++;
                        break;
                    case "/on":
                    case "/operatorName":
                        operatorName = args[i + 1];
                        i++;
                        break;
                    case "/pw":
                    case "/password":
                        operatorPassword = args[i + 1];
                        i++;
                        break;
                    case "/nh":
                    case "/net2Host":
                        net2ServerAddress = args[i + 1];
                        i++;
                        break;
                    case "/cs":
                    case "/closeOnSuccess":
                        closeOnSuccessValue = IsTrueValue(args[i + 1]);
                        i++;
                        break;
                    case "/ah":
                    case "/addHeaderLine":
                        // Setting the checkbox also raises cbAddColumnNames_CheckedChanged, which
                        // stores the same value in m_addHeader.
                        m_addHeader = IsTrueValue(args[i + 1]);
                        cbAddColumnNames.Checked = m_addHeader;
                        i++;
                        break;
                    case "/sc":
                    case "/separatorChar":
                        sepCharStr = args[i + 1];
                        i++;
                        break;
                    default:
                        m_Logger.WarnFormat("Unknown commandline param: '{0}' encountered.", args[i]);
                        break;
                }
            }
            // The password itself is not logged, only whether one is present.
            m_Logger.DebugFormat("Using the following commandline params: qf: '{0}', of: '{1}', on: '{2}', pw: {3}, nh: '{4}', cs: '{5}, ah: {6}, sc: '{7}'.", queryFile, outputFile, operatorName,
                String.IsNullOrWhiteSpace(operatorPassword) ? "NOT SUPPLIED" : "<is supplied>", 
                net2ServerAddress, 
                closeOnSuccessValue,
                m_addHeader,
                sepCharStr);

            // perform command
            if (TryToConnectToNet2(operatorName, operatorPassword, net2ServerAddress)) {
                m_ConnectedToNet2 = true;
                // CheckQueryFile runs first and short-circuits, so a rejected file never reaches
                // PerformQuery.
                if (CheckQueryFile(queryFile) && PerformQuery(queryFile, outputFile, sepCharStr)) {
                    m_Logger.Debug("Commandline parameters processed successfully.");
                    if (closeOnSuccessValue) {
                        DoRun = false;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the statements of the query file in order and exports each select result to
        /// outputFile. Returns false on the first failed select, failed write or exception, such as
        /// an unreadable file; parts written before that stay in the file.
        /// </summary>
        private bool PerformQuery(string queryFile, string outputFile, string sepCharStr) {
            try {
                DataSet ds = null;

                // do the actual query
                if (String.IsNullOrEmpty(sepCharStr) || sepCharStr.Length > 1) {
                    m_Logger.WarnFormat("Invalid separator char: '{0}' supplied, falling back to a comma as separator char.", sepCharStr);
                    sepCharStr = ",";
                }
                char sepChar = sepCharStr[0];

                string queryStr = File.ReadAllText(queryFile);
                // Splits on "GO" and ";" at once, case-sensitive, dropping empty pieces; "select
                // a; select b" gives two parts, each trimmed below.
                string[] delimiters = new string[2] { "GO", ";" };
                string[] queryParts = queryStr.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

                // The first exported result overwrites outputFile and later ones append. Several
                // selects therefore end up concatenated in one file, each with its own header line
                // when m_addHeader is set.
                bool appendToFile = false;
                foreach (string part in queryParts) {
                    string partT = part.Trim();
                    if (partT.Length > 0) {
                        // A result is exported only when IsNonSelectQuery says the query is not a
                        // non-select one. Other parts are logged and skipped, and the run still
                        // counts as a success; a result that can't be written fails the run.
                        if (!m_Logic.IsNonSelectQuery(partT)) {
                            ds = m_Logic.DoQuery(partT);
                            if (ds == null || ds.Tables.Count <= 0) {
                                m_Logger.ErrorFormat("Select query: '{0}' failed, reason: '{1}'.", partT, m_Logic.LastErrorMessage);
                                return false;
                            }
                            // Without an output file the selects still run, which only tests that
                            // they succeed.
                            if (!String.IsNullOrWhiteSpace(outputFile)) {
                                if (!WriteExportFile(ds, outputFile, sepChar, appendToFile)) {
                                    return false;
                                }
                                appendToFile = true;
                            }
                        } else {
                            m_Logger.WarnFormat("NON select query: '{0}' is ignored!", partT);
                        }
                    }
                }

                return true;
            } catch (Exception ex) {
                m_Logger.ErrorFormat("Query failed! Error message: '{0}'.", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes the first table of ds as separated text. A value containing the separator is
        /// wrapped in double quotes unless it already starts or ends with one: with ',' the value
        /// a,b is written as "a,b". Any exception is logged and returns false.
        /// </summary>
        private bool WriteExportFile(DataSet ds, string outputFile, char sepChar, bool appendToFile) {
            try {
                // create a directory if need be
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(outputFile)));

                // write the file
                List<string> lineItems = new List<string>();
                // appendToFile false truncates the file; true writes after what earlier parts
                // wrote.
                using (TextWriter writer = new StreamWriter(outputFile, appendToFile)) {
                    // first write the column name header
                    if (m_addHeader) {
                        foreach (DataColumn column in ds.Tables[0].Columns) {
                            lineItems.Add(column.ColumnName);
                        }
                        writer.WriteLine(String.Join(new string(sepChar, 1), lineItems.ToArray()));
                    }
                    foreach (DataRow row in ds.Tables[0].Rows) {
                        // lineItems is reused across rows and the header loop fills it first, so
                        // it must be cleared for each row.
                        lineItems.Clear();
                        for (int i = 0; i < row.ItemArray.Length; i++) {
                            string tmp = row.ItemArray[i].ToString();
                            if (!tmp.StartsWith("\"") && !tmp.EndsWith("\"") && tmp.IndexOf(sepChar) >= 0) {
                                tmp = String.Format("\"{0}\"", tmp);
                            }
                            lineItems.Add(tmp);
                        }
                        writer.WriteLine(String.Join(new string(sepChar, 1), lineItems.ToArray()));
                    }
                }

                return true;
            } catch (Exception ex) {
                m_Logger.ErrorFormat("The following error occurred: '{0}'.", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Reads column fldIdx as text and returns defaultValue for DBNull, for a null conversion,
        /// or for any exception such as an index out of range.
        /// </summary>
        public string GetStringField(DataRow row, int fldIdx, string defaultValue) {
            try {
                if (row[fldIdx] == DBNull.Value) {
                    return defaultValue;
                }
                string value = Convert.ToString(row[fldIdx]);
                return value == null ? defaultValue : value;
            } catch {
                return defaultValue;
            }
        }

        /// <summary>
        /// Case-insensitive yes test used by the /cs and /ah flags. It accepts y, yes, j, ja, t,
        /// true and 1, and treats null and anything else as false.
        /// </summary>
        private bool IsTrueValue(string trueValue) {
            if (trueValue == null) {
                return false;
            }
            var tmp = trueValue.ToLower();
            return "y".Equals(tmp) || "yes".Equals(tmp) || "j".Equals(tmp) || "ja".Equals(tmp) || "t".Equals(tmp) || "true".Equals(tmp) || "1".Equals(tmp);
        }

        /// <summary>
        /// Command-line logon: it checks the input, connects Net2Logic, maps the operator name to
        /// an id and authenticates. m_Logic is set before connecting, so the later calls in
        /// HandleArgs and Shown use this instance. Any failure is logged and returns false without
        /// showing a dialog.
        /// </summary>
        private bool TryToConnectToNet2(string operatorName, string operatorPassword, string net2ServerAddress) {
            // connect
            if (String.IsNullOrWhiteSpace(net2ServerAddress) || String.IsNullOrWhiteSpace(operatorPassword)) {
                m_Logger.WarnFormat("One (or more) of the supplied logon credentials: server address: '{0}', password: '{1}' are NOT valid.", net2ServerAddress, String.IsNullOrWhiteSpace(operatorPassword) ? "NOT SUPPLIED" : "<is supplied>");
                return false;
            }
            Net2Logic netLogic = new Net2Logic();
            m_Logic = netLogic;
            if (!netLogic.Connect(net2ServerAddress, 8025)) {
                m_Logger.WarnFormat("Failed to connect to Net2 at {0}", net2ServerAddress);
                return false;
            }

            // find the operator id
            Dictionary<int, string> operatorDict = netLogic.GetOperatorDict();
            // -999 marks "not found". An empty name selects id 0, which the failure message below
            // calls the system engineer.
            int operatorId = -999;
            if (String.IsNullOrEmpty(operatorName)) {
                operatorId = 0;
            } else {
                // Name matching is exact and case-sensitive, and the first entry with that name
                // wins.
                foreach (KeyValuePair<int, string> pair in operatorDict) {
                    if (operatorName.Equals(pair.Value)) {
                        operatorId = pair.Key;
                        break;
                    }
                }
                if (operatorId == -999) {
                    m_Logger.WarnFormat("Supplied operator name: '{0}' is not known in Net2.", operatorName);
                    return false;
                }
            }

            // authenticate
            if (!netLogic.Authenticate(operatorId, operatorPassword)) {
                m_Logger.WarnFormat("Failed to authenticate to Net2 as {0}, the supplied password is not valid.", String.IsNullOrEmpty(operatorName)?"<System engineer>": operatorName);
                return false;
            }

            // done...
            return true;
        }

        /// <summary>
        /// Accepts the file only if it exists, is not empty, and its lowercased text starts with
        /// "select" or is recognised by m_Logic.IsPrefabQuery. The test looks at the whole file
        /// text, so the text must begin with the select keyword itself.
        /// </summary>
        private bool CheckQueryFile(string queryFile) {
            if (!File.Exists(queryFile)) {
                m_Logger.WarnFormat("Query file: '{0}' could not be found!.", queryFile);
                return false;
            }
            string queryStr = File.ReadAllText(queryFile).ToLower();
            if (String.IsNullOrEmpty(queryStr)) {
                m_Logger.WarnFormat("Query file: '{0}' is empty.", queryFile);
                return false;
            }
            if (!queryStr.StartsWith("select") && !m_Logic.IsPrefabQuery(queryStr)) {
                // no selectquery, not a prefab query either
                m_Logger.WarnFormat("Query file: '{0}' is not valid, it does NOT begin with 'SELECT' and it doesn't contain one of the prefab queries either.", queryFile);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Switches the window between its two states. The menu text doubles as the state flag:
        /// connectToolStripMenuItem_Click picks Connect or Disconnect by comparing it with
        /// "Connect", so the two strings must stay in step.
        /// </summary>
        private void ShowConnected(bool connected) {
            connectToolStripMenuItem.Text = (connected ? "Disconnect" : "Connect");
            splitContainer.Visible = connected;
            m_PleaseConnect.Visible = !connected;
        }

        /// <summary>
        /// Centres the label in the client area: a client 769 wide and a label 90 wide give Left =
        /// (769-90)/2 = 339. The null check covers a Resize raised before the constructor has
        /// created the label.
        /// </summary>
        private void HandlePleasePosition() {
            if (m_PleaseConnect != null) {
                int locX = (ClientSize.Width - m_PleaseConnect.Width) / 2;
                int locY = (ClientSize.Height - m_PleaseConnect.Height) / 2;
                m_PleaseConnect.Left = locX;
                m_PleaseConnect.Top = locY;
            }
        }

        /// <summary>
        /// Interactive connect. It drops any existing back end and resets history, tabs and tab
        /// numbering before asking anything, so a cancelled dialog leaves a disconnected window
        /// with one empty tab.
        /// </summary>
        private void Connect() {
            Disconnect();
            m_BackQueries.Clear();
            m_UniqueQueries.Clear();
            m_NaviQueryIdx = -1;
            UpdateNaviButtons();
            m_NextTabNr = 1;
            // remove all query tabs
            // A copy is walked: Mono's tab collection shifts under each removal.
            foreach (TabPage tp in new System.Collections.ArrayList(tabControlQueries.TabPages)) {
                tabControlQueries.TabPages.Remove(tp);
            }
            // A fresh tab is needed because GetCurQueryBox reads the selected tab, which the
            // prefab query below fills.
            AddNewTab(null);

            // check with what database type the user wants to work
            DatabaseSelectDialog dbSelectForm = new DatabaseSelectDialog();
            if (dbSelectForm.ShowDialog() != DialogResult.OK) {
                // user wants to leave
                return;
            }
            bool success = false;

            try {
                // setup connection to db server
                DBType = dbSelectForm.SelectedDatabase;
                // Slot0 uses DBLogic, Slot1 and Slot2 both use CompactDBLogic, and any other value
                // uses Net2Logic.
                switch (DBType) {
                    case DatabaseSelectDialog.DatabaseIndex.Slot0:
                        success = SetupDBLogic();
                        break;
                    case DatabaseSelectDialog.DatabaseIndex.Slot1:
                        success = SetupCompactDBLogic();
                        break;
                    case DatabaseSelectDialog.DatabaseIndex.Slot2:
                        success = SetupCompactDBLogic();
                        break;
                    default:
                        success = SetupNet2Logic();
                        break;
                }
            } catch (Exception ex) {
                ShowError(ex.Message);
            } finally {
                // return if we failed
                if (!success) {
                    // Runs whether setup returned false, was aborted or threw, so m_Logic is
                    // disposed and the window shown disconnected whenever no connection was made.
                    Disconnect();
                } else {
                    // we're connected
                    ShowConnected(true);

                    // populate prefab queries
                    m_PrefabQueries = m_Logic.GetPrefabQueries();
                    if (m_PrefabQueries.Count > 0) {
                        GetCurQueryBox().Text = m_PrefabQueries[0];
                        DoQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Asks for a host and connects, then lets the user pick an operator and enter a password
        /// before authenticating. Each cancel returns false, and a failed connect or logon also
        /// shows an error. WaitCursor wraps only the blocking server calls.
        /// </summary>
        private bool SetupNet2Logic() {
            // create the logic
            Net2Logic net2Logic = new Net2Logic();
            m_Logic = net2Logic;

            // ask for the host name
            HostSettingsForm connectForm = new HostSettingsForm();
            if (connectForm.ShowDialog() != DialogResult.OK) {
                // aborted
                return false;
            }

            bool success;

            // connect
            using (new WaitCursor()) {
                success = net2Logic.Connect(connectForm.GetHostText(), 8025);
            }
            if (!success) {
                ShowError(String.Format("Failed to connect to Net2 at {0}", connectForm.GetHostText()));
                return false;
            }

            UserPickerForm authForm = new UserPickerForm();
            authForm.ShowStatus(connectForm.GetHostText());
            authForm.LoadUsers(net2Logic.GetOperatorDict());
            if (authForm.ShowDialog() != DialogResult.OK) {
                // aborted
                return false;
            }

            // authenticate
            using (new WaitCursor()) {
                success = net2Logic.Authenticate(authForm.GetSelectedUserId(), authForm.GetPassword());
            }
            if (!success) {
                ShowError(String.Format("Failed to authenticate to Net2 as {0}", authForm.GetSelectedUserName()));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Asks for credentials and connects DBLogic with them; on failure the error shown comes
        /// from LastErrorMessage.
        /// </summary>
        private bool SetupDBLogic() {
            // create the logic
            DBLogic dbLogic = new DBLogic();
            m_Logic = dbLogic;

            // ask for the host name
            CredentialsForm connectForm = new CredentialsForm();
            if (connectForm.ShowDialog() != DialogResult.OK) {
                // aborted
                return false;
            }

            bool success;

            // connect
            using (new WaitCursor()) {
                success = dbLogic.Connect(connectForm.GetUserName(), connectForm.GetPassword());
            }
            if (!success) {
                ShowError(String.Format("Failed to connect to SQL DB: {0}", m_Logic.LastErrorMessage));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Asks for a database file, starting from the last one stored in Settings, then for a
        /// password, and opens the file with CompactDBLogic.
        /// </summary>
        private bool SetupCompactDBLogic() {
            // create the logic
            CompactDBLogic dbLogic = new CompactDBLogic();
            m_Logic = dbLogic;

            // ask for the sqlCe file or sql v3.5 cf file
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "SQL CE files (*.sdf)|*.sdf|SQL Server CE files (*.mdf)|*.mdf|all files (*.*)|*.*";
            ofd.FileName = Settings.Default.CompactDBFile;
            if (ofd.ShowDialog() != DialogResult.OK) {
                // aborted
                return false;
            }
            // The chosen file is saved before the password prompt, so it is remembered even when
            // that prompt is cancelled or opening fails.
            Settings.Default.CompactDBFile = ofd.FileName;
            Settings.Default.Save();

            // ask for password
            PasswordPromptForm pwdForm = new PasswordPromptForm();
            if (pwdForm.ShowDialog() != DialogResult.OK) {
                // aborted
                return false;
            }

            bool success;

            // connect
            using (new WaitCursor()) {
                success = dbLogic.Connect(ofd.FileName, pwdForm.Password);
            }
            if (!success) {
                ShowError(String.Format("Failed to open compact DB: {0}", m_Logic.LastErrorMessage));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Works when nothing is connected too: it disposes and clears m_Logic only when it is set,
        /// and resets the view every time.
        /// </summary>
        private void Disconnect() {
            if (m_Logic != null) {
                m_Logic.Dispose();
                m_Logic = null;
            }
            ShowConnected(false);
        }

        /// <summary>
        /// Back needs at least two entries because btnBack_Click reads the second newest; browsing
        /// needs two distinct queries to move between.
        /// </summary>
        private void UpdateNaviButtons() {
            btnBack.Enabled = (m_BackQueries.Count > 1);
            btnLeft.Enabled = (m_UniqueQueries.Count > 1);
            btnRight.Enabled = (m_UniqueQueries.Count > 1);
        }

        /// <summary>
        /// Text of the selected tab after m_Logic.CleanQuery, so it needs a connected m_Logic.
        /// </summary>
        private string GetQuery() {
            return m_Logic.CleanQuery(GetCurQueryBox().Text);
        }

        /// <summary>
        /// Shows or hides the result controls. Hiding also unbinds the grid, so an old result does
        /// not stay on screen next to a failed or non-select run.
        /// </summary>
        private void ShowResult(bool value) {
            btnExport.Visible = value;
            lblRowCountText.Visible = value;
            lblRowCountValue.Visible = value;
            cbxFill.Visible = value;
            if (!value) {
                dgvQueryResult.DataSource = null;
            }
        }

        /// <summary>
        /// Runs the selected tab's query, asking for Yes first when it is a non-select. The text is
        /// split on the separator chosen in cbxMultiQuerySep and each part runs in order, but only
        /// the DataSet of the last part is shown. A successful run is recorded in both history
        /// lists. Any exception is shown in a dialog, and the button is re-enabled afterwards.
        /// </summary>
        private void DoQuery() {
            string query = GetQuery();
            if (query.Length <= 0) {
                MessageBox.Show("Please enter a query", "Query missing", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // some possible queries have huge tables, block the query button while querying
            btnDoQuery.Enabled = false;
            // hide results while querying
            ShowResult(false);
            // Lets the disabled button and the hidden grid repaint before the blocking query runs
            // on the UI thread.
            Application.DoEvents();

            try {
                DataSet ds = null;

                // The non-select test is made on the whole text, not on each part.
                bool isNonSelectQuery = m_Logic.IsNonSelectQuery(query);
                if (isNonSelectQuery) {
                    // warn user that it might be a bad idea
                    if (MessageBox.Show("Are you sure about this non-select query?\nIt could damage your data.", "Beware!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) {
                        btnDoQuery.Enabled = true;
                        return;
                    }
                }

                // do the actual query
                string[] delimiters = new string[1] { cbxMultiQuerySep.Text };
                string[] queryParts = query.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                foreach (string queryPart in queryParts) {
                    string queryPartT = queryPart.Trim();
                    if (queryPartT.Length > 0) {
                        m_Logger.Debug(String.Format("Perform query: {0}", queryPartT));
                        ds = m_Logic.DoQuery(queryPartT);
                    }
                }

                // Only a select must return a table; a non-select run counts as done when nothing
                // threw.
                if (!isNonSelectQuery) {
                    // check the result
                    if (ds == null || ds.Tables.Count <= 0) {
                        throw new Exception("Query failed");
                    }
                }

                // voeg het toe aan het overzicht van laatste 50 queries
                if (m_BackQueries.Count <= 0 || !m_BackQueries[m_BackQueries.Count - 1].Equals(query)) {
                    m_BackQueries.Add(query);
                    if (m_BackQueries.Count > MAX_BACK) {
                        m_BackQueries.RemoveAt(0);
                    }
                }

                // unique list
                if (!m_UniqueQueries.Contains(query)) {
                    m_UniqueQueries.Add(query);
                }

                // The unique list is trimmed by the same cap, oldest first.
                if (m_UniqueQueries.Count > MAX_BACK) {
                    m_UniqueQueries.RemoveAt(0);
                }

                UpdateNaviButtons();

                if (isNonSelectQuery) {
                    ShowResult(false);
                    MessageBox.Show("Successfully executed");
                } else {
                    // tell datagridview the results; Mono's grid fails sizing cells while binding
                    // adds columns, so the column mode is set again after binding
                    dgvQueryResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                    dgvQueryResult.DataSource = ds.Tables[0].DefaultView;
                    // Calling the checkbox handler directly restores Fill or AllCells mode from
                    // cbxFill once binding is done.
                    cbxFill_CheckedChanged(cbxFill, EventArgs.Empty);
                    lblRowCountValue.Text = ds.Tables[0].Rows.Count.ToString();

                    // show export button again
                    ShowResult(true);

                }
            } catch (Exception ex) {
                m_Logger.Debug(String.Format("Error: {0}", ex.Message));
                ShowError(ex.ToString());
            }
            btnDoQuery.Enabled = true;
        }

        /// <summary>
        /// Logs the message, then shows it in a modal error box.
        /// </summary>
        private void ShowError(string msg) {
            m_Logger.Debug(String.Format("Error: {0}", msg));
            MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Returns the editor of the tab titled tabName, creating the tab if absent, and selects
        /// it. A null or empty name always makes a new tab titled "query N". Each tab holds one
        /// multiline TextBox as control 0, which GetCurQueryBox and this method cast to.
        /// </summary>
        private TextBox AddNewTab(string tabName = null) {
            TabPage tabPage = FindExistingTab(tabName);
            TextBox tb;
            if (tabPage != null) {
                tb = (TextBox)tabPage.Controls[0];
            } else {
                tabPage = new TabPage(String.IsNullOrEmpty(tabName) ? String.Format("query {0}", m_NextTabNr++) : tabName);
                tb = new TextBox();
                tb.Multiline = true;
                tb.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                tb.Size = tabPage.ClientSize;
                tb.AcceptsTab = true;
                tabPage.Controls.Add(tb);
                tabControlQueries.TabPages.Add(tabPage);
            }
            tabControlQueries.SelectedTab = tabPage;
            return tb;
        }

        /// <summary>
        /// Exact, case-sensitive title match; null or empty names never match.
        /// </summary>
        private TabPage FindExistingTab(string tabName) {
            if (!String.IsNullOrEmpty(tabName)) {
                foreach (TabPage tabPage in tabControlQueries.TabPages) {
                    if (tabName.Equals(tabPage.Text)) {
                        return tabPage;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Wraps the browse index at both ends and loads that query into the current tab without
        /// running it. Example: with three queries, index -1 or -2 becomes 2 and index 3 becomes 0.
        /// </summary>
        private void HandleNavi() {
            if (m_NaviQueryIdx < 0) {
                m_NaviQueryIdx = m_UniqueQueries.Count - 1;
            } else if (m_NaviQueryIdx >= m_UniqueQueries.Count) {
                m_NaviQueryIdx = 0;
            }
            GetCurQueryBox().Text = m_UniqueQueries[m_NaviQueryIdx];
            UpdateNaviButtons();
        }


        /// <summary>
        /// Relies on a selected tab whose first control is the TextBox made by AddNewTab.
        /// </summary>
        private TextBox GetCurQueryBox() {
            return (TextBox)tabControlQueries.SelectedTab.Controls[0];
        }

        /// <summary>
        /// Returns null instead of throwing when either index lies outside the grid.
        /// </summary>
        private DataGridViewCell GetCell(int rowIndex, int columnIndex) {
            try {
                return dgvQueryResult.Rows[rowIndex].Cells[columnIndex];
            } catch {
                // too bad...
                return null;
            }
        }

        /// <summary>
        /// F11 toggles between normal and maximized and leaves a minimized window alone. The key is
        /// still passed to the base handler, so F11 is not consumed here.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
            int keyCode = msg.WParam.ToInt32();
            
            // check for F11
            if (keyCode == (int)Keys.F11) {
                switch (WindowState) {
                    case FormWindowState.Normal:
                        WindowState = FormWindowState.Maximized;
                        break;
                    case FormWindowState.Maximized:
                        WindowState = FormWindowState.Normal;
                        break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// Closing the window disposes the back end.
        /// </summary>
        private void MainFormFormClosing(object sender, FormClosingEventArgs e) {
            Disconnect();
        }

        /// <summary>
        /// Runs on a worker thread, keeping the UI thread free while the splash is up.
        /// </summary>
        private void bgwSplash_DoWork(object sender, DoWorkEventArgs e) {
            // let the splash show for 3 secs
            System.Threading.Thread.Sleep(3000);
        }

        /// <summary>
        /// Raised on the UI thread when the wait ends; closing the modal splash returns control
        /// from ShowDialog in MainForm_Load.
        /// </summary>
        private void bgwSplash_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            m_SplashForm.Close();
        }
        /// <summary>
        /// The worker must start before ShowDialog, which blocks until the completion handler
        /// closes the splash about three seconds later. The splash is skipped after a command-line
        /// logon.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e) {
            if (!m_ConnectedToNet2) {
                // show the splash form
                bgwSplash.RunWorkerAsync();
                m_SplashForm = new AboutDialog("Net2Query Tool");
                m_SplashForm.SetCloseVisible = false;
                m_SplashForm.SetMiddleText = m_FullVersion;
                m_SplashForm.ShowDialog();
            }
        }

        /// <summary>
        /// Reuses the splash instance when one exists, this time with its close button shown.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e) {
            if (m_SplashForm == null) {
                m_SplashForm = new AboutDialog("Net2Query Tool");
                m_SplashForm.SetMiddleText = m_FullVersion;
            }
            // show the splash form
            m_SplashForm.SetCloseVisible = true;
            m_SplashForm.ShowDialog();
        }

        private void MainForm_Shown(object sender, EventArgs e) {
            // After a command-line connection no connect dialog is needed; otherwise Connect asks
            // for one.
            if (m_ConnectedToNet2) {
                // Mirrors the success branch of Connect: one tab, the connected view, and the
                // first prefab query run at once.
                DBType = DatabaseSelectDialog.DatabaseIndex.Slot3;
                AddNewTab(null);
                ShowConnected(true);
                // populate prefab queries
                m_PrefabQueries = m_Logic.GetPrefabQueries();
                if (m_PrefabQueries.Count > 0) {
                    GetCurQueryBox().Text = m_PrefabQueries[0];
                    DoQuery();
                }
            } else {
                Connect();
            }
        }

        /// <summary>
        /// The item's text, set by ShowConnected, tells which action applies.
        /// </summary>
        private void connectToolStripMenuItem_Click(object sender, EventArgs e) {
            if (connectToolStripMenuItem.Text.Equals("Connect")) {
                Connect();
            } else {
                Disconnect();
            }
        }

        private void btnDoQuery_Click(object sender, EventArgs e) {
            DoQuery();
        }

        /// <summary>
        /// Removes the newest two history entries and reruns the older one, which DoQuery appends
        /// again. Example: [A, B, C] puts B in the tab, drops C and B to leave [A], and a
        /// successful rerun gives [A, B]. For the all-tables listing, the saved scroll row is
        /// restored when the result still has that many rows.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e) {
            GetCurQueryBox().Text = m_BackQueries[m_BackQueries.Count - 2];
            m_BackQueries.RemoveAt(m_BackQueries.Count - 1);
            m_BackQueries.RemoveAt(m_BackQueries.Count - 1);
            UpdateNaviButtons();
            DoQuery();
            if ((dgvQueryResult.RowCount > m_SavedScrollPosition) && isAllTablesQuery) {
                dgvQueryResult.FirstDisplayedScrollingRowIndex = m_SavedScrollPosition;
            }
        }

        /// <summary>
        /// True when the current tab holds exactly BaseLogic.QRY_ALL_TABLES, uncleaned. The grid
        /// click and hover handlers offer table actions only then.
        /// </summary>
        private bool isAllTablesQuery {
            get {
                return BaseLogic.QRY_ALL_TABLES.Equals(GetCurQueryBox().Text);
            }
        }

        /// <summary>
        /// Replaces the current tab's text with the whole file; errors are shown in a dialog.
        /// </summary>
        private void btnLoadQuery_Click(object sender, EventArgs e) {
            if (dlgOpenQuery.ShowDialog() == DialogResult.OK) {
                string filename = dlgOpenQuery.FileName;
                try {
                    TextReader reader = new StreamReader(filename);
                    GetCurQueryBox().Text = reader.ReadToEnd();
                    reader.Close();
                } catch (Exception ex) {
                    MessageBox.Show(ex.ToString(), "Error Occured", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Writes the current tab's text plus a line break, overwriting the file.
        /// </summary>
        private void btnSaveQuery_Click(object sender, EventArgs e) {
            if (dlgSaveQuery.ShowDialog() == DialogResult.OK) {
                string filename = dlgSaveQuery.FileName;
                try {
                    using (TextWriter writer = new StreamWriter(filename)) {
                        writer.WriteLine(GetCurQueryBox().Text);
                    }
                } catch (Exception ex) {
                    ShowError(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Wired to the checkbox's Click event and also called directly by DoQuery after binding,
        /// so sender must be a CheckBox.
        /// </summary>
        private void cbxFill_CheckedChanged(object sender, EventArgs e) {
            // fill columns when checked, else use compact mode
            if (((CheckBox)sender).Checked) {
                dgvQueryResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            } else {
                dgvQueryResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            }
        }

        /// <summary>
        /// Exports the grid as shown. The separator follows the filter chosen in the save dialog,
        /// and header names come from the grid columns. Quoting works as in WriteExportFile, and
        /// the header line depends on m_addHeader.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e) {
            if (dlgExportData.ShowDialog() == DialogResult.OK) {
                string filename = dlgExportData.FileName;
                try {
                    if (dgvQueryResult.Rows.Count <= 0) {
                        throw new Exception("Nothing to export!");
                    }
                    // get the delimiter char
                    char delChar = new char[] { ',', ';', '|', '\t' }[dlgExportData.FilterIndex - 1];

                    using (TextWriter writer = new StreamWriter(filename)) {
                        // do the headerline
                        if (m_addHeader) {
                            StringBuilder builder = new StringBuilder();
                            bool needDelim = false;
                            foreach (DataGridViewColumn ddl in dgvQueryResult.Columns) {
                                if (needDelim) {
                                    builder.Append(delChar);
                                } else {
                                    needDelim = true;
                                }
                                builder.Append(ddl.Name);
                            }
                            writer.WriteLine(builder.ToString());
                        }

                        // do the rows
                        foreach (DataGridViewRow ddr in dgvQueryResult.Rows) {
                            // The grid's new-record row, where it shows one, is never written.
                            if (!ddr.IsNewRow) {
                                List<string> cellValues = new List<string>();
                                foreach (DataGridViewCell ddc in ddr.Cells) {
                                    string tmp = ddc.Value.ToString();
                                    if (!tmp.StartsWith("\"") && !tmp.EndsWith("\"") && tmp.IndexOf(delChar) >= 0) {
                                        tmp = String.Format("\"{0}\"", tmp);
                                    }
                                    cellValues.Add(tmp);
                                }
                                writer.WriteLine(String.Join(new string(delChar, 1), cellValues.ToArray()));
                            }
                        }
                    }
                } catch (Exception ex) {
                    ShowError(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Wired to CellContentClick. On the all-tables listing, a table-name cell builds a select
        /// of the first 100 rows and a table-type cell builds a TableInfo query. Stored procedure
        /// and function cells open their definition in a tab named after them, and any other cell
        /// holding bytes opens BlobViewerForm. Headers are compared with BaseLogic constants,
        /// upper-cased only for the table columns.
        /// </summary>
        private void dgvQueryResult_CellClick(object sender, DataGridViewCellEventArgs e) {
            if ((e.ColumnIndex >= 0) && (e.RowIndex >= 0)) {
                if (isAllTablesQuery && dgvQueryResult.Columns[e.ColumnIndex].HeaderText.ToUpper().Equals(BaseLogic.TABLENAME_COL)) {
                    // generate a query for the table that the user has selected
                    DataGridViewRow ddr = dgvQueryResult.Rows[e.RowIndex];
                    string tableName = ddr.Cells[e.ColumnIndex].FormattedValue.ToString();
                    // Names containing a space are wrapped in double quotes: Order Lines becomes
                    // "Order Lines".
                    if (tableName.Contains(" ")) {
                        tableName = String.Format("\"{0}\"", tableName);
                    }
                    string tableSchema = ddr.Cells[BaseLogic.TABLESCHEMA_COL].FormattedValue.ToString();
                    if (tableSchema.Length > 0) {
                        GetCurQueryBox().Text = String.Format("select top(100) * from {0}.{1}", tableSchema, tableName);
                    } else {
                        GetCurQueryBox().Text = String.Format("select top(100) * from {0}", tableName);
                    }
                    // Saved so that Go Back can scroll the listing back to where the user was.
                    m_SavedScrollPosition = dgvQueryResult.FirstDisplayedScrollingRowIndex;
                    DoQuery();
                } else if (isAllTablesQuery && dgvQueryResult.Columns[e.ColumnIndex].HeaderText.ToUpper().Equals(BaseLogic.TABLETYPE_COL)) {
                    // generate a column type query for the table that the user has selected
                    DataGridViewRow ddr = dgvQueryResult.Rows[e.RowIndex];
                    // The table name is read from the column just left of the type column, so this
                    // depends on the listing's column order.
                    string tableName = ddr.Cells[e.ColumnIndex - 1].FormattedValue.ToString();
                    string tableSchema = ddr.Cells[BaseLogic.TABLESCHEMA_COL].FormattedValue.ToString();
                    if (tableSchema.Length <= 0) {
                        // An empty schema is written as "..." inside the brackets, for example
                        // [TableInfo(...)(Users)].
                        tableSchema = "...";
                    }
                    GetCurQueryBox().Text = String.Format("[TableInfo({0})({1})]", tableSchema, tableName);
                    m_SavedScrollPosition = dgvQueryResult.FirstDisplayedScrollingRowIndex;
                    DoQuery();
                } else if (dgvQueryResult.Columns[e.ColumnIndex].HeaderText.Equals(BaseLogic.STOREDPROC_COL)) {
                    // get the name of the stored procedure
                    string name = dgvQueryResult.Rows[e.RowIndex].Cells[e.ColumnIndex].FormattedValue.ToString();
                    // try to get the text of the stored procedure
                    string sps = GetStoredProcOrFunction(name);
                    if (String.IsNullOrEmpty(sps)) {
                        ShowError(String.Format("The stored procedure '{0}' could not be read or has no definition", name));
                        return;
                    }
                    // AddNewTab reuses a tab with the same title, so clicking the same procedure
                    // again overwrites that tab's text.
                    AddNewTab(name).Text = sps;
                } else if (dgvQueryResult.Columns[e.ColumnIndex].HeaderText.Equals(BaseLogic.FUNCTION_COL)) {
                    // get the name of the function
                    string name = dgvQueryResult.Rows[e.RowIndex].Cells[e.ColumnIndex].FormattedValue.ToString();
                    // try to get the text of the function
                    string sps = GetStoredProcOrFunction(name);
                    if (String.IsNullOrEmpty(sps)) {
                        ShowError(String.Format("The function '{0}' could not be read or has no definition", name));
                        return;
                    }
                    AddNewTab(name).Text = sps;
                } else {
                    DataGridViewCell cell = GetCell(e.RowIndex, e.ColumnIndex);
                    if (cell.Value is Byte[]) {
                        using (BlobViewer.BlobViewerForm bf = new BlobViewer.BlobViewerForm(cell)) {
                            bf.ShowDialog();
                        }
                    }
                }
            }
        }

        private void dgvQueryResult_DataError(object sender, DataGridViewDataErrorEventArgs e) {
            // just to get rid of error message in datagridview
        }

        /// <summary>
        /// Lets the next visit to the grid show a tooltip again.
        /// </summary>
        private void dgvQueryResult_MouseLeave(object sender, EventArgs e) {
            m_TableTipped = false;
        }

        private void dgvQueryResult_CellMouseLeave(object sender, DataGridViewCellEventArgs e) {
            dgvQueryResult.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Follows the same cases as dgvQueryResult_CellClick to show a hand cursor and one hint
        /// per grid visit over clickable cells; CellMouseLeave restores the default cursor.
        /// </summary>
        private void dgvQueryResult_CellMouseEnter(object sender, DataGridViewCellEventArgs e) {
            if ((e.ColumnIndex >= 0) && (e.RowIndex >= 0)) {
                if (isAllTablesQuery && dgvQueryResult.Columns[e.ColumnIndex].Name.ToUpper().Equals(BaseLogic.TABLENAME_COL)) {
                    dgvQueryResult.Cursor = Cursors.Hand;
                    if (!m_TableTipped) {
                        ShowGridToolTip("Click to generate select query for this table");
                    }
                } else if (isAllTablesQuery && dgvQueryResult.Columns[e.ColumnIndex].Name.ToUpper().Equals(BaseLogic.TABLETYPE_COL)) {
                    dgvQueryResult.Cursor = Cursors.Hand;
                    if (!m_TableTipped) {
                        ShowGridToolTip("Click to generate column type query for this table");
                    }
                } else if (dgvQueryResult.Columns[e.ColumnIndex].HeaderText.Equals(BaseLogic.STOREDPROC_COL)) {
                    dgvQueryResult.Cursor = Cursors.Hand;
                    if (!m_TableTipped) {
                        ShowGridToolTip("Click to open a new query tab for this stored procedure");
                    }
                } else if (dgvQueryResult.Columns[e.ColumnIndex].HeaderText.Equals(BaseLogic.FUNCTION_COL)) {
                    dgvQueryResult.Cursor = Cursors.Hand;
                    if (!m_TableTipped) {
                        ShowGridToolTip("Click to open a new query tab for this function");
                    }
                } else {
                    DataGridViewCell cell = GetCell(e.RowIndex, e.ColumnIndex);
                    if (cell != null && cell.Value is Byte[]) {
                        dgvQueryResult.Cursor = Cursors.Hand;
                        if (!m_TableTipped) {
                            ShowGridToolTip("Click to show options for binary data");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The tooltip is placed relative to the form, so the grid-relative Y is shifted by the
        /// tops of Panel2, the result group box and the grid; it stays up for 2000 ms.
        /// </summary>
        private void ShowGridToolTip(string tip) {
            m_TableTipped = true;
            Point mousePos = dgvQueryResult.PointToClient(Control.MousePosition);
            m_ToolTip.Show(tip, this, mousePos.X, splitContainer.Panel2.Top + gbxResult.Top + dgvQueryResult.Top + mousePos.Y, 2000);
        }

        /// <summary>
        /// Lets the user pick from m_PrefabQueries, loaded at connect time, and runs the choice
        /// unless it is empty.
        /// </summary>
        private void btnPrefabQuery_Click(object sender, EventArgs e) {
            ListPickerDialog prefabForm = new ListPickerDialog();
            prefabForm.SetChoices = m_PrefabQueries;
            if (prefabForm.ShowDialog() == DialogResult.OK) {
                GetCurQueryBox().Text = prefabForm.SelectedChoice;
                if (GetCurQueryBox().Text.Length > 0) {
                    DoQuery();
                }
            }
        }

        /// <summary>
        /// Reads a definition through OBJECT_DEFINITION. Single quotes are doubled, so a name like
        /// a'b becomes a''b inside the literal. Returns null when the query gives no table, no row
        /// or a NULL value.
        /// </summary>
        private string GetStoredProcOrFunction(string name) {
            string query = String.Format("SELECT OBJECT_DEFINITION (OBJECT_ID(N'{0}'))", (name ?? String.Empty).Replace("'", "''"));
            DataSet ds = m_Logic.DoQuery(query);
            string definition = null;
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Rows[0][0] != DBNull.Value) {
                definition = ds.Tables[0].Rows[0].Field<string>(0);
            }
            return definition;
        }

        /// <summary>
        /// The index may leave the list range here; HandleNavi wraps it.
        /// </summary>
        private void btnLeft_Click(object sender, EventArgs e) {
            m_NaviQueryIdx--;
            HandleNavi();
        }

        private void btnRight_Click(object sender, EventArgs e) {
            m_NaviQueryIdx++;
            HandleNavi();
        }

        /// <summary>
        /// Keeps the "Please connect!" label centred.
        /// </summary>
        private void MainForm_Resize(object sender, EventArgs e) {
            HandlePleasePosition();
        }

        private void addQueryTabToolStripMenuItem_Click(object sender, EventArgs e) {
            AddNewTab(null);
        }

        /// <summary>
        /// Removes the selected tab; contextMenuStrip_Opening disables this item while it is the
        /// only tab.
        /// </summary>
        private void closeThisTabToolStripMenuItem_Click(object sender, EventArgs e) {
            tabControlQueries.TabPages.Remove(tabControlQueries.SelectedTab);
        }

        /// <summary>
        /// Keeps only the selected tab.
        /// </summary>
        private void closeAllOtherTabsToolStripMenuItem_Click(object sender, EventArgs e) {
            TabPage selectedTab = tabControlQueries.SelectedTab;
            // A copy is walked: Mono's tab collection shifts under each removal.
            foreach (TabPage tabPage in new System.Collections.ArrayList(tabControlQueries.TabPages)) {
                if (!tabPage.Equals(selectedTab)) {
                    tabControlQueries.TabPages.Remove(tabPage);
                }
            }
        }

        /// <summary>
        /// Both close items need at least two tabs, so the last tab, which GetCurQueryBox depends
        /// on, cannot be closed.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, CancelEventArgs e) {
            closeAllOtherTabsToolStripMenuItem.Enabled = (tabControlQueries.TabPages.Count > 1);
            closeThisTabToolStripMenuItem.Enabled = (tabControlQueries.TabPages.Count > 1);
        }

        private void dgvQueryResult_DataError_1(object sender, DataGridViewDataErrorEventArgs e) {
            // just to get rid of error message in datagridview
        }

        private void stripWhitespaceToolStripMenuItem_Click(object sender, EventArgs e) {
            TextBox tb = GetCurQueryBox();
            tb.Text = StringCleaner.TrimLines(tb.Text);
        }

        private void stripCodeFragmentsToolStripMenuItem_Click(object sender, EventArgs e) {
            TextBox tb = GetCurQueryBox();
            tb.Text = StringCleaner.StripSeparators(tb.Text);
        }

        private void stripCommentsToolStripMenuItem_Click(object sender, EventArgs e) {
            TextBox tb = GetCurQueryBox();
            tb.Text = StringCleaner.ApplyTemplates(tb.Text, false, false);
        }

        /// <summary>
        /// Renaming changes which tab AddNewTab reuses, because FindExistingTab matches on titles;
        /// the new title is taken as entered.
        /// </summary>
        private void renameQueryTabToolStripMenuItem_Click(object sender, EventArgs e) {
            TabPage tabPage = tabControlQueries.SelectedTab;
            if (tabPage != null) {
                TextInputDialog renameForm = new TextInputDialog("Rename query tab");
                renameForm.InputText = tabPage.Text;
                if (renameForm.ShowDialog() == DialogResult.OK) {
                    tabPage.Text = renameForm.InputText;
                }
            }
        }

        /// <summary>
        /// Keeps m_addHeader in step with the box for both export paths.
        /// </summary>
        private void cbAddColumnNames_CheckedChanged(object sender, EventArgs e) {
            m_addHeader = cbAddColumnNames.Checked;
        }

        private IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. cbxMultiQuerySep offers ";" and "GO" as literal split tokens, and
        /// dlgExportData's four filters fix the separator order used by btnExport_Click. The split
        /// container starts hidden until ShowConnected, and Go Back starts disabled. cbxFill is
        /// wired through Click, and the grid's click handler hangs on CellContentClick, with
        /// DataError going to dgvQueryResult_DataError_1.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.dlgOpenQuery = new System.Windows.Forms.OpenFileDialog();
            this.dlgExportData = new System.Windows.Forms.SaveFileDialog();
            this.dlgSaveQuery = new System.Windows.Forms.SaveFileDialog();
            this.bgwSplash = new System.ComponentModel.BackgroundWorker();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.connectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.gbxQuery = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbxMultiQuerySep = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabControlQueries = new System.Windows.Forms.TabControl();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addQueryTabToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renameQueryTabToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeThisTabToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeAllOtherTabsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.queryFormattingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stripWhitespaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stripCodeFragmentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stripCommentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnLoadQuery = new System.Windows.Forms.Button();
            this.btnSaveQuery = new System.Windows.Forms.Button();
            this.btnRight = new System.Windows.Forms.Button();
            this.btnLeft = new System.Windows.Forms.Button();
            this.btnPrefabQuery = new System.Windows.Forms.Button();
            this.btnDoQuery = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.gbxResult = new System.Windows.Forms.GroupBox();
            this.cbAddColumnNames = new System.Windows.Forms.CheckBox();
            this.lblRowCountValue = new System.Windows.Forms.Label();
            this.lblRowCountText = new System.Windows.Forms.Label();
            this.btnExport = new System.Windows.Forms.Button();
            this.cbxFill = new System.Windows.Forms.CheckBox();
            this.dgvQueryResult = new System.Windows.Forms.DataGridView();
            this.menuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.gbxQuery.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.gbxResult.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvQueryResult)).BeginInit();
            this.SuspendLayout();
            // 
            // dlgOpenQuery
            // 
            this.dlgOpenQuery.FileName = "net2query.sql";
            this.dlgOpenQuery.Filter = "Query (*.sql)|*.sql";
            // 
            // dlgExportData
            // 
            this.dlgExportData.FileName = "net2export.csv";
            this.dlgExportData.Filter = "Comma separated (*.csv)|*.csv|Semicolon separated (*.csv)|*.csv|Pipe separated (*.csv)|*.csv|Tab separated (*.csv)|*.csv";
            // 
            // dlgSaveQuery
            // 
            this.dlgSaveQuery.FileName = "net2query.sql";
            this.dlgSaveQuery.Filter = "Query (*.sql)|*.sql";
            // 
            // bgwSplash
            // 
            this.bgwSplash.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwSplash_DoWork);
            this.bgwSplash.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwSplash_RunWorkerCompleted);
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(769, 24);
            this.menuStrip.TabIndex = 5;
            this.menuStrip.Text = "menuStrip1";
            // 
            // connectToolStripMenuItem
            // 
            this.connectToolStripMenuItem.Name = "connectToolStripMenuItem";
            this.connectToolStripMenuItem.Size = new System.Drawing.Size(64, 20);
            this.connectToolStripMenuItem.Text = "Connect";
            this.connectToolStripMenuItem.Click += new System.EventHandler(this.connectToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(52, 20);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // splitContainer
            // 
            this.splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer.Location = new System.Drawing.Point(0, 27);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.gbxQuery);
            this.splitContainer.Panel1MinSize = 200;
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.gbxResult);
            this.splitContainer.Panel2MinSize = 100;
            this.splitContainer.Size = new System.Drawing.Size(769, 513);
            this.splitContainer.SplitterDistance = 232;
            this.splitContainer.TabIndex = 6;
            this.splitContainer.Visible = false;
            // 
            // gbxQuery
            // 
            this.gbxQuery.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxQuery.Controls.Add(this.label2);
            this.gbxQuery.Controls.Add(this.cbxMultiQuerySep);
            this.gbxQuery.Controls.Add(this.label1);
            this.gbxQuery.Controls.Add(this.tabControlQueries);
            this.gbxQuery.Controls.Add(this.btnLoadQuery);
            this.gbxQuery.Controls.Add(this.btnSaveQuery);
            this.gbxQuery.Controls.Add(this.btnRight);
            this.gbxQuery.Controls.Add(this.btnLeft);
            this.gbxQuery.Controls.Add(this.btnPrefabQuery);
            this.gbxQuery.Controls.Add(this.btnDoQuery);
            this.gbxQuery.Controls.Add(this.btnBack);
            this.gbxQuery.Location = new System.Drawing.Point(0, 3);
            this.gbxQuery.Name = "gbxQuery";
            this.gbxQuery.Size = new System.Drawing.Size(766, 226);
            this.gbxQuery.TabIndex = 5;
            this.gbxQuery.TabStop = false;
            this.gbxQuery.Text = "Queries";
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(107, 201);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(122, 13);
            this.label2.TabIndex = 44;
            this.label2.Text = "Browse previous queries";
            // 
            // cbxMultiQuerySep
            // 
            this.cbxMultiQuerySep.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxMultiQuerySep.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxMultiQuerySep.FormattingEnabled = true;
            this.cbxMultiQuerySep.Items.AddRange(new object[] {
            ";",
            "GO"});
            this.cbxMultiQuerySep.Location = new System.Drawing.Point(511, 197);
            this.cbxMultiQuerySep.Name = "cbxMultiQuerySep";
            this.cbxMultiQuerySep.Size = new System.Drawing.Size(48, 21);
            this.cbxMultiQuerySep.TabIndex = 43;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(565, 202);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(105, 13);
            this.label1.TabIndex = 42;
            this.label1.Text = "Multi query separator";
            // 
            // tabControlQueries
            // 
            this.tabControlQueries.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControlQueries.ContextMenuStrip = this.contextMenuStrip;
            this.tabControlQueries.Location = new System.Drawing.Point(6, 19);
            this.tabControlQueries.Name = "tabControlQueries";
            this.tabControlQueries.SelectedIndex = 0;
            this.tabControlQueries.Size = new System.Drawing.Size(667, 172);
            this.tabControlQueries.TabIndex = 41;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addQueryTabToolStripMenuItem,
            this.renameQueryTabToolStripMenuItem,
            this.closeThisTabToolStripMenuItem,
            this.closeAllOtherTabsToolStripMenuItem,
            this.toolStripMenuItem1,
            this.queryFormattingToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(180, 120);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // addQueryTabToolStripMenuItem
            // 
            this.addQueryTabToolStripMenuItem.Name = "addQueryTabToolStripMenuItem";
            this.addQueryTabToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.addQueryTabToolStripMenuItem.Text = "Add Query Tab";
            this.addQueryTabToolStripMenuItem.Click += new System.EventHandler(this.addQueryTabToolStripMenuItem_Click);
            // 
            // renameQueryTabToolStripMenuItem
            // 
            this.renameQueryTabToolStripMenuItem.Name = "renameQueryTabToolStripMenuItem";
            this.renameQueryTabToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.renameQueryTabToolStripMenuItem.Text = "Rename Query Tab";
            this.renameQueryTabToolStripMenuItem.Click += new System.EventHandler(this.renameQueryTabToolStripMenuItem_Click);
            // 
            // closeThisTabToolStripMenuItem
            // 
            this.closeThisTabToolStripMenuItem.Name = "closeThisTabToolStripMenuItem";
            this.closeThisTabToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.closeThisTabToolStripMenuItem.Text = "Close This Tab";
            this.closeThisTabToolStripMenuItem.Click += new System.EventHandler(this.closeThisTabToolStripMenuItem_Click);
            // 
            // closeAllOtherTabsToolStripMenuItem
            // 
            this.closeAllOtherTabsToolStripMenuItem.Name = "closeAllOtherTabsToolStripMenuItem";
            this.closeAllOtherTabsToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.closeAllOtherTabsToolStripMenuItem.Text = "Close All Other Tabs";
            this.closeAllOtherTabsToolStripMenuItem.Click += new System.EventHandler(this.closeAllOtherTabsToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(176, 6);
            // 
            // queryFormattingToolStripMenuItem
            // 
            this.queryFormattingToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stripWhitespaceToolStripMenuItem,
            this.stripCodeFragmentsToolStripMenuItem,
            this.stripCommentsToolStripMenuItem});
            this.queryFormattingToolStripMenuItem.Name = "queryFormattingToolStripMenuItem";
            this.queryFormattingToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.queryFormattingToolStripMenuItem.Text = "Query formatting";
            // 
            // stripWhitespaceToolStripMenuItem
            // 
            this.stripWhitespaceToolStripMenuItem.Name = "stripWhitespaceToolStripMenuItem";
            this.stripWhitespaceToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.stripWhitespaceToolStripMenuItem.Text = "Strip whitespace";
            this.stripWhitespaceToolStripMenuItem.Click += new System.EventHandler(this.stripWhitespaceToolStripMenuItem_Click);
            // 
            // stripCodeFragmentsToolStripMenuItem
            // 
            this.stripCodeFragmentsToolStripMenuItem.Name = "stripCodeFragmentsToolStripMenuItem";
            this.stripCodeFragmentsToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.stripCodeFragmentsToolStripMenuItem.Text = "Strip code fragments";
            this.stripCodeFragmentsToolStripMenuItem.Click += new System.EventHandler(this.stripCodeFragmentsToolStripMenuItem_Click);
            // 
            // stripCommentsToolStripMenuItem
            // 
            this.stripCommentsToolStripMenuItem.Name = "stripCommentsToolStripMenuItem";
            this.stripCommentsToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.stripCommentsToolStripMenuItem.Text = "Strip comments";
            this.stripCommentsToolStripMenuItem.Click += new System.EventHandler(this.stripCommentsToolStripMenuItem_Click);
            // 
            // btnLoadQuery
            // 
            this.btnLoadQuery.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLoadQuery.Location = new System.Drawing.Point(682, 125);
            this.btnLoadQuery.Name = "btnLoadQuery";
            this.btnLoadQuery.Size = new System.Drawing.Size(75, 23);
            this.btnLoadQuery.TabIndex = 40;
            this.btnLoadQuery.Text = "Load query";
            this.btnLoadQuery.UseVisualStyleBackColor = true;
            this.btnLoadQuery.Click += new System.EventHandler(this.btnLoadQuery_Click);
            // 
            // btnSaveQuery
            // 
            this.btnSaveQuery.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveQuery.Location = new System.Drawing.Point(682, 154);
            this.btnSaveQuery.Name = "btnSaveQuery";
            this.btnSaveQuery.Size = new System.Drawing.Size(75, 23);
            this.btnSaveQuery.TabIndex = 39;
            this.btnSaveQuery.Text = "Save query";
            this.btnSaveQuery.UseVisualStyleBackColor = true;
            this.btnSaveQuery.Click += new System.EventHandler(this.btnSaveQuery_Click);
            // 
            // btnRight
            // 
            this.btnRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRight.Location = new System.Drawing.Point(55, 197);
            this.btnRight.Name = "btnRight";
            this.btnRight.Size = new System.Drawing.Size(43, 23);
            this.btnRight.TabIndex = 38;
            this.btnRight.Text = ">";
            this.btnRight.UseVisualStyleBackColor = true;
            this.btnRight.Click += new System.EventHandler(this.btnRight_Click);
            // 
            // btnLeft
            // 
            this.btnLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnLeft.Location = new System.Drawing.Point(6, 197);
            this.btnLeft.Name = "btnLeft";
            this.btnLeft.Size = new System.Drawing.Size(43, 23);
            this.btnLeft.TabIndex = 37;
            this.btnLeft.Text = "<";
            this.btnLeft.UseVisualStyleBackColor = true;
            this.btnLeft.Click += new System.EventHandler(this.btnLeft_Click);
            // 
            // btnPrefabQuery
            // 
            this.btnPrefabQuery.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrefabQuery.Location = new System.Drawing.Point(682, 21);
            this.btnPrefabQuery.Name = "btnPrefabQuery";
            this.btnPrefabQuery.Size = new System.Drawing.Size(75, 23);
            this.btnPrefabQuery.TabIndex = 36;
            this.btnPrefabQuery.Text = "Prefab";
            this.btnPrefabQuery.UseVisualStyleBackColor = true;
            this.btnPrefabQuery.Click += new System.EventHandler(this.btnPrefabQuery_Click);
            // 
            // btnDoQuery
            // 
            this.btnDoQuery.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDoQuery.Location = new System.Drawing.Point(682, 50);
            this.btnDoQuery.Name = "btnDoQuery";
            this.btnDoQuery.Size = new System.Drawing.Size(75, 40);
            this.btnDoQuery.TabIndex = 35;
            this.btnDoQuery.Text = "Do Query";
            this.btnDoQuery.UseVisualStyleBackColor = true;
            this.btnDoQuery.Click += new System.EventHandler(this.btnDoQuery_Click);
            // 
            // btnBack
            // 
            this.btnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBack.Enabled = false;
            this.btnBack.Location = new System.Drawing.Point(682, 96);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(75, 23);
            this.btnBack.TabIndex = 25;
            this.btnBack.Text = "Go Back";
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // gbxResult
            // 
            this.gbxResult.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxResult.Controls.Add(this.cbAddColumnNames);
            this.gbxResult.Controls.Add(this.lblRowCountValue);
            this.gbxResult.Controls.Add(this.lblRowCountText);
            this.gbxResult.Controls.Add(this.btnExport);
            this.gbxResult.Controls.Add(this.cbxFill);
            this.gbxResult.Controls.Add(this.dgvQueryResult);
            this.gbxResult.Location = new System.Drawing.Point(0, 3);
            this.gbxResult.Name = "gbxResult";
            this.gbxResult.Size = new System.Drawing.Size(766, 271);
            this.gbxResult.TabIndex = 4;
            this.gbxResult.TabStop = false;
            this.gbxResult.Text = "Result";
            // 
            // cbAddColumnNames
            // 
            this.cbAddColumnNames.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cbAddColumnNames.Location = new System.Drawing.Point(494, 241);
            this.cbAddColumnNames.Name = "cbAddColumnNames";
            this.cbAddColumnNames.Size = new System.Drawing.Size(182, 24);
            this.cbAddColumnNames.TabIndex = 27;
            this.cbAddColumnNames.Text = "Add column names to export file";
            this.cbAddColumnNames.UseVisualStyleBackColor = true;
            this.cbAddColumnNames.CheckedChanged += new System.EventHandler(this.cbAddColumnNames_CheckedChanged);
            // 
            // lblRowCountValue
            // 
            this.lblRowCountValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblRowCountValue.AutoSize = true;
            this.lblRowCountValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRowCountValue.Location = new System.Drawing.Point(74, 246);
            this.lblRowCountValue.Name = "lblRowCountValue";
            this.lblRowCountValue.Size = new System.Drawing.Size(14, 13);
            this.lblRowCountValue.TabIndex = 26;
            this.lblRowCountValue.Text = "0";
            // 
            // lblRowCountText
            // 
            this.lblRowCountText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblRowCountText.AutoSize = true;
            this.lblRowCountText.Location = new System.Drawing.Point(6, 246);
            this.lblRowCountText.Name = "lblRowCountText";
            this.lblRowCountText.Size = new System.Drawing.Size(62, 13);
            this.lblRowCountText.TabIndex = 25;
            this.lblRowCountText.Text = "Row count:";
            // 
            // btnExport
            // 
            this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExport.Location = new System.Drawing.Point(682, 241);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 24;
            this.btnExport.Text = "Export data";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Visible = false;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // cbxFill
            // 
            this.cbxFill.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbxFill.Location = new System.Drawing.Point(149, 241);
            this.cbxFill.Name = "cbxFill";
            this.cbxFill.Size = new System.Drawing.Size(103, 24);
            this.cbxFill.TabIndex = 23;
            this.cbxFill.Text = "Fit columns";
            this.cbxFill.UseVisualStyleBackColor = true;
            this.cbxFill.Click += new System.EventHandler(this.cbxFill_CheckedChanged);
            // 
            // dgvQueryResult
            // 
            this.dgvQueryResult.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvQueryResult.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvQueryResult.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvQueryResult.Location = new System.Drawing.Point(6, 19);
            this.dgvQueryResult.Name = "dgvQueryResult";
            this.dgvQueryResult.ReadOnly = true;
            this.dgvQueryResult.Size = new System.Drawing.Size(754, 216);
            this.dgvQueryResult.TabIndex = 2;
            this.dgvQueryResult.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvQueryResult_CellClick);
            this.dgvQueryResult.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvQueryResult_CellMouseEnter);
            this.dgvQueryResult.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvQueryResult_CellMouseLeave);
            this.dgvQueryResult.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvQueryResult_DataError_1);
            this.dgvQueryResult.MouseLeave += new System.EventHandler(this.dgvQueryResult_MouseLeave);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(769, 538);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.menuStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip;
            this.MinimumSize = new System.Drawing.Size(500, 500);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Net2Query";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainFormFormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.gbxQuery.ResumeLayout(false);
            this.gbxQuery.PerformLayout();
            this.contextMenuStrip.ResumeLayout(false);
            this.gbxResult.ResumeLayout(false);
            this.gbxResult.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvQueryResult)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.SaveFileDialog dlgSaveQuery;
        private System.Windows.Forms.SaveFileDialog dlgExportData;
        private System.Windows.Forms.OpenFileDialog dlgOpenQuery;
        private System.ComponentModel.BackgroundWorker bgwSplash;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem connectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.GroupBox gbxQuery;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.GroupBox gbxResult;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.CheckBox cbxFill;
        private System.Windows.Forms.DataGridView dgvQueryResult;
        private System.Windows.Forms.Button btnLoadQuery;
        private System.Windows.Forms.Button btnSaveQuery;
        private System.Windows.Forms.Button btnRight;
        private System.Windows.Forms.Button btnLeft;
        private System.Windows.Forms.Button btnPrefabQuery;
        private System.Windows.Forms.Button btnDoQuery;
        private System.Windows.Forms.TabControl tabControlQueries;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem addQueryTabToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeThisTabToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeAllOtherTabsToolStripMenuItem;
        private System.Windows.Forms.Label lblRowCountValue;
        private System.Windows.Forms.Label lblRowCountText;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Its Text is the token DoQuery splits on, so changing its items changes the accepted
        /// separators.
        /// </summary>
        private System.Windows.Forms.ComboBox cbxMultiQuerySep;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem queryFormattingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stripWhitespaceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stripCodeFragmentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stripCommentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renameQueryTabToolStripMenuItem;
        private System.Windows.Forms.CheckBox cbAddColumnNames;
    }
}
