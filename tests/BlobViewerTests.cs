extern alias V2;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Paxton.Net2.OemClientLibrary;
using V2::BlobViewer;
using Xunit;
using Strings = V2::dr.Strings;
using Timer = System.Windows.Forms.Timer;

namespace Tests
{
    // Program two, BlobViewer: its jobs through MainForm and the data sources it joins.
    public class BlobViewerTests
    {
        static string Db(string sql)
        {
            // A fresh temporary file is made per call, so tests never share a database. The
            // connection is disposed before the path is returned, so the file is closed when the
            // program opens it.
            var file = Path.GetTempFileName();
            using (var c = new SqliteConnection("Data Source=" + file))
            {
                c.Open();
                new SqliteCommand(sql, c).ExecuteNonQuery();
            }
            return file;
        }

        static OemDataSource Oem()
        {
            Environment.SetEnvironmentVariable("OEM_STUB_DB", Db(File.ReadAllText("../../../../stubs/oem-sample.sql")));
            var oem = new OemDataSource();
            Assert.True(oem.Connect("localhost", 8025));
            return oem;
        }

        static object Call(object o, string name, params object[] args)
        {
            // A single object[] argument is taken as the whole argument list;
            // F11AndFitColumnsToggle relies on this.
            return typeof(MainForm).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }

        static T Get<T>(MainForm form, string name)
        {
            return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        static TextBox Box(MainForm form)
        {
            return (TextBox)Call(form, "CurrentQueryBox");
        }

        // A main window joined to a compact file whose table T has the rows 1 and 2, with one tab.
        static MainForm Connected()
        {
            var form = new MainForm();
            var db = new SqlCeDataSource();
            Assert.True(db.Connect(Db("create table T(a); insert into T values(1),(2);"), "pw"));
            // The data source goes straight into the form's field, which skips the connect
            // dialogs.
            typeof(MainForm).GetField("dataProvider", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, db);
            Call(form, "newTabMenuItem_Click", null, EventArgs.Empty);
            return form;
        }

        static void Run(MainForm form, string text)
        {
            Box(form).Text = text;
            Call(form, "executeButton_Click", null, EventArgs.Empty);
        }

        // Runs a click; while it waits on a modal window, that window is handed to act (default:
        // closed) until it goes. Returns the first one seen.
        internal static Form Modal(Action click, Action<Form> act = null)
        {
            // Holds the first modal window handed to act; it stays null when the click opens none.
            Form seen = null;
            // A Windows Forms timer ticks on the UI thread, so it fires only while a modal
            // window's loop pumps messages. A click that opens nothing gets no tick and returns
            // null.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The last visible modal form is the innermost one, so a message box over a dialog
                // is handled before the dialog.
                var open = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (open != null)
                {
                    // An act that leaves the window open is handed the same window again on every
                    // tick.
                    seen = seen ?? open;
                    (act ?? (f => f.Close()))(open);
                }
            };
            timer.Start();
            click();
            // The timer stops once the click returns, so no tick reaches later windows.
            timer.Stop();
            return seen;
        }

        // A path in a new, empty folder: Mono's file dialog stalls listing a crowded one.
        static string NewFile(string name)
        {
            return Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, name);
        }

        static void Accept(Form dialog)
        {
            // A dialog with no AcceptButton would throw here.
            dialog.AcceptButton.PerformClick();
        }

        [Fact]
        public void StartBuildsMainWindowWithPlaceholders()
        {
            var form = new MainForm();
            Assert.Equal(Strings.aY(), Get<ToolStripMenuItem>(form, "connectMenuItem").Text);
            // A command line start skips the splash; About still opens.
            typeof(MainForm).GetField("commandLineMode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, true);
            Call(form, "MainForm_Load", null, EventArgs.Empty);
            // About is shown modally; Modal closes it and returns it for the type check.
            Assert.IsType<AboutDialog>(Modal(() => Call(form, "aboutMenuItem_Click", null, EventArgs.Empty)));
        }

        [Fact]
        public void RunFillsGridWithRowCountAndRefusesEmptyQuery()
        {
            var form = Connected();
            Run(form, "select * from T");
            // Table T holds two rows, so the count label reads 2.
            Assert.Equal("2", Get<Label>(form, "resultCountLabel").Text);
            // Running an empty box opens a modal message whose title is checked, and the default
            // act closes it.
            Assert.Equal(Strings.bT(), Modal(() => Run(form, "")).Text);
        }

        [Fact]
        public void HistoryGoesBackAndSteps()
        {
            var form = Connected();
            foreach (var q in new[] { "select 1", "select 2", "select * from T" })
            {
                Run(form, q);
            }
            // The asserts fix the browsing order. Back from the newest gives select 2, previous
            // then gives the newest again, and next from there wraps to the oldest.
            Call(form, "backButton_Click", null, EventArgs.Empty);
            Assert.Equal("select 2", Box(form).Text);
            Call(form, "previousButton_Click", null, EventArgs.Empty);
            Assert.Equal("select * from T", Box(form).Text);
            Call(form, "nextButton_Click", null, EventArgs.Empty);
            Assert.Equal("select 1", Box(form).Text);
        }

        [Fact]
        public void TabsAddRenameCloseAndCloseOthers()
        {
            var form = new MainForm();
            var tabs = Get<TabControl>(form, "queryTabs");
            for (int i = 0; i < 4; i++)
            {
                Call(form, "newTabMenuItem_Click", null, EventArgs.Empty);
            }
            // Four new tabs with one closed leaves three.
            Call(form, "closeTabMenuItem_Click", null, EventArgs.Empty);
            Assert.Equal(3, tabs.TabCount);
            Modal(() => Call(form, "renameTabMenuItem_Click", null, EventArgs.Empty), f =>
            {
                ((TextInputDialog)f).InputText = "Doors";
                // The dialog is accepted through the button whose text equals Strings.f().
                f.Controls.OfType<Button>().First(b => b.Text == Strings.f()).PerformClick();
            });
            Call(form, "closeOtherTabsMenuItem_Click", null, EventArgs.Empty);
            // The one remaining tab is the renamed one, so rename and close-others acted on the
            // same tab.
            Assert.Equal(new[] { "Doors" }, tabs.TabPages.Cast<TabPage>().Select(t => t.Text));
        }

        [Fact]
        public void Base64CellClickOpensBinaryViewer()
        {
            var form = Connected();
            Run(form, "select 'Ann' as Name, 'iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAIAAACQkWg2AAAAIklEQVR42mP4gAROaGjAES5xhkGogRhFyOKDUcNoPAwKDQAf8vQQkL1FSgAAAABJRU5ErkJggg==' as Pic");
            // The plain text cell in column 0 opens no modal window, so Modal returns null. The
            // Base64 cell in column 1 opens the viewer.
            Assert.Null(Modal(() => Call(form, "resultsGrid_CellContentClick", null, new DataGridViewCellEventArgs(0, 0))));
            Assert.IsType<BlobViewerForm>(Modal(() => Call(form, "resultsGrid_CellContentClick", null, new DataGridViewCellEventArgs(1, 0))));
        }

        [Fact]
        public void F11AndFitColumnsToggle()
        {
            var form = new MainForm();
            // The key code travels in WParam, which the form's key handler reads. The array is
            // passed as Call's whole argument list, so ProcessCmdKey's ref message goes in and
            // comes back through it.
            var f11 = new object[] { Message.Create(IntPtr.Zero, 0x100, (IntPtr)Keys.F11, IntPtr.Zero), Keys.F11 };
            Call(form, "ProcessCmdKey", f11);
            Assert.Equal(FormWindowState.Maximized, form.WindowState);
            Call(form, "ProcessCmdKey", f11);
            Assert.Equal(FormWindowState.Normal, form.WindowState);
            var box = Get<CheckBox>(form, "fillColumnsCheckBox");
            box.Checked = true;
            // Setting Checked from code raises no Click, so the handler is called directly.
            Call(form, "fillColumnsCheckBox_Click", box, EventArgs.Empty);
            Assert.Equal(DataGridViewAutoSizeColumnsMode.Fill, Get<DataGridView>(form, "resultsGrid").AutoSizeColumnsMode);
        }

        [Fact]
        public void ExportWritesHeaderLineAndCommaRows()
        {
            // The file types are a hidden filter: its placeholder is one type, the comma.
            var form = Connected();
            var csv = NewFile("out.csv");
            // Rows 1 and 2 give b as 10 and 20, which the header line and rows below check.
            Run(form, "select a, a * 10 as b from T");
            Get<CheckBox>(form, "includeHeadersCheckBox").Checked = true;
            Get<SaveFileDialog>(form, "saveResultsDialog").FileName = csv;
            Modal(() => Call(form, "saveResultsButton_Click", null, EventArgs.Empty), Accept);
            Assert.Equal(new[] { "a,b", "1,10", "2,20" }, File.ReadAllLines(csv));
        }

        [Fact]
        public void SaveAndLoadQueryFile()
        {
            var form = Connected();
            var sql = NewFile("q.sql");
            Box(form).Text = "select 1";
            Get<SaveFileDialog>(form, "saveSqlDialog").FileName = sql;
            // The dialog's file name is set beforehand, so accepting saves to the new folder
            // without typing.
            Modal(() => Call(form, "saveButton_Click", null, EventArgs.Empty), Accept);
            Box(form).Text = "";
            Get<OpenFileDialog>(form, "openSqlDialog").FileName = sql;
            Modal(() => Call(form, "loadButton_Click", null, EventArgs.Empty), Accept);
            // The loaded text ends with a line break that the box did not have.
            Assert.Equal("select 1" + Environment.NewLine, Box(form).Text);
        }

        [Fact]
        public void OemConnectRefusesWrongPasswordAndRunsViews()
        {
            var oem = Oem();
            // Operator 3 of the sample data is Reception. A wrong password is refused before the
            // right one is accepted.
            Assert.Equal("Reception", oem.GetUsers()[3]);
            Assert.False(oem.Authenticate(3, "wrong"));
            Assert.True(oem.Authenticate(3, "reception"));
            Assert.Equal(3, oem.Query("[ViewDoors]").Tables[0].Rows.Count);
            // A view with an id in parentheses returns that id's rows: two cards for id 1.
            Assert.Equal(2, oem.Query("[ViewCards(1)]").Tables[0].Rows.Count);
            // A reconnect signs the operator in again.
            var session = new OemSession();
            Assert.True(session.Connect("localhost", 8025));
            Assert.True(session.Authenticate(3, "reception"));
            // The handlers are called directly with empty event arguments, and the door count
            // after them is the check.
            session.OnDisconnected(null, new Net2OemDisconnectedEventArgs());
            session.OnReconnected(null, new Net2OemReconnectedEventArgs());
            Assert.Equal(3, session.GetDoors().Tables[0].Rows.Count);
        }

        [Fact]
        public void OemTypedIdRunsEveryIdView()
        {
            var oem = Oem();
            Assert.True(oem.Authenticate(1, "engineer"));
            // After the engineer signs in, two views take an id: one permission row for user 2 and
            // five timezone rows for id 1.
            Assert.Equal(1, oem.Query("[ViewUserIndividualAccessAdvancedPermissions(2)]").Tables[0].Rows.Count);
            Assert.Equal(5, oem.Query("[ViewTimezones(1)]").Tables[0].Rows.Count);
        }

        [Fact]
        public void CompactFileConnectsAndQueries()
        {
            var db = new SqlCeDataSource();
            Assert.True(db.Connect(Db("create table T(a); insert into T values(1),(2);"), "pw"));
            Assert.Equal(2, db.Query(db.CleanFilter("select * from T")).Tables[0].Rows.Count);
            // A missing file gives false rather than an exception.
            Assert.False(new SqlCeDataSource().Connect("/nonexistent.sdf", "pw"));
        }

        [Fact]
        public void ConnectionStringKindConnectsToSqlServerStandInAndQueries()
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            string file = Db("create table T(a, b); insert into T values(1, 'x'),(2, null);");
            // A background thread does not keep the test process alive after the run.
            new Thread(() => Stubs.SqlServerStub.Main(new[] { port.ToString(), file })) { IsBackground = true }.Start();
            var form = new MainForm();
            // Slot 1, then the string; the first prefab's SQL is hidden, so its error box is closed.
            Modal(() => Call(form, "connectMenuItem_Click", null, EventArgs.Empty), f =>
            {
                if (f is DatabaseSelectDialog)
                {
                    // Index 1 of the kind list leads to the connection string window.
                    f.Controls.OfType<ComboBox>().Single().SelectedIndex = 1;
                    f.Controls.OfType<Button>().First(b => b.Text == Strings.f()).PerformClick();
                }
                else if (f is ConnectionStringForm)
                {
                    f.Controls.OfType<TextBox>().Single().Text = "Data Source=127.0.0.1," + port + ";User ID=sa;Password=x";
                    f.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
                }
                else
                {
                    f.Close();
                }
            });
            // The connect item's text changes once connected. The expected text comes from the
            // same string table member.
            Assert.Equal(Strings.bp(), Get<ToolStripMenuItem>(form, "connectMenuItem").Text);
            // The first prefab failed, so there is no history to step through.
            Assert.False(Get<Button>(form, "previousButton").Enabled);
            Run(form, "select top(1) * from T order by a desc");
            Assert.Equal("1", Get<Label>(form, "resultCountLabel").Text);
            // The newest row, a = 2, comes back as a long.
            Assert.Equal(2L, Get<DataGridView>(form, "resultsGrid").Rows[0].Cells[0].Value);
        }

        [Fact]
        public void SqlServerFailuresLeaveTheirMessage()
        {
            // SqlLogin hands user and password to Connect(serverName, databaseName).
            var db = new SqlDataSource();
            // A lone quote as the server name fails, and the message is kept in LastErrorMessage.
            Assert.False(db.Connect("'", "pw"));
            Assert.False(string.IsNullOrEmpty(db.LastErrorMessage));
            // A malformed connection string gives false as well.
            Assert.False(db.ConnectWithConnectionString("nonsense"));
        }

        [Fact]
        public void WebClientStopsAtHiddenBaseAddress()
        {
            // Net2ApiClient's base address format is a hidden text: its placeholder is no URI.
            Assert.Throws<UriFormatException>(() => new MfaWebClient().Connect("localhost", true, 8443));
        }

        [Fact]
        public void OnlyNonSelectTextAsksFirst()
        {
            var db = new SqlCeDataSource();
            // Uppercase SELECT and a bracketed prefab count as selects, and an update does not.
            // IsBracketed does not trim, so a leading space fails it.
            Assert.False(db.IsNonSelectQuery("SELECT * from T"));
            Assert.False(db.IsNonSelectQuery("[AllTables]"));
            Assert.True(db.IsNonSelectQuery("update T set a = 1"));
            Assert.False(db.IsBracketed(" [AllTables]"));
        }

        [Fact]
        public void TextTransforms()
        {
            // Each line is trimmed and blank lines are dropped. Outer spaces, quotes, plus and
            // semicolon are stripped. A triple-quoted literal and a typed placeholder both become
            // ~ANYTHINGELSE~, and the second keeps its quotes.
            Assert.Equal("a\r\nb", StringCleaner.TrimLines(" a \r\n\r\n b "));
            Assert.Equal("abc", StringCleaner.StripSeparators(" \"abc\"+; "));
            Assert.Equal("x = ~ANYTHINGELSE~", StringCleaner.ApplyTemplates("x = '''a'''", false, false));
            Assert.Equal("x = '~ANYTHINGELSE~'", StringCleaner.ApplyTemplates("x = '~VARCHARSTRING~'", false, false));
        }

        [Fact]
        public void CommandLineFileRunsOnOemAndExports()
        {
            var form = new MainForm();
            var sql = Path.GetTempFileName();
            var csv = Path.GetTempFileName();
            var oem = Oem();
            // A non-select part (after the separator's placeholder) is skipped, not run.
            File.WriteAllText(sql, "[ViewDepartments]Strings.bcupdate Departments set Name = 'X' -- ]");
            // An operator name not in the sample data fails; Reception signs in by name.
            Assert.False((bool)Call(form, "ConnectToService", "Nobody", "x", "localhost"));
            Assert.True((bool)Call(form, "ConnectToService", "Reception", "reception", "localhost"));
            Assert.True((bool)Call(form, "ValidateSqlFile", sql));
            // The separator passed here is the column delimiter. Only the departments view is
            // written, one row per department.
            Assert.True((bool)Call(form, "ExecuteSqlFile", sql, csv, ";"));
            Assert.Equal(new[] { "1;Sales", "2;Workshop", "3;Office" }, File.ReadAllLines(csv));
            // A bare file name is written in the current folder; a write that fails fails the run.
            string cwd = Environment.CurrentDirectory, dir = Path.GetDirectoryName(NewFile("bare.csv"));
            Environment.CurrentDirectory = dir;
            try
            {
                Assert.True((bool)Call(form, "ExecuteSqlFile", sql, "bare.csv", ";"));
            }
            finally
            {
                // The folder is restored even on failure, because later tests use relative paths.
                Environment.CurrentDirectory = cwd;
            }
            Assert.Equal(3, File.ReadAllLines(Path.Combine(dir, "bare.csv")).Length);
            // A folder as the export path cannot be written, so the run fails.
            Assert.False((bool)Call(form, "ExecuteSqlFile", sql, dir, ";"));
            Assert.True(oem.Authenticate(1, "engineer"));
            // The skipped update left the first department's name as it was.
            Assert.Equal("Sales", oem.Query("[ViewDepartments]").Tables[0].Rows[0][1]);
        }
    }
}
