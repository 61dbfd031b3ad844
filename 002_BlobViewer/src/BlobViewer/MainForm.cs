/*
 * A Windows Forms main window that connects to one of several data sources, runs SQL typed into
 * tabbed text boxes, shows the last result in a grid and exports it as delimited text, or, when
 * given arguments, runs a SQL file unattended. In interactive use, Shown calls Connect, where a
 * dialog picks the source kind and a per-kind method stores the new provider in dataProvider; on
 * success the first stored query runs at once. ExecuteQuery feeds the grid and records each query
 * in two lists, a back stack and a distinct history, which the navigation buttons walk.
 * ApplyCommandLine takes effect only if it is called before the form is shown: it connects, sets
 * commandLineMode so that Load skips the splash and Shown skips the connect dialogs, and writes
 * the file's results through ExecuteSqlFile and WriteResults. Clicks on certain grid columns
 * rewrite the query to drill into related rows or open a table definition in its own tab, and byte
 * or Base64 cells open in a viewer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using Net2Query.Properties;
using System.Reflection;
using System.Threading;
using Net2Query.View;
using dr;

namespace BlobViewer
{
    /// <summary>
    /// All UI and session state lives in this form. dataProvider is its only link to the database,
    /// and handlers call it without null checks; that works because the query and result controls
    /// are visible only after ShowConnected(true), which runs once a provider exists.
    /// </summary>
    public class MainForm : Form
    {

        #region Constants
        /// <summary>
        /// Cap shared by both query lists; when a 51st entry is added, the oldest one is dropped.
        /// </summary>
        private const int MaxHistory = 50;
        #endregion

        #region Fields
        /// <summary>
        /// Back stack of executed query texts, newest last; a text equal to the newest entry is not
        /// pushed again, and backButton_Click pops from it.
        /// </summary>
        private List<string> queryStack;
        /// <summary>
        /// Distinct executed query texts in the order they first ran, walked as a ring by the
        /// previous and next buttons through historyIndex.
        /// </summary>
        private List<string> queryHistory;
        /// <summary>
        /// Full four-part version text, built once in the constructor and shown in the splash and
        /// about dialog.
        /// </summary>
        private string versionText;
        /// <summary>
        /// First visible grid row, saved before a drill-down click so that going back can scroll
        /// the object list to where it was.
        /// </summary>
        private int savedScrollRow;
        private ToolTip toolTip;
        /// <summary>
        /// Set when a tip is shown and cleared when the mouse leaves the grid, so each visit to the
        /// grid shows at most one tip.
        /// </summary>
        private bool toolTipShown;
        /// <summary>
        /// Created on load as a splash and kept for the about menu; null when the splash was
        /// skipped.
        /// </summary>
        private AboutDialog aboutDialog;
        /// <summary>
        /// Current data source, null while disconnected; each connect path stores its new provider
        /// here before showing any dialog, so Disconnect can reach it even when the attempt is
        /// abandoned.
        /// </summary>
        private DataSourceBase dataProvider;
        /// <summary>
        /// Texts returned by the provider's GetSystemObjects after connecting; the first one runs
        /// at once and the history button offers the whole list.
        /// </summary>
        private List<string> storedQueries;
        /// <summary>
        /// Built in code rather than in InitializeComponent, and shown whenever the split container
        /// is hidden.
        /// </summary>
        private Label notConnectedLabel;
        /// <summary>
        /// Whether both exports write a header line first; kept in step with includeHeadersCheckBox
        /// and also settable from the command line.
        /// </summary>
        private bool includeHeaders;
        private bool keepRunning;

        /// <summary>
        /// Set by ApplyCommandLine once a connection succeeds; it makes Load skip the splash and
        /// Shown skip the connect dialogs.
        /// </summary>
        private bool commandLineMode;
        private DatabaseSelectDialog.DatabaseIndex connectionKind;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SaveFileDialog saveSqlDialog;
        private System.Windows.Forms.SaveFileDialog saveResultsDialog;
        private System.Windows.Forms.OpenFileDialog openSqlDialog;
        private System.ComponentModel.BackgroundWorker splashWorker;
        private System.Windows.Forms.MenuStrip mainMenuStrip;
        private ToolStripMenuItem connectMenuItem;
        private ToolStripMenuItem aboutMenuItem;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.GroupBox queryGroupBox;
        private System.Windows.Forms.Button backButton;
        private System.Windows.Forms.GroupBox resultsGroupBox;
        private System.Windows.Forms.Button saveResultsButton;
        private System.Windows.Forms.CheckBox fillColumnsCheckBox;
        private System.Windows.Forms.DataGridView resultsGrid;
        private System.Windows.Forms.Button loadButton;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.Button nextButton;
        private System.Windows.Forms.Button previousButton;
        private System.Windows.Forms.Button historyButton;
        private System.Windows.Forms.Button executeButton;
        private System.Windows.Forms.TabControl queryTabs;
        private System.Windows.Forms.ContextMenuStrip tabContextMenu;
        private ToolStripMenuItem newTabMenuItem;
        private ToolStripMenuItem closeTabMenuItem;
        private ToolStripMenuItem closeOtherTabsMenuItem;
        private System.Windows.Forms.Label resultCountLabel;
        private System.Windows.Forms.Label resultCountCaptionLabel;
        private System.Windows.Forms.Label hintLabel;
        private System.Windows.Forms.ComboBox separatorComboBox;
        private System.Windows.Forms.Label separatorLabel;
        private ToolStripSeparator tabMenuSeparator;
        private ToolStripMenuItem copyAsMenuItem;
        private ToolStripMenuItem dataSetStyleMenuItem;
        private ToolStripMenuItem javaScriptEscapedMenuItem;
        private ToolStripMenuItem sqlStyleMenuItem;
        private ToolStripMenuItem renameTabMenuItem;
        private System.Windows.Forms.CheckBox includeHeadersCheckBox;

        /// <summary>
        /// Position in queryHistory; -1 means no entry has been picked yet, and ShowHistoryEntry
        /// wraps any value that leaves the list's range.
        /// </summary>
        private int historyIndex = -1;
        /// <summary>
        /// Number used in the next default tab title; Connect resets it to 1, and it advances only
        /// when a tab is created without a title.
        /// </summary>
        private int tabCounter = 1;
        #endregion

        #region Properties
        /// <summary>
        /// Starts true; ApplyCommandLine sets it false after a file ran to completion with the exit
        /// option on, for the code that started the form to read.
        /// </summary>
        public bool KeepRunning
        {
            get { return keepRunning; }
            set { keepRunning = value; }
        }

        /// <summary>
        /// Source kind chosen in Connect, or Slot4 for a command-line start; only the form itself
        /// can change it.
        /// </summary>
        public DatabaseSelectDialog.DatabaseIndex SelectedConnectionKind
        {
            get { return connectionKind; }
            private set { connectionKind = value; }
        }
        #endregion

        #region Constructors
        public MainForm()
        {
            KeepRunning = true;

            Log.Debug(Strings.Bm());
            // Required for Windows Form Designer support
            InitializeComponent();

            // The version comes from the running assembly; versionText uses all four parts, while
            // the window title uses only the first three.
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            versionText = string.Format(Strings.BN(), version.Major, version.Minor, version.Build, version.Revision);
            Log.Debug(versionText);

            this.Text = string.Format(Strings.Bn(), version.Major, version.Minor, version.Build);

            queryStack = new List<string>();
            queryHistory = new List<string>();
            toolTip = new ToolTip();
            toolTipShown = false;
            // Selecting the first separator here gives separatorComboBox.Text a value before
            // ExecuteQuery splits on it.
            separatorComboBox.SelectedIndex = 0;

            // The label is added straight to the form's controls, so it stays visible while the
            // split container is hidden; CenterNotConnectedLabel places it now and again on each
            // resize.
            notConnectedLabel = new Label();
            notConnectedLabel.Text = Strings.BO();
            notConnectedLabel.AutoSize = true;
            notConnectedLabel.Visible = true;
            this.Controls.Add(notConnectedLabel);
            CenterNotConnectedLabel();
        }
        #endregion

        #region Public members
        /// <summary>
        /// Applies the command line arguments and, when a connection can be made, runs the given SQL file.
        /// </summary>
        /// <param name="args">Command line arguments</param>
        public void ApplyCommandLine(string[] args)
        {
            // Each option below accepts either of two spellings; options that are not given keep
            // these defaults, so a missing user name or out file stays null.
            string sqlFile = null;
            string outFile = null;
            string userName = null;
            string password = Strings.Bo();
            string host = Strings.av();
            string delimiter = Strings.BP();
            string mode = Strings.Bp();
            bool exitAfterExecute = false;

            // The loop stops one short of the end because each recognised option consumes the
            // following argument through ++i; an unrecognised argument is logged and skipped on
            // its own, so a lone option in last place is never read.
            for (int i = 0; i < args.Length - 1; i++)
            {
                string s = args[i];
                if (s == Strings.BQ() || s == Strings.Bu())
                {
                    sqlFile = args[++i];
                }
                else if (s == Strings.Bq() || s == Strings.BV())
                {
                    outFile = args[++i];
                }
                else if (s == Strings.BR() || s == Strings.Bv())
                {
                    userName = args[++i];
                }
                else if (s == Strings.Br() || s == Strings.BW())
                {
                    password = args[++i];
                }
                else if (s == Strings.BS() || s == Strings.Bw())
                {
                    host = args[++i];
                }
                else if (s == Strings.Bs() || s == Strings.BX())
                {
                    exitAfterExecute = ParseBool(args[++i]);
                }
                else if (s == Strings.Bt() || s == Strings.BY())
                {
                    includeHeaders = ParseBool(args[++i]);
                    // Both the field and the checkbox are set, so the UI shows the choice once the
                    // form opens.
                    includeHeadersCheckBox.Checked = includeHeaders;
                }
                else if (s == Strings.BU() || s == Strings.By())
                {
                    delimiter = args[++i];
                }
                else if (s == Strings.BT() || s == Strings.Bx())
                {
                    mode = args[++i];
                }
                else
                {
                    Log.WarnFormat(Strings.BZ(), args[i]);
                }
            }

            // A fixed text stands in the password's position in this log line instead of the given
            // password.
            Log.DebugFormat(Strings.Bz(), sqlFile, outFile, userName, Strings.bA(), host, exitAfterExecute, includeHeaders, delimiter, mode);
            // The upper-cased mode picks the service connection when it equals one fixed text; any
            // other mode goes to the web API, with the user name and password used as access key
            // and secret key.
            if (mode.ToUpper() == Strings.ba() ? ConnectToService(userName, password, host) : ConnectToWebApi(userName, password, host))
            {
                // This is set as soon as a connection exists, even if the file then fails to
                // validate or run, so Shown still treats the start as unattended.
                commandLineMode = true;
                if (ValidateSqlFile(sqlFile))
                {
                    if (ExecuteSqlFile(sqlFile, outFile, delimiter))
                    {
                        Log.Debug(Strings.bB());

                        // Exit is requested only after a fully successful run; any failure leaves
                        // the form open.
                        if (exitAfterExecute)
                        {
                            KeepRunning = false;
                        }
                    }
                }
            }
        }
        #endregion

        #region Private helpers

        /// <summary>
        /// Runs every statement in the file in order. It stops at the first statement with no
        /// result table, or whose result can't be written, and returns false. Results go to
        /// outFile, and the file is only written when a name is given.
        /// </summary>
        private bool ExecuteSqlFile(string sqlFile, string outFile, string delimiter)
        {
            try
            {
                DataSet result = null;
                // The delimiter must be exactly one character; an empty value or a longer one such
                // as "||" is logged and replaced by the same default ApplyCommandLine starts with.
                if (string.IsNullOrEmpty(delimiter) || delimiter.Length > 1)
                {
                    Log.WarnFormat(Strings.bb(), delimiter);
                    delimiter = Strings.BP();
                }
                char delimiterChar = delimiter[0];

                var commands = File.ReadAllText(sqlFile);

                // The file is split on both separators the query tab offers, so either one may end
                // a statement; empty pieces are dropped.
                var splitter = new string[] { Strings.bC(), Strings.bc() };
                var statements = commands.Split(splitter, StringSplitOptions.RemoveEmptyEntries);
                // False until the first result is written, so the first write replaces any old
                // file and later writes append to it. Example: three select statements give one
                // fresh file holding three result blocks.
                bool hasAppend = false;
                foreach (var statement in statements)
                {
                    var query = statement.Trim();
                    if (query.Length > 0)
                    {
                        // Statements the provider classes as non-select are logged and skipped,
                        // not run, because this path has no user to confirm them.
                        if (!dataProvider.IsNonSelectQuery(query))
                        {
                            result = dataProvider.Query(query);
                            // A select that yields no table ends the whole run, with the
                            // provider's last error logged.
                            if (result == null || result.Tables.Count <= 0)
                            {
                                Log.ErrorFormat(Strings.bD(), query, dataProvider.LastErrorMessage);
                                return false;
                            }
                            // With no out file the statements still run, but nothing is written.
                            if (!string.IsNullOrWhiteSpace(outFile))
                            {
                                if (!WriteResults(result, outFile, delimiterChar, hasAppend))
                                {
                                    return false;
                                }
                                hasAppend = true;
                            }
                        }
                        else
                        {
                            Log.WarnFormat(Strings.bd(), query);
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                // Any exception, such as a missing file or a failing provider call, is logged and
                // reported as failure.
                Log.ErrorFormat(Strings.bE(), e.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes the first table of resultSet as delimited lines, appending when asked; any I/O
        /// error is logged and returns false.
        /// </summary>
        private bool WriteResults(DataSet resultSet, string outFilename, char delimiter, bool append)
        {
            try
            {

                // The target folder is created first so a path into a new directory works;
                // GetFullPath makes a bare file name resolve against the current directory.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(outFilename)));
                var line = new List<string>();

                using (TextWriter writer = new StreamWriter(outFilename, append))
                {
                    // With headers on, a header line is written on every call, so each appended
                    // block carries its own header.
                    if (includeHeaders)
                    {
                        foreach (DataColumn c in resultSet.Tables[0].Columns)
                        {
                            line.Add(c.ColumnName);
                        }
                        writer.WriteLine(string.Join(new string(delimiter, 1), line.ToArray()));
                    }
                    foreach (DataRow row in resultSet.Tables[0].Rows)
                    {
                        line.Clear();
                        // Values go through ItemArray and ToString, so a database null becomes an
                        // empty string.
                        for (int n = 0; n < row.ItemArray.Length; n++)
                        {
                            string v = row.ItemArray[n].ToString();
                            // A value that contains the delimiter is wrapped by the bF format
                            // unless it already starts or ends with the be text. With ',' as the
                            // delimiter, a,b is wrapped, while a value without a comma is written
                            // as it is.
                            if (!v.StartsWith(Strings.be()) && !v.EndsWith(Strings.be()) && v.IndexOf(delimiter) >= 0)
                            {
                                v = string.Format(Strings.bF(), v);
                            }
                            line.Add(v);
                        }
                        writer.WriteLine(string.Join(new string(delimiter, 1), line.ToArray()));
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                Log.ErrorFormat(Strings.bf(), e.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns defVal for a database null, for a null conversion result and for any exception,
        /// such as an index outside the row, so callers never see an exception from here.
        /// </summary>
        public string GetStringOrDefault(DataRow row, int index, string defVal)
        {
            try
            {
                if (row[index] == DBNull.Value)
                {
                    return defVal;
                }
                var val = Convert.ToString(row[index]);
                return val == null ? defVal : val;
            }
            catch
            {
                return defVal;
            }
        }

        /// <summary>
        /// Null counts as false; otherwise the lower-cased value must equal one of seven fixed
        /// texts, and any other word counts as false.
        /// </summary>
        private bool ParseBool(string value)
        {
            if (value == null)
            {
                return false;
            }
            string id = value.ToLower();
            return Strings.bG().Equals(id) || Strings.bg().Equals(id) || Strings.bH().Equals(id) || Strings.bh().Equals(id) || Strings.bI().Equals(id) || Strings.bi().Equals(id) || Strings.bJ().Equals(id);
        }

        /// <summary>
        /// Command-line counterpart of ConnectService; each failure is logged and returns false,
        /// and dataProvider may already hold the new provider by then.
        /// </summary>
        private bool ConnectToService(string userName, string password, string host)
        {
            // Host and password are both required here, unlike the dialog path.
            if (string.IsNullOrWhiteSpace(host) || string.IsNullOrWhiteSpace(password))
            {
                Log.WarnFormat(Strings.bj(), host, string.IsNullOrWhiteSpace(password) ? password : Strings.bA());
                return false;
            }
            OemDataSource db = new OemDataSource();
            dataProvider = db;
            // The service is reached on port 8025, as in ConnectService.
            if (!db.Connect(host, 8025))
            {
                Log.WarnFormat(Strings.bK(), host);
                return false;
            }
            var users = db.GetUsers();
            // -999 marks "not found"; an empty user name maps to user id 0 without any lookup.
            int id = -999;
            if (string.IsNullOrEmpty(userName))
            {
                id = 0;
            }
            else
            {
                // The first user whose name equals the given one, case-sensitively, supplies the
                // id. Example: with users {3:"ops", 7:"admin"} and the name "admin", the id is 7.
                foreach (var kv in users)
                {
                    if (userName.Equals(kv.Value))
                    {
                        id = kv.Key;
                        break;
                    }
                }
                if (id == -999)
                {
                    Log.WarnFormat(Strings.bk(), userName);
                    return false;
                }
            }
            if (!db.Authenticate(id, password))
            {
                Log.WarnFormat(Strings.bL(), string.IsNullOrEmpty(userName) ? Strings.bl() : userName);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Command-line counterpart of ConnectWebApi, taking an access key and secret key in place
        /// of user name and password; it uses port 8443 and the self-signed certificate setting
        /// from the saved settings.
        /// </summary>
        private bool ConnectToWebApi(string accessKey, string secretKey, string restHost)
        {
            if (string.IsNullOrWhiteSpace(restHost) || string.IsNullOrWhiteSpace(accessKey) || string.IsNullOrWhiteSpace(secretKey))
            {
                Log.Warn(Strings.bM());
                return false;
            }
            MfaWebClient db = new MfaWebClient();
            dataProvider = db;
            if (!db.Connect(restHost, Settings.Default.AllowSelfSignedCert, 8443))
            {
                Log.WarnFormat(Strings.bm(), restHost);
                return false;
            }
            // A non-null challenge means a second factor is required, which cannot be answered
            // without dialogs, so the run stops here; null lets the connection stand.
            if (db.RequestMfaChallenge(accessKey, secretKey) != null)
            {
                Log.Warn(Strings.bN());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks that the file exists, has text, and either starts with a fixed prefix or is
        /// judged bracketed by the provider; the text is lower-cased first, so the prefix check
        /// ignores case.
        /// </summary>
        private bool ValidateSqlFile(string sqlFile)
        {
            if (!File.Exists(sqlFile))
            {
                Log.WarnFormat(Strings.bn(), sqlFile);
                return false;
            }
            var sql = File.ReadAllText(sqlFile).ToLower();
            if (string.IsNullOrEmpty(sql))
            {
                Log.WarnFormat(Strings.bO(), sqlFile);
                return false;
            }
            if (!sql.StartsWith(Strings.bo()) && !dataProvider.IsBracketed(sql))
            {
                Log.WarnFormat(Strings.bP(), sqlFile);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The single place that switches between the connected layout and the not-connected label;
        /// the menu text it sets is what connectMenuItem_Click tests to choose between connecting
        /// and disconnecting.
        /// </summary>
        private void ShowConnected(bool connected)
        {
            connectMenuItem.Text = connected ? Strings.bp() : Strings.aY();
            splitContainer.Visible = connected;
            notConnectedLabel.Visible = !connected;
        }

        private void CenterNotConnectedLabel()
        {
            if (notConnectedLabel != null)
            {
                // Integer centring; for example, a 1025 by 828 client area and a 200 by 20 label
                // give left 412 and top 404.
                int left = (ClientSize.Width - notConnectedLabel.Width) / 2;
                int top = (ClientSize.Height - notConnectedLabel.Height) / 2;
                notConnectedLabel.Left = left;
                notConnectedLabel.Top = top;
            }
        }

        /// <summary>
        /// Resets all session state before offering the source dialog, so a cancelled dialog leaves
        /// the form disconnected with one empty tab.
        /// </summary>
        private void Connect()
        {
            // The old provider is closed first, and the not-connected layout shows while the
            // dialogs are open.
            Disconnect();
            queryStack.Clear();
            queryHistory.Clear();
            historyIndex = -1;
            UpdateNavigationButtons();
            tabCounter = 1;
            // A copy is walked: Mono's tab collection shifts under each removal.
            foreach (TabPage tp in new System.Collections.ArrayList(queryTabs.TabPages))
            {
                queryTabs.TabPages.Remove(tp);
            }
            // A fresh tab is needed because CurrentQueryBox reads the selected tab, which must
            // exist when a connection runs its first query.
            GetOrAddQueryTab();

            var selectDialog = new DatabaseSelectDialog();
            if (selectDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            bool connected = false;
            try
            {
                SelectedConnectionKind = selectDialog.SelectedDatabase;

                // Each kind has its own connect method, which creates the provider, shows its own
                // dialogs and returns false on cancel or failure; any kind other than Slot0 to
                // Slot3 takes the service path.
                switch (SelectedConnectionKind)
                {
                    case DatabaseSelectDialog.DatabaseIndex.Slot0:
                        {
                            connected = ConnectSqlLogin();
                            break;
                        }

                    case DatabaseSelectDialog.DatabaseIndex.Slot1:
                        {
                            connected = ConnectSqlConnectionString();
                            break;
                        }

                    case DatabaseSelectDialog.DatabaseIndex.Slot2:
                        {
                            connected = ConnectCompactDatabase();
                            break;
                        }
                    case DatabaseSelectDialog.DatabaseIndex.Slot3:
                        {
                            connected = ConnectWebApi();
                            break;
                        }

                    default:
                        {
                            connected = ConnectService();
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from a connect method are shown to the user; connected stays false,
                // so the finally block disconnects.
                ShowError(ex.Message);
            }
            finally
            {
                // The finally block runs after success, failure, cancel or exception, so each
                // attempt ends in one of the two layouts.
                if (!connected)
                {
                    Disconnect();
                }
                else
                {
                    ShowConnected(true);
                    // On success the provider's system objects are loaded, and the first one, if
                    // any, is put in the tab and run straight away.
                    storedQueries = dataProvider.GetSystemObjects();
                    if (storedQueries.Count > 0)
                    {
                        CurrentQueryBox().Text = storedQueries[0];
                        ExecuteQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Service path: a host dialog, a connection on port 8025, then a user picker filled from
        /// the service's user list, then authentication with the picked id and password; a cancel
        /// at either dialog returns false with no message.
        /// </summary>
        private bool ConnectService()
        {
            OemDataSource database = new OemDataSource();
            dataProvider = database;
            HostSettingsForm frm = new HostSettingsForm();
            if (frm.ShowDialog() != DialogResult.OK)
            {
                return false;
            }
            bool succeeded;
            using (new WaitCursor())
            {
                succeeded = database.Connect(frm.GetHostText(), 8025);
            }
            if (!succeeded)
            {
                ShowError(string.Format(Strings.bK(), frm.GetHostText()));
                return false;
            }
            UserPickerForm userPicker = new UserPickerForm();
            userPicker.ShowStatus(frm.GetHostText());
            userPicker.LoadUsers(database.GetUsers());
            if (userPicker.ShowDialog() != DialogResult.OK)
            {
                return false;
            }
            using (new WaitCursor())
            {
                succeeded = database.Authenticate(userPicker.GetSelectedUserId(), userPicker.GetPassword());
            }
            if (!succeeded)
            {
                ShowError(string.Format(Strings.bQ(), userPicker.GetSelectedUserName()));
                return false;
            }
            return true;
        }

        /// <summary>
        /// SQL login path: a credentials dialog, then a connection with its user name and password;
        /// a failure shows the provider's last error.
        /// </summary>
        private bool ConnectSqlLogin()
        {
            SqlDataSource database = new SqlDataSource();
            dataProvider = database;
            CredentialsForm credentialsForm = new CredentialsForm();
            if (credentialsForm.ShowDialog() != DialogResult.OK)
            {
                return false;
            }
            bool isConnected;
            using (new WaitCursor())
            {
                isConnected = database.Connect(credentialsForm.GetUserName(), credentialsForm.GetPassword());
            }
            if (!isConnected)
            {
                ShowError(string.Format(Strings.bq(), dataProvider.LastErrorMessage));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same flow as ConnectSqlLogin, but with a whole connection string typed by the user.
        /// </summary>
        private bool ConnectSqlConnectionString()
        {
            SqlDataSource database = new SqlDataSource();
            dataProvider = database;
            ConnectionStringForm connectionStringForm = new ConnectionStringForm();
            if (connectionStringForm.ShowDialog() != DialogResult.OK)
            {
                return false;
            }
            bool isConnected;
            using (new WaitCursor())
            {
                isConnected = database.ConnectWithConnectionString(connectionStringForm.GetConnectionString());
            }
            if (!isConnected)
            {
                ShowError(string.Format(Strings.bq(), dataProvider.LastErrorMessage));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Compact database path: a file picker that starts from the last used file and saves the
        /// new choice, then a password prompt, then the connection.
        /// </summary>
        private bool ConnectCompactDatabase()
        {
            SqlCeDataSource database = new SqlCeDataSource();
            dataProvider = database;

            var dlgFile = new OpenFileDialog();
            dlgFile.Filter = Strings.bR();
            dlgFile.FileName = Settings.Default.CompactDBFile;
            if (dlgFile.ShowDialog() != DialogResult.OK)
            {
                return false;
            }
            // The chosen file is saved to settings before the password prompt, so it is remembered
            // even if the prompt is cancelled or the connection fails.
            Settings.Default.CompactDBFile = dlgFile.FileName;
            Settings.Default.Save();

            PasswordPromptForm frmPass = new PasswordPromptForm();
            if (frmPass.ShowDialog() != DialogResult.OK)
            {
                return false;
            }

            bool isConnected;
            using (new WaitCursor())
            {
                isConnected = database.Connect(dlgFile.FileName, frmPass.Password);
            }
            if (!isConnected)
            {
                ShowError(string.Format(Strings.br(), dataProvider.LastErrorMessage));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Web API path: a server dialog, a connection on port 8443, a login dialog, then an
        /// optional second-factor exchange and a final VerifyLogin; any exception in the login
        /// steps is logged and shown as a failed login for that user name.
        /// </summary>
        private bool ConnectWebApi()
        {
            MfaWebClient webAPIDB = new MfaWebClient();
            dataProvider = webAPIDB;

            var frmWebAPI = new ServerSettingsForm();
            if (frmWebAPI.ShowDialog() != DialogResult.OK)
            {
                return false;
            }

            bool isConnected;
            using (new WaitCursor())
            {
                // A connect exception is logged and treated as a plain failure, so the user sees
                // the host-specific message below.
                try
                {
                    isConnected = webAPIDB.Connect(frmWebAPI.GetHostText(), frmWebAPI.GetAllowSelfSignedCert(), 8443);
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                    isConnected = false;
                }
            }
            if (!isConnected)
            {
                ShowError(string.Format(Strings.bS(), frmWebAPI.GetHostText()));
                return false;
            }
            var loginForm = new LoginForm();
            loginForm.ShowStatus(frmWebAPI.GetHostText());

            if (loginForm.ShowDialog() != DialogResult.OK)
            {
                return false;
            }

            using (new WaitCursor())
            {
                try
                {
                    var challenge = webAPIDB.RequestMfaChallenge(loginForm.GetUserName(), loginForm.GetPassword());

                    // A null challenge skips the second factor and goes straight to VerifyLogin.
                    if (challenge != null)
                    {

                        // A challenge without a token becomes an exception carrying the provider's
                        // last error, which the catch below reports.
                        if (challenge.UserChallengeToken == null)
                        {
                            throw new Exception(webAPIDB.LastErrorMessage);
                        }

                        string mfaKey;

                        // With several challenge types the user picks one; with exactly one it is
                        // used directly; an empty list throws on the index and is reported as a
                        // failed login.
                        if (challenge.UserChallengeTypes.Count > 1)
                        {
                            ChoiceDialog choiceDialog = new ChoiceDialog();
                            choiceDialog.SetChoices(challenge.UserChallengeTypes);

                            if (choiceDialog.ShowDialog() != DialogResult.OK)
                            {
                                return false;
                            }

                            mfaKey = choiceDialog.GetChoice();
                        }
                        else
                        {
                            mfaKey = challenge.UserChallengeTypes[0];
                        }
                        // The chosen type is sent before the code dialog, and the same token ties
                        // the later code to this challenge.
                        webAPIDB.SubmitChallengeType(challenge.UserChallengeToken, mfaKey);

                        PinDialog pinDialog = new PinDialog();
                        // The dialog's Password is preset to the chosen type, and the value read
                        // back after OK is sent as the code.
                        pinDialog.Password = mfaKey;

                        if (pinDialog.ShowDialog() != DialogResult.OK)
                        {
                            return false;
                        }

                        webAPIDB.SubmitChallengeCode(challenge.UserChallengeToken, pinDialog.Password);
                    }
                    // Reached both with and without a second factor.
                    webAPIDB.VerifyLogin();
                    return true;
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                    ShowError(string.Format(Strings.bQ(), loginForm.GetUserName()));
                    return false;
                }
            }

        }

        /// <summary>
        /// Can be called while already disconnected: the provider is closed and cleared only if
        /// present, and the layout switches to the not-connected label either way.
        /// </summary>
        private void Disconnect()
        {
            if (dataProvider != null)
            {
                //Attempt to close the database connection.
                dataProvider.Disconnect();
                dataProvider = null;
            }

            ShowConnected(false);
        }

        /// <summary>
        /// Back needs at least two stack entries because it returns to the one below the newest;
        /// previous and next need two history entries to have somewhere to move.
        /// </summary>
        private void UpdateNavigationButtons()
        {
            backButton.Enabled = queryStack.Count > 1;
            previousButton.Enabled = queryHistory.Count > 1;
            nextButton.Enabled = queryHistory.Count > 1;
        }


        /// <summary>
        /// The provider may rewrite the typed text before it runs; ExecuteQuery works only on this
        /// cleaned text.
        /// </summary>
        private string GetQueryText()
        {
            return dataProvider.CleanFilter(CurrentQueryBox().Text);
        }

        /// <summary>
        /// Hiding also unbinds the grid so stale rows vanish; showing only reveals the controls, so
        /// callers bind data first.
        /// </summary>
        private void ShowResults(bool visible)
        {
            saveResultsButton.Visible = visible;
            resultCountCaptionLabel.Visible = visible;
            resultCountLabel.Visible = visible;
            fillColumnsCheckBox.Visible = visible;
            if (!visible)
            {
                resultsGrid.DataSource = null;
            }
        }

        /// <summary>
        /// Executes the queries of the current tab.
        /// </summary>
        private void ExecuteQuery()
        {
            var queries = GetQueryText();
            if (queries.Length <= 0)
            {
                MessageBox.Show(Strings.bs(), Strings.bT(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // The button stays disabled while the query runs and is re-enabled on every way out
            // below, including the cancel path and errors.
            executeButton.Enabled = false;

            ShowResults(false);
            // DoEvents lets the hidden results and the disabled button repaint before the blocking
            // query.
            Application.DoEvents();

            try
            {
                DataSet result = null;
                bool isNonSelectQuery = false;

                // Text that is not a select runs only after the user confirms. Its results are not
                // shown in the grid.
                if (dataProvider.IsNonSelectQuery(queries))
                {
                    if (MessageBox.Show(Strings.bt(), Strings.bU(), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) !=
                        DialogResult.Yes)
                    {
                        executeButton.Enabled = true;
                        return;
                    }
                    isNonSelectQuery = true;
                }

                // The text is split on the separator chosen in the combo box, and each non-empty
                // statement runs in turn, but only the last result is kept. Example: A and B
                // separated by the chosen text run in that order, and only B's rows are shown.
                var statements = queries.Split(new string[] { separatorComboBox.Text }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var statement in statements)
                {
                    var q = statement.Trim();
                    if (q.Length > 0)
                    {
                        Log.Debug(string.Format(Strings.bu(), q));
                        result = dataProvider.Query(q);
                    }
                }

                // For a select, the last result must hold a table; otherwise an error is raised
                // and reported by the catch below.
                if (!isNonSelectQuery)
                {
                    if (result == null || result.Tables.Count <= 0)
                    {
                        throw new Exception(Strings.bV());
                    }
                }

                // The back stack skips a query equal to its newest entry, so running the same text
                // again does not grow it.
                if (queryStack.Count <= 0 || (!queryStack[queryStack.Count - 1].Equals(queries)))
                {
                    queryStack.Add(queries);
                    if (queryStack.Count > MaxHistory)
                    {
                        queryStack.RemoveAt(0);
                    }
                }

                // The history keeps one copy of each text; the cap is checked after each add, so
                // with 50 entries a new text drops the oldest one.
                if (!queryHistory.Contains(queries))
                {
                    queryHistory.Add(queries);
                }
                if (queryHistory.Count > MaxHistory)
                {
                    queryHistory.RemoveAt(0);
                }
                UpdateNavigationButtons();

                // Non-select results are not shown; the user gets a completion message instead.
                if (isNonSelectQuery)
                {
                    ShowResults(false);
                    MessageBox.Show(Strings.bv());
                }
                else
                {
                    // Mono's grid throws when it binds with a column auto-size mode set: bind
                    // without one, then restore it.
                    var sizeMode = resultsGrid.AutoSizeColumnsMode;
                    resultsGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                    resultsGrid.DataSource = result.Tables[0].DefaultView;
                    resultsGrid.AutoSizeColumnsMode = sizeMode;
                    // The count shown is the first table's row count.
                    resultCountLabel.Text = result.Tables[0].Rows.Count.ToString();
                    ShowResults(true);
                }
            }
            catch (Exception ex)
            {
                Log.Debug(string.Format(Strings.q(), ex.Message));
                ShowError(ex.Message);
            }

            executeButton.Enabled = true;
        }

        /// <summary>
        /// Each user-facing error passes through here and is logged, then shown in a modal box.
        /// </summary>
        private void ShowError(string message)
        {
            Log.Debug(string.Format(Strings.q(), message));
            MessageBox.Show(message, Strings.R(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        /// <summary>
        /// With a title that exactly matches an existing tab, that tab is selected and its text box
        /// returned; otherwise a new tab is created, named with the title or a numbered default,
        /// and selected.
        /// </summary>
        private TextBox GetOrAddQueryTab(string tabTitle = null)
        {
            TabPage page = FindTab(tabTitle);
            TextBox txt;
            if (page != null)
            {
                // Controls[0] is the text box because each tab is built with that one control.
                txt = (TextBox)page.Controls[0];
            }
            else
            {
                // Only default titles use tabCounter; for example, after Connect the first tab
                // gets number 1 and the next new tab number 2.
                page = new TabPage(string.IsNullOrEmpty(tabTitle) ? string.Format(Strings.bW(), tabCounter++) : tabTitle);
                txt = new TextBox();
                txt.Multiline = true;
                txt.Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right);
                // Sized to the page now; the anchors then keep it filling the page as the page
                // resizes.
                txt.Size = page.ClientSize;
                txt.AcceptsTab = true;
                page.Controls.Add(txt);

                this.queryTabs.TabPages.Add(page);
            }
            this.queryTabs.SelectedTab = page;
            return txt;
        }

        /// <summary>
        /// Returns the first tab whose title equals tabTitle case-sensitively, or null for a null
        /// or empty title, so such calls always create a new tab.
        /// </summary>
        private TabPage FindTab(string tabTitle)
        {
            if (!string.IsNullOrEmpty(tabTitle))
            {
                foreach (TabPage tp in queryTabs.TabPages)
                {
                    if (tabTitle.Equals(tp.Text))
                    {
                        return tp;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Brings historyIndex back into range before use: below 0 goes to the last entry, past the
        /// end to the first. Example: with 3 entries, pressing previous at index 0 gives -1, which
        /// shows entry 2.
        /// </summary>
        private void ShowHistoryEntry()
        {
            if (historyIndex < 0)
            {
                historyIndex = queryHistory.Count - 1;
            }
            else if (historyIndex >= queryHistory.Count)
            {
                historyIndex = 0;
            }

            CurrentQueryBox().Text = queryHistory[historyIndex];

            UpdateNavigationButtons();
        }

        /// <summary>
        /// Relies on a selected tab: Connect and Shown create one, and the close items are disabled
        /// while only one tab remains.
        /// </summary>
        private TextBox CurrentQueryBox()
        {
            return (TextBox)queryTabs.SelectedTab.Controls[0];
        }

        /// <summary>
        /// True only when the tab holds exactly the fixed object-list query text, so any edit turns
        /// off the drill-down links.
        /// </summary>
        private bool IsObjectListQuery
        {
            get { return (this.CurrentQueryBox().Text == Strings.bX()); }
        }

        /// <summary>
        /// Returns null instead of throwing for row or column indices outside the grid.
        /// </summary>
        private DataGridViewCell GetCell(int row, int col)
        {
            try
            {
                return resultsGrid.Rows[row].Cells[col];
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Any string that decodes as Base64 counts, so a short plain word such as "test", whose
        /// letters form valid Base64, also qualifies; non-string values and null cells do not.
        /// </summary>
        private bool IsBase64(DataGridViewCell cell)
        {
            if (cell != null && cell.Value is string)
            {
                try
                {
                    Convert.FromBase64String(cell.Value as string);
                    return true;
                }
                catch
                {
                }
            }
            return false;
        }

        /// <summary>
        /// Toggles between maximized and normal window state on F11.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The key is read from the message's WParam; only Normal and Maximized are toggled, a
            // minimized window is left alone, and the key still goes on to the base handler.
            if (msg.WParam.ToInt32() == (int)Keys.F11)
            {
                switch (WindowState)
                {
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

        #endregion

        #region Event handlers

        /// <summary>
        /// Closing the form also closes the provider's connection.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Disconnect();
        }

        /// <summary>
        /// The three-second sleep sets how long the splash stays up; it runs on a worker thread so
        /// the UI thread stays free to show the modal dialog.
        /// </summary>
        private void splashWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Simulation of a time-consuming task.
            Thread.Sleep(3000);
        }

        /// <summary>
        /// Raised on the UI thread that started the worker, which lets it close the modal splash
        /// and return control from ShowDialog in MainForm_Load.
        /// </summary>
        private void splashWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Close the About form. 
            aboutDialog.Close();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // A command-line start has no splash, so it can finish or exit without waiting.
            if (!commandLineMode)
            {
                //Trigger splash form here
                splashWorker.RunWorkerAsync();

                // The worker is already running; ShowDialog below blocks until its completion
                // handler closes this dialog, about three seconds later.
                aboutDialog = new AboutDialog(Strings.bw());
                aboutDialog.SetCloseVisible = false;
                aboutDialog.SetMiddleText = versionText;
                aboutDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Reuses the splash form created on load, switched to its about mode; a command line
        /// start skipped the splash, so the form is made here then.
        /// </summary>
        private void aboutMenuItem_Click(object sender, EventArgs e)
        {
            if (aboutDialog == null)
            {
                aboutDialog = new AboutDialog(Strings.bw());
                aboutDialog.SetMiddleText = versionText;
            }
            aboutDialog.SetCloseVisible = true;
            aboutDialog.ShowDialog();
        }

        /// <summary>
        /// Shown fires after Load; an interactive start goes straight to Connect, while a
        /// command-line start reuses the provider that ApplyCommandLine opened.
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            //Connect when we can
            if (commandLineMode)
            {
                // Slot4 marks a command-line connection; it is not one of the kinds Connect
                // handles explicitly.
                SelectedConnectionKind = DatabaseSelectDialog.DatabaseIndex.Slot4;
                // Connect has not run, so the first tab is created here before a query can be
                // placed in it.
                GetOrAddQueryTab();
                ShowConnected(true);
                storedQueries = dataProvider.GetSystemObjects();
                if (storedQueries.Count > 0)
                {
                    CurrentQueryBox().Text = storedQueries[0];
                    ExecuteQuery();
                }
                return;             
            }
            Connect();
        }

        private void connectMenuItem_Click(object sender, EventArgs e)
        {
            // The menu text set by ShowConnected doubles as the connection state.
            if (connectMenuItem.Text.Equals(Strings.aY()))
            {
                Connect();
            }
            else
            {
                Disconnect();
            }
        }

        private void executeButton_Click(object sender, System.EventArgs e)
        {
            ExecuteQuery();
        }

        private void backButton_Click(object sender, EventArgs e)
        {
            // Shows the entry below the newest one and pops the newest two; ExecuteQuery then
            // pushes the shown text back. Example: a stack A,B,C shows B, shrinks to A, and after
            // the run is A,B again.
            CurrentQueryBox().Text = queryStack[queryStack.Count - 2];
            queryStack.RemoveAt(queryStack.Count - 1);
            queryStack.RemoveAt(queryStack.Count - 1);
            UpdateNavigationButtons();

            ExecuteQuery();
            // The saved scroll row is restored only when the rerun query is the object list and it
            // still has more rows than that index.
            if (resultsGrid.RowCount > savedScrollRow)
            {
                if (IsObjectListQuery)
                {
                    resultsGrid.FirstDisplayedScrollingRowIndex = savedScrollRow;
                }
            }
        }

        /// <summary>
        /// Replaces the current tab's text with the whole file; errors show the full exception
        /// text.
        /// </summary>
        private void loadButton_Click(object sender, System.EventArgs e)
        {
            if (openSqlDialog.ShowDialog() == DialogResult.OK)
            {
                var filePath = openSqlDialog.FileName;
                try
                {
                    TextReader reader = new StreamReader(filePath);
                    this.CurrentQueryBox().Text = reader.ReadToEnd();
                    reader.Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString(), Strings.bx(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        private void saveButton_Click(object sender, System.EventArgs e)
        {
            if (saveSqlDialog.ShowDialog() == DialogResult.OK)
            {
                var filePath = saveSqlDialog.FileName;
                try
                {
                    TextWriter writer;
                    // WriteLine adds a line break after the text, so a saved file ends with one.
                    using (writer = new StreamWriter(filePath))
                    {
                        writer.WriteLine(this.CurrentQueryBox().Text);
                    }
                }
                catch (Exception ex)
                {
                    ShowError(ex.ToString());
                }
            }
        }

        /// <summary>
        /// When checked, the columns share the grid's width; when unchecked, each column fits its
        /// cells, which is the starting mode set in InitializeComponent.
        /// </summary>
        private void fillColumnsCheckBox_Click(object sender, System.EventArgs e)
        {
            if (((CheckBox)sender).Checked)
            {
                resultsGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            }
            else
            {
                resultsGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            }
        }

        /// <summary>
        /// Exports the rows as shown in the grid, not the provider's DataSet, taking the delimiter
        /// from the file type chosen in the dialog.
        /// </summary>
        private void saveResultsButton_Click(object sender, System.EventArgs e)
        {
            if (saveResultsDialog.ShowDialog() == DialogResult.OK)
            {
                var filePath = saveResultsDialog.FileName;
                try
                {
                    // A grid with no rows is reported as an error before any file is opened.
                    if (resultsGrid.Rows.Count <= 0)
                    {
                        throw new Exception(Strings.bY());
                    }
                    // FilterIndex is 1-based; for example, index 1 gives ',' and index 4 gives a
                    // tab.
                    char delimiter = (new char[] { ',', ';', '|', '\t' })[saveResultsDialog.FilterIndex - 1];
                    using (TextWriter writer = new StreamWriter(filePath))
                    {
                        // The header line uses each column's Name, with the delimiter only between
                        // names.
                        if (includeHeaders)
                        {
                            var line = new System.Text.StringBuilder();
                            var delimit = false;
                            foreach (DataGridViewColumn c in resultsGrid.Columns)
                            {
                                if (delimit)
                                {
                                    line.Append(delimiter);
                                }
                                else
                                {
                                    delimit = true;
                                }
                                line.Append(c.Name);
                            }
                            writer.WriteLine(line.ToString());
                        }
                        foreach (DataGridViewRow r in resultsGrid.Rows)
                        {
                            // The grid's new-record row, where it shows one, is left out of the export.
                            if (!r.IsNewRow)
                            {
                                var line = new List<string>();
                                foreach (DataGridViewCell c in r.Cells)
                                {
                                    var v = c.Value.ToString();
                                    // The same quoting rule as in WriteResults: a value containing
                                    // the delimiter is wrapped unless it already starts or ends
                                    // with the be text.
                                    if (!v.StartsWith(Strings.be()) && !v.EndsWith(Strings.be()) && v.IndexOf(delimiter) >= 0)
                                    {
                                        v = string.Format(Strings.bF(), v);
                                    }
                                    line.Add(v);
                                }
                                writer.WriteLine(string.Join(new string(delimiter, 1), line.ToArray()));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ShowError(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Header cells, which have index -1, are ignored. Object-list link columns rewrite the
        /// query and run it; definition columns open the table's definition in a tab named after
        /// the table; any other cell holding bytes or Base64 opens in the blob viewer.
        /// </summary>
        private void resultsGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex >= 0 && e.RowIndex >= 0)
            {
                // The first two link columns work only on the object-list query and are matched by
                // upper-cased header text.
                if (IsObjectListQuery && resultsGrid.Columns[e.ColumnIndex].HeaderText.ToUpper().Equals(Strings.by()))
                {
                    DataGridViewRow row = resultsGrid.Rows[e.RowIndex];
                    var key = row.Cells[e.ColumnIndex].FormattedValue.ToString();
                    // A key containing the P text is wrapped by the bF format before it goes into
                    // the query.
                    if (key.Contains(Strings.P()))
                    {
                        key = string.Format(Strings.bF(), key);
                    }
                    // The table name comes from the column named by bZ in the same row; an empty
                    // name selects the one-argument query form.
                    var tbl = row.Cells[Strings.bZ()].FormattedValue.ToString();
                    if (tbl.Length > 0)
                    {
                        this.CurrentQueryBox().Text = string.Format(Strings.bz(), tbl, key);
                    }
                    else
                    {
                        this.CurrentQueryBox().Text = string.Format(Strings.CA(), key);
                    }

                    // The scroll position is saved before the new query replaces the grid, for
                    // backButton_Click to restore.
                    savedScrollRow = resultsGrid.FirstDisplayedScrollingRowIndex;

                    this.ExecuteQuery();
                    return;
                }
                else if (IsObjectListQuery && resultsGrid.Columns[e.ColumnIndex].HeaderText.ToUpper().Equals(Strings.Ca()))
                {
                    DataGridViewRow row = resultsGrid.Rows[e.RowIndex];
                    // The foreign key value sits in the column just left of the clicked one.
                    var fkey = row.Cells[e.ColumnIndex - 1].FormattedValue.ToString();
                    var tbl = row.Cells[Strings.bZ()].FormattedValue.ToString();
                    // An empty table name falls back to a fixed default.
                    if (tbl.Length <= 0)
                    {
                        tbl = Strings.CB();
                    }
                    this.CurrentQueryBox().Text = string.Format(Strings.Cb(), tbl, fkey);

                    savedScrollRow = resultsGrid.FirstDisplayedScrollingRowIndex;

                    this.ExecuteQuery();
                    return;
                }

                else if (resultsGrid.Columns[e.ColumnIndex].HeaderText.Equals(Strings.CC()))
                {
                    var tbl = resultsGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].FormattedValue.ToString();
                    var sql = GetTableDefinition(tbl);
                    if (string.IsNullOrEmpty(sql))
                    {
                        ShowError(string.Format(Strings.Cc(), tbl));
                    }
                    else
                    {
                        // GetOrAddQueryTab reuses a tab already titled with the table name, so a
                        // second click refreshes that tab instead of adding another.
                        this.GetOrAddQueryTab(tbl).Text = sql;
                    }
                    return;
                }
                else if (resultsGrid.Columns[e.ColumnIndex].HeaderText.Equals(Strings.CD()))
                {
                    var keyTbl = resultsGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].FormattedValue.ToString();
                    var sql = GetTableDefinition(keyTbl);
                    if (string.IsNullOrEmpty(sql))
                    {
                        ShowError(string.Format(Strings.Cd(), keyTbl));
                    }
                    else
                    {
                        this.GetOrAddQueryTab(keyTbl).Text = sql;
                    }
                    return;
                }

                // Remaining cells open the viewer when they hold a byte array or a Base64 string;
                // the viewer is disposed once its modal window closes.
                var c = this.GetCell(e.RowIndex, e.ColumnIndex);
                if (c.Value is byte[] || IsBase64(c))
                {
                    using (BlobViewerForm viewer = new BlobViewerForm(c))
                    {
                        viewer.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Lets the next visit to the grid show a tip again.
        /// </summary>
        private void resultsGrid_MouseLeave(object sender, System.EventArgs e)
        {
            toolTipShown = false;
        }

        private void resultsGrid_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            resultsGrid.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Mirrors the link rules of resultsGrid_CellContentClick to show a hand cursor and a
        /// one-off tip, but it matches the first two columns by upper-cased column Name rather than
        /// by header text.
        /// </summary>
        private void resultsGrid_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            //We ignore drag events over the header row.
            if (e.ColumnIndex >= 0 && e.RowIndex >= 0)
            {
                //Check if mouse over an hyperlink's column
                if (IsObjectListQuery && resultsGrid.Columns[e.ColumnIndex].Name.ToUpper().Equals(Strings.by()))
                {
                    resultsGrid.Cursor = Cursors.Hand;
                    if (!toolTipShown)
                    {
                        ShowToolTip(Strings.CE());
                    }
                }
                else if (IsObjectListQuery && resultsGrid.Columns[e.ColumnIndex].Name.ToUpper().Equals(Strings.Ca()))
                {
                    resultsGrid.Cursor = Cursors.Hand;
                    if (!toolTipShown)
                    {
                        ShowToolTip(Strings.Ce());
                    }
                }
                else if (resultsGrid.Columns[e.ColumnIndex].HeaderText.Equals(Strings.CC()))
                {
                    resultsGrid.Cursor = Cursors.Hand;
                    if (!toolTipShown)
                    {
                        ShowToolTip(Strings.CF());
                    }
                }
                else if (resultsGrid.Columns[e.ColumnIndex].HeaderText.Equals(Strings.CD()))
                {
                    resultsGrid.Cursor = Cursors.Hand;
                    if (!toolTipShown)
                    {
                        ShowToolTip(Strings.Cf());
                    }
                }

                else
                {
                    //Check Document
                    DataGridViewCell c = this.GetCell(e.RowIndex, e.ColumnIndex);
                    if (c != null)
                    {
                        if (c.Value is byte[] || IsBase64(c))
                        {
                            resultsGrid.Cursor = Cursors.Hand;
                            if (!toolTipShown)
                            {
                                ShowToolTip(Strings.CG());
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Marks the tip as shown before showing it for two seconds.
        /// </summary>
        private void ShowToolTip(string tip)
        {
            toolTipShown = true;
            var pt = resultsGrid.PointToClient(Control.MousePosition);
            // The grid-relative Y is shifted by the tops of the lower panel, the group box and the
            // grid so the tip can be placed relative to the form.
            toolTip.Show(tip, this, pt.X, splitContainer.Panel2.Top + resultsGroupBox.Top + resultsGrid.Top + pt.Y, 2000);
        }

        /// <summary>
        /// Offers the stored system-object queries, not queryHistory; a non-empty pick replaces the
        /// tab's text and runs.
        /// </summary>
        private void historyButton_Click(object sender, System.EventArgs e)
        {
            ListPickerDialog picker = new ListPickerDialog();
            picker.SetChoices = storedQueries;
            if (picker.ShowDialog() == DialogResult.OK)
            {
                CurrentQueryBox().Text = picker.SelectedChoice;
                if (CurrentQueryBox().Text.Length > 0)
                {
                    ExecuteQuery();
                }
            }
        }

        /// <summary>
        /// Fills the Cg query with the table name, runs it and returns the first column of the
        /// first row as the definition; returns null when no table, no row or a database null comes
        /// back.
        /// </summary>
        private string GetTableDefinition(string tbl)
        {
            var DDLSql = string.Format(Strings.Cg(), tbl);
            DataSet result = dataProvider.Query(DDLSql);
            string ddl = null;
            if (result != null && result.Tables.Count > 0 && result.Tables[0].Rows.Count > 0 && result.Tables[0].Rows[0][0] != DBNull.Value)
            {
                ddl = result.Tables[0].Rows[0].Field<string>(0);
            }
            return ddl;
        }

        /// <summary>
        /// Moves one step back around the history ring; ShowHistoryEntry wraps the index.
        /// </summary>
        private void previousButton_Click(object sender, System.EventArgs e)
        {
            historyIndex--;
            ShowHistoryEntry();
        }

        /// <summary>
        /// Moves one step forward; from the starting -1, the first press shows the oldest entry.
        /// </summary>
        private void nextButton_Click(object sender, System.EventArgs e)
        {
            historyIndex++;
            ShowHistoryEntry();
        }

        private void MainForm_Resize(object sender, System.EventArgs e)
        {
            CenterNotConnectedLabel();
        }

        private void newTabMenuItem_Click(object sender, System.EventArgs e)
        {
            GetOrAddQueryTab();
        }

        /// <summary>
        /// Removes the selected tab; the context menu keeps this item disabled while it is the last
        /// tab.
        /// </summary>
        private void closeTabMenuItem_Click(object sender, System.EventArgs e)
        {
            this.queryTabs.TabPages.Remove(this.queryTabs.SelectedTab);
        }

        private void closeOtherTabsMenuItem_Click(object sender, System.EventArgs e)
        {
            TabPage selected = this.queryTabs.SelectedTab;
            // A copy is walked: Mono's tab collection shifts under each removal.
            foreach (TabPage tp in new System.Collections.ArrayList(this.queryTabs.TabPages))
            {
                if (!tp.Equals(selected))
                {
                    this.queryTabs.TabPages.Remove(tp);
                }
            }
        }

        /// <summary>
        /// Both close items are disabled while one tab remains, which keeps CurrentQueryBox from
        /// running with no selected tab.
        /// </summary>
        private void tabContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.closeOtherTabsMenuItem.Enabled = this.queryTabs.TabPages.Count > 1;
            this.closeTabMenuItem.Enabled = this.queryTabs.TabPages.Count > 1;
        }

        /// <summary>
        /// With a DataError handler attached, the grid does not show its own error dialog for cells
        /// it cannot format.
        /// </summary>
        private void resultsGrid_DataError(object sender, System.Windows.Forms.DataGridViewDataErrorEventArgs e)
        {
            //On se moque des erreurs de formatage
        }

        /// <summary>
        /// The three copy-as items each replace the current tab's text with a StringCleaner
        /// transformation of that text.
        /// </summary>
        private void dataSetStyleMenuItem_Click(object sender, System.EventArgs e)
        {
            var tb = CurrentQueryBox();
            tb.Text = StringCleaner.TrimLines(tb.Text);
        }

        private void javaScriptEscapedMenuItem_Click(object sender, System.EventArgs e)
        {
            var tb = CurrentQueryBox();
            tb.Text = StringCleaner.StripSeparators(tb.Text);
        }

        private void sqlStyleMenuItem_Click(object sender, System.EventArgs e)
        {
            var tb = CurrentQueryBox();
            tb.Text = StringCleaner.ApplyTemplates(tb.Text, false, false);
        }

        /// <summary>
        /// Renaming changes the title FindTab matches, so a renamed definition tab is no longer
        /// reused for its table.
        /// </summary>
        private void renameTabMenuItem_Click(object sender, System.EventArgs e)
        {
            TabPage tab = this.queryTabs.SelectedTab;
            if (tab != null)
            {
                var frm = new TextInputDialog(Strings.CH());
                frm.InputText = tab.Text;
                if (frm.ShowDialog()== DialogResult.OK)
                {
                    tab.Text = frm.InputText;
                }
            }
        }

        /// <summary>
        /// Keeps the field used by both exports in step with the checkbox.
        /// </summary>
        private void includeHeadersCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            includeHeaders = includeHeadersCheckBox.Checked;
        }
        #endregion

        #region Initialize
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and wires every designed control. The split container starts hidden until
        /// ShowConnected(true), the back button starts disabled and the save-results button hidden,
        /// and the separator combo holds the same two texts that ExecuteSqlFile splits on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.openSqlDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveResultsDialog = new System.Windows.Forms.SaveFileDialog();
            this.saveSqlDialog = new System.Windows.Forms.SaveFileDialog();
            this.splashWorker = new System.ComponentModel.BackgroundWorker();
            this.mainMenuStrip = new MenuStrip();
            this.connectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.queryGroupBox = new System.Windows.Forms.GroupBox();
            this.hintLabel = new System.Windows.Forms.Label();
            this.separatorComboBox = new System.Windows.Forms.ComboBox();
            this.separatorLabel = new System.Windows.Forms.Label();
            this.queryTabs = new System.Windows.Forms.TabControl();
            this.tabContextMenu = new ContextMenuStrip(this.components);
            this.newTabMenuItem = new ToolStripMenuItem();
            this.renameTabMenuItem = new ToolStripMenuItem();
            this.closeTabMenuItem = new ToolStripMenuItem();
            this.closeOtherTabsMenuItem = new ToolStripMenuItem();
            this.tabMenuSeparator = new ToolStripSeparator();
            this.copyAsMenuItem = new ToolStripMenuItem();
            this.dataSetStyleMenuItem = new ToolStripMenuItem();
            this.javaScriptEscapedMenuItem = new ToolStripMenuItem();
            this.sqlStyleMenuItem = new ToolStripMenuItem();
            this.loadButton = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.nextButton = new System.Windows.Forms.Button();
            this.previousButton = new System.Windows.Forms.Button();
            this.historyButton = new System.Windows.Forms.Button();
            this.executeButton = new System.Windows.Forms.Button();
            this.backButton = new System.Windows.Forms.Button();
            this.resultsGroupBox = new System.Windows.Forms.GroupBox();
            this.includeHeadersCheckBox = new System.Windows.Forms.CheckBox();
            this.resultCountLabel = new System.Windows.Forms.Label();
            this.resultCountCaptionLabel = new System.Windows.Forms.Label();
            this.saveResultsButton = new System.Windows.Forms.Button();
            this.fillColumnsCheckBox = new System.Windows.Forms.CheckBox();
            this.resultsGrid = new System.Windows.Forms.DataGridView();
            this.mainMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.queryGroupBox.SuspendLayout();
            this.tabContextMenu.SuspendLayout();
            this.resultsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.resultsGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // openSqlDialog
            // 
            this.openSqlDialog.FileName = Strings.Ch();
            this.openSqlDialog.Filter = Strings.CI();
            // 
            // saveResultsDialog
            // 
            this.saveResultsDialog.FileName = Strings.Ci();
            this.saveResultsDialog.Filter = Strings.CJ();
            // 
            // saveSqlDialog
            // 
            this.saveSqlDialog.FileName = Strings.Ch();
            this.saveSqlDialog.Filter = Strings.CI();
            // 
            // splashWorker
            // 
            this.splashWorker.DoWork += splashWorker_DoWork;
            this.splashWorker.RunWorkerCompleted += splashWorker_RunWorkerCompleted;
            // 
            // mainMenuStrip
            // 
            this.mainMenuStrip.Font = new System.Drawing.Font(Strings.K(), 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.connectMenuItem, this.aboutMenuItem });
            this.mainMenuStrip.Location = new System.Drawing.Point(0, 0);
            this.mainMenuStrip.Name = Strings.Cj();
            this.mainMenuStrip.Padding = new System.Windows.Forms.Padding(8, 2, 0, 2);
            this.mainMenuStrip.Size = new System.Drawing.Size(1025, 28);
            this.mainMenuStrip.TabIndex = 5;
            this.mainMenuStrip.Text = Strings.CK();
            // 
            // connectMenuItem
            // 
            this.connectMenuItem.Name = Strings.Ck();
            this.connectMenuItem.Size = new System.Drawing.Size(75, 24);
            this.connectMenuItem.Text = Strings.aY();
            this.connectMenuItem.Click += connectMenuItem_Click;
            // 
            // aboutMenuItem
            // 
            this.aboutMenuItem.Name = Strings.CL();
            this.aboutMenuItem.Size = new System.Drawing.Size(62, 24);
            this.aboutMenuItem.Text = Strings.Cl();
            this.aboutMenuItem.Click += aboutMenuItem_Click;
            // 
            // splitContainer
            // 
            this.splitContainer.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this.splitContainer.Location = new System.Drawing.Point(0, 29);
            this.splitContainer.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.splitContainer.Name = Strings.CM();
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.queryGroupBox);
            this.splitContainer.Panel1MinSize = 200;
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.resultsGroupBox);
            this.splitContainer.Panel2MinSize = 100;
            this.splitContainer.Size = new System.Drawing.Size(1025, 797);
            this.splitContainer.SplitterDistance = 360;
            this.splitContainer.SplitterWidth = 7;
            this.splitContainer.TabIndex = 6;
            this.splitContainer.Visible = false;
            // 
            // queryGroupBox
            // 
            this.queryGroupBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this.queryGroupBox.Controls.Add(this.hintLabel);
            this.queryGroupBox.Controls.Add(this.separatorComboBox);
            this.queryGroupBox.Controls.Add(this.separatorLabel);
            this.queryGroupBox.Controls.Add(this.queryTabs);
            this.queryGroupBox.Controls.Add(this.loadButton);
            this.queryGroupBox.Controls.Add(this.saveButton);
            this.queryGroupBox.Controls.Add(this.nextButton);
            this.queryGroupBox.Controls.Add(this.previousButton);
            this.queryGroupBox.Controls.Add(this.historyButton);
            this.queryGroupBox.Controls.Add(this.executeButton);
            this.queryGroupBox.Controls.Add(this.backButton);
            this.queryGroupBox.Location = new System.Drawing.Point(3, 3);
            this.queryGroupBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.queryGroupBox.Name = Strings.Cm();
            this.queryGroupBox.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.queryGroupBox.Size = new System.Drawing.Size(1022, 351);
            this.queryGroupBox.TabIndex = 5;
            this.queryGroupBox.TabStop = false;
            this.queryGroupBox.Text = Strings.CN();
            // 
            // hintLabel
            // 
            this.hintLabel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.hintLabel.AutoSize = true;
            this.hintLabel.Location = new System.Drawing.Point(143, 312);
            this.hintLabel.Name = Strings.E();
            this.hintLabel.Size = new System.Drawing.Size(169, 20);
            this.hintLabel.TabIndex = 44;
            this.hintLabel.Text = Strings.Cn();
            // 
            // separatorComboBox
            // 
            this.separatorComboBox.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.separatorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.separatorComboBox.FormattingEnabled = true;
            this.separatorComboBox.Items.AddRange(new object[] { Strings.bc(), Strings.bC() });
            this.separatorComboBox.Location = new System.Drawing.Point(681, 306);
            this.separatorComboBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.separatorComboBox.Name = Strings.CO();
            this.separatorComboBox.Size = new System.Drawing.Size(62, 28);
            this.separatorComboBox.TabIndex = 43;
            // 
            // separatorLabel
            // 
            this.separatorLabel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.separatorLabel.AutoSize = true;
            this.separatorLabel.Location = new System.Drawing.Point(753, 313);
            this.separatorLabel.Name = Strings.aC();
            this.separatorLabel.Size = new System.Drawing.Size(151, 20);
            this.separatorLabel.TabIndex = 42;
            this.separatorLabel.Text = Strings.Co();
            // 
            // queryTabs
            // 
            this.queryTabs.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this.queryTabs.ContextMenuStrip = this.tabContextMenu;
            this.queryTabs.Location = new System.Drawing.Point(8, 29);
            this.queryTabs.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.queryTabs.Name = Strings.CP();
            this.queryTabs.SelectedIndex = 0;
            this.queryTabs.Size = new System.Drawing.Size(889, 267);
            this.queryTabs.TabIndex = 41;
            // 
            // tabContextMenu
            // 
            this.tabContextMenu.Items.AddRange(new ToolStripItem[] { this.newTabMenuItem, this.renameTabMenuItem, this.closeTabMenuItem, this.closeOtherTabsMenuItem, this.tabMenuSeparator, this.copyAsMenuItem });
            this.tabContextMenu.Name = Strings.Cp();
            this.tabContextMenu.Size = new System.Drawing.Size(180, 120);
            this.tabContextMenu.Opening += tabContextMenu_Opening;
            // 
            // newTabMenuItem
            // 
            this.newTabMenuItem.Name = Strings.CQ();
            this.newTabMenuItem.Size = new System.Drawing.Size(179, 22);
            this.newTabMenuItem.Text = Strings.Cq();
            this.newTabMenuItem.Click += newTabMenuItem_Click;
            // 
            // renameTabMenuItem
            // 
            this.renameTabMenuItem.Name = Strings.CR();
            this.renameTabMenuItem.Size = new System.Drawing.Size(179, 22);
            this.renameTabMenuItem.Text = Strings.Cr();
            this.renameTabMenuItem.Click += renameTabMenuItem_Click;
            // 
            // closeTabMenuItem
            // 
            this.closeTabMenuItem.Name = Strings.CS();
            this.closeTabMenuItem.Size = new System.Drawing.Size(179, 22);
            this.closeTabMenuItem.Text = Strings.Cs();
            this.closeTabMenuItem.Click += closeTabMenuItem_Click;
            // 
            // closeOtherTabsMenuItem
            // 
            this.closeOtherTabsMenuItem.Name = Strings.CT();
            this.closeOtherTabsMenuItem.Size = new System.Drawing.Size(179, 22);
            this.closeOtherTabsMenuItem.Text = Strings.Ct();
            this.closeOtherTabsMenuItem.Click += closeOtherTabsMenuItem_Click;
            // 
            // tabMenuSeparator
            // 
            this.tabMenuSeparator.Name = Strings.CU();
            this.tabMenuSeparator.Size = new System.Drawing.Size(176, 6);
            // 
            // copyAsMenuItem
            // 
            this.copyAsMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.dataSetStyleMenuItem, this.javaScriptEscapedMenuItem, this.sqlStyleMenuItem });
            this.copyAsMenuItem.Name = Strings.Cu();
            this.copyAsMenuItem.Size = new System.Drawing.Size(179, 22);
            this.copyAsMenuItem.Text = Strings.CV();
            // 
            // dataSetStyleMenuItem
            // 
            this.dataSetStyleMenuItem.Name = Strings.Cv();
            this.dataSetStyleMenuItem.Size = new System.Drawing.Size(184, 22);
            this.dataSetStyleMenuItem.Text = Strings.CW();
            this.dataSetStyleMenuItem.Click += dataSetStyleMenuItem_Click;
            // 
            // javaScriptEscapedMenuItem
            // 
            this.javaScriptEscapedMenuItem.Name = Strings.Cw();
            this.javaScriptEscapedMenuItem.Size = new System.Drawing.Size(184, 22);
            this.javaScriptEscapedMenuItem.Text = Strings.CX();
            this.javaScriptEscapedMenuItem.Click += javaScriptEscapedMenuItem_Click;
            // 
            // sqlStyleMenuItem
            // 
            this.sqlStyleMenuItem.Name = Strings.Cx();
            this.sqlStyleMenuItem.Size = new System.Drawing.Size(184, 22);
            this.sqlStyleMenuItem.Text = Strings.CY();
            this.sqlStyleMenuItem.Click += sqlStyleMenuItem_Click;
            // 
            // loadButton
            // 
            this.loadButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.loadButton.Location = new System.Drawing.Point(910, 192);
            this.loadButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.loadButton.Name = Strings.Cy();
            this.loadButton.Size = new System.Drawing.Size(99, 36);
            this.loadButton.TabIndex = 40;
            this.loadButton.Text = Strings.CZ();
            this.loadButton.UseVisualStyleBackColor = true;
            this.loadButton.Click += loadButton_Click;
            // 
            // saveButton
            // 
            this.saveButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.saveButton.Location = new System.Drawing.Point(910, 238);
            this.saveButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.saveButton.Name = Strings.Cz();
            this.saveButton.Size = new System.Drawing.Size(99, 36);
            this.saveButton.TabIndex = 39;
            this.saveButton.Text = Strings.cA();
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += saveButton_Click;
            // 
            // nextButton
            // 
            this.nextButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.nextButton.Location = new System.Drawing.Point(73, 306);
            this.nextButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.nextButton.Name = Strings.ca();
            this.nextButton.Size = new System.Drawing.Size(57, 36);
            this.nextButton.TabIndex = 38;
            this.nextButton.Text = Strings.cB();
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += nextButton_Click;
            // 
            // previousButton
            // 
            this.previousButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.previousButton.Location = new System.Drawing.Point(8, 306);
            this.previousButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.previousButton.Name = Strings.cb();
            this.previousButton.Size = new System.Drawing.Size(57, 36);
            this.previousButton.TabIndex = 37;
            this.previousButton.Text = Strings.cC();
            this.previousButton.UseVisualStyleBackColor = true;
            this.previousButton.Click += previousButton_Click;
            // 
            // historyButton
            // 
            this.historyButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.historyButton.Location = new System.Drawing.Point(910, 32);
            this.historyButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.historyButton.Name = Strings.cc();
            this.historyButton.Size = new System.Drawing.Size(99, 36);
            this.historyButton.TabIndex = 36;
            this.historyButton.Text = Strings.cD();
            this.historyButton.UseVisualStyleBackColor = true;
            this.historyButton.Click += historyButton_Click;
            // 
            // executeButton
            // 
            this.executeButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.executeButton.Location = new System.Drawing.Point(910, 78);
            this.executeButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.executeButton.Name = Strings.cd();
            this.executeButton.Size = new System.Drawing.Size(99, 61);
            this.executeButton.TabIndex = 35;
            this.executeButton.Text = Strings.cE();
            this.executeButton.UseVisualStyleBackColor = true;
            this.executeButton.Click += executeButton_Click;
            // 
            // backButton
            // 
            this.backButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.backButton.Enabled = false;
            this.backButton.Location = new System.Drawing.Point(910, 148);
            this.backButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.backButton.Name = Strings.ce();
            this.backButton.Size = new System.Drawing.Size(99, 36);
            this.backButton.TabIndex = 25;
            this.backButton.Text = Strings.cF();
            this.backButton.UseVisualStyleBackColor = true;
            this.backButton.Click += backButton_Click;
            // 
            // resultsGroupBox
            // 
            this.resultsGroupBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this.resultsGroupBox.Controls.Add(this.includeHeadersCheckBox);
            this.resultsGroupBox.Controls.Add(this.resultCountLabel);
            this.resultsGroupBox.Controls.Add(this.resultCountCaptionLabel);
            this.resultsGroupBox.Controls.Add(this.saveResultsButton);
            this.resultsGroupBox.Controls.Add(this.fillColumnsCheckBox);
            this.resultsGroupBox.Controls.Add(this.resultsGrid);
            this.resultsGroupBox.Location = new System.Drawing.Point(3, 3);
            this.resultsGroupBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.resultsGroupBox.Name = Strings.cf();
            this.resultsGroupBox.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.resultsGroupBox.Size = new System.Drawing.Size(1022, 415);
            this.resultsGroupBox.TabIndex = 4;
            this.resultsGroupBox.TabStop = false;
            this.resultsGroupBox.Text = Strings.cG();
            // 
            // includeHeadersCheckBox
            // 
            this.includeHeadersCheckBox.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.includeHeadersCheckBox.Location = new System.Drawing.Point(632, 368);
            this.includeHeadersCheckBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.includeHeadersCheckBox.Name = Strings.cg();
            this.includeHeadersCheckBox.Size = new System.Drawing.Size(268, 38);
            this.includeHeadersCheckBox.TabIndex = 27;
            this.includeHeadersCheckBox.Text = Strings.cH();
            this.includeHeadersCheckBox.UseVisualStyleBackColor = true;
            this.includeHeadersCheckBox.CheckedChanged += includeHeadersCheckBox_CheckedChanged;
            // 
            // resultCountLabel
            // 
            this.resultCountLabel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.resultCountLabel.AutoSize = true;
            this.resultCountLabel.Font = new System.Drawing.Font(Strings.K(), 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.resultCountLabel.Location = new System.Drawing.Point(98, 376);
            this.resultCountLabel.Name = Strings.ch();
            this.resultCountLabel.Size = new System.Drawing.Size(18, 20);
            this.resultCountLabel.TabIndex = 26;
            this.resultCountLabel.Text = Strings.Y();
            // 
            // resultCountCaptionLabel
            // 
            this.resultCountCaptionLabel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.resultCountCaptionLabel.AutoSize = true;
            this.resultCountCaptionLabel.Location = new System.Drawing.Point(8, 376);
            this.resultCountCaptionLabel.Name = Strings.cI();
            this.resultCountCaptionLabel.Size = new System.Drawing.Size(82, 20);
            this.resultCountCaptionLabel.TabIndex = 25;
            this.resultCountCaptionLabel.Text = Strings.ci();
            // 
            // saveResultsButton
            // 
            this.saveResultsButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.saveResultsButton.Location = new System.Drawing.Point(910, 368);
            this.saveResultsButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.saveResultsButton.Name = Strings.ao();
            this.saveResultsButton.Size = new System.Drawing.Size(99, 36);
            this.saveResultsButton.TabIndex = 24;
            this.saveResultsButton.Text = Strings.cJ();
            this.saveResultsButton.UseVisualStyleBackColor = true;
            this.saveResultsButton.Visible = false;
            this.saveResultsButton.Click += saveResultsButton_Click;
            // 
            // fillColumnsCheckBox
            // 
            this.fillColumnsCheckBox.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.fillColumnsCheckBox.Location = new System.Drawing.Point(199, 368);
            this.fillColumnsCheckBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.fillColumnsCheckBox.Name = Strings.cj();
            this.fillColumnsCheckBox.Size = new System.Drawing.Size(137, 38);
            this.fillColumnsCheckBox.TabIndex = 23;
            this.fillColumnsCheckBox.Text = Strings.cK();
            this.fillColumnsCheckBox.UseVisualStyleBackColor = true;
            this.fillColumnsCheckBox.Click += fillColumnsCheckBox_Click;
            // 
            // resultsGrid
            // 
            this.resultsGrid.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this.resultsGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.resultsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.resultsGrid.Location = new System.Drawing.Point(8, 29);
            this.resultsGrid.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.resultsGrid.Name = Strings.ck();
            this.resultsGrid.ReadOnly = true;
            this.resultsGrid.ShowCellToolTips = false;
            this.resultsGrid.Size = new System.Drawing.Size(1006, 330);
            this.resultsGrid.TabIndex = 2;
            this.resultsGrid.CellContentClick += resultsGrid_CellContentClick;
            this.resultsGrid.CellMouseEnter += resultsGrid_CellMouseEnter;
            this.resultsGrid.CellMouseLeave += resultsGrid_CellMouseLeave;
            this.resultsGrid.DataError += resultsGrid_DataError;
            this.resultsGrid.MouseLeave += resultsGrid_MouseLeave;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1025, 828);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.mainMenuStrip);
            this.Font = new System.Drawing.Font(Strings.K(), 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(Strings.k())));
            this.MainMenuStrip = this.mainMenuStrip;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimumSize = new System.Drawing.Size(662, 748);
            this.Name = Strings.cL();
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = Strings.cl();
            this.FormClosing += MainForm_FormClosing;
            this.Load += MainForm_Load;
            this.Shown += MainForm_Shown;
            this.Resize += MainForm_Resize;
            this.mainMenuStrip.ResumeLayout(false);
            this.mainMenuStrip.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.queryGroupBox.ResumeLayout(false);
            this.queryGroupBox.PerformLayout();
            this.tabContextMenu.ResumeLayout(false);
            this.resultsGroupBox.ResumeLayout(false);
            this.resultsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.resultsGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        /// <summary>
        /// Static, so it exists before the constructor makes its first log call.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(MainForm));

    }
}
