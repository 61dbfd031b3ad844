using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using BlobViewer;
using Mono.Data.Sqlite;
using Net2Query.Controller;
using Net2Query.Model;
using Net2Query.View;
using Paxton.Net2.OemClientLibrary;
using Xunit;

// Windows Forms under Mono is not safe across threads, and the tests share settings and the
// OEM_STUB_DB variable: the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Program one, Net2Query: one test per job through MainForm (its click handlers) or the logic
    // classes, on SQLite files made here (the compact database replacement and the OEM stand-in).
    public class Net2QueryTests
    {
        private const BindingFlags Priv = BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// The folder is shared by all tests and kept between runs, so each file is deleted before
        /// it is made.
        /// </summary>
        private static readonly string Dir = Path.Combine(Path.GetTempPath(), "net2query-tests");

        private static string MakeDb(string name, string sql)
        {
            Directory.CreateDirectory(Dir);
            string file = Path.Combine(Dir, name);
            // Deleting first lets the create statements run again on a later run.
            File.Delete(file);
            using (var con = new SqliteConnection("Data Source=" + file)) {
                con.Open();
                new SqliteCommand(sql, con).ExecuteNonQuery();
            }
            return file;
        }

        private static string CompactDb()
        {
            return MakeDb("compact.sdf", "CREATE TABLE Doors (DoorID INTEGER, Name TEXT); INSERT INTO Doors VALUES (1, 'Front'), (2, 'Goods in');");
        }

        private static void OemDb([CallerFilePath] string self = "")
        {
            // CallerFilePath is filled in at compile time with this source file's path. That lets
            // the sample SQL be found beside the tests folder wherever the tests run from.
            string sql = File.ReadAllText(Path.Combine(Path.GetDirectoryName(self), "..", "stubs", "oem-sample.sql"));
            Environment.SetEnvironmentVariable("OEM_STUB_DB", MakeDb("oem.db", sql));
        }

        private static object Call(MainForm f, string name, params object[] args)
        {
            return typeof(MainForm).GetMethod(name, Priv).Invoke(f, args);
        }

        private static T Get<T>(MainForm f, string name)
        {
            return (T)typeof(MainForm).GetField(name, Priv).GetValue(f);
        }

        private static void Click(MainForm f, string handler)
        {
            Call(f, handler, null, EventArgs.Empty);
        }

        private static TextBox Box(MainForm f)
        {
            return (TextBox)Call(f, "GetCurQueryBox");
        }

        // A main form on a compact file, with one query tab, as Connect leaves it.
        private static MainForm Connected(string file)
        {
            var logic = new CompactDBLogic();
            Assert.True(logic.Connect(file, "pw"));
            var f = new MainForm();
            typeof(MainForm).GetField("m_Logic", Priv).SetValue(f, logic);
            // The cast makes the null one argument inside the params array; a bare null would be
            // taken as the array itself.
            Call(f, "AddNewTab", (string)null);
            return f;
        }

        private static void Query(MainForm f, string query)
        {
            Box(f).Text = query;
            Click(f, "btnDoQuery_Click");
        }

        // Clicks Save or Open in the file dialog the next call opens.
        private static void AcceptSoon()
        {
            // The timer stops itself before clicking, so it fires only once.
            var t = new Timer { Interval = 700 };
            // The last open form is taken to be the file dialog the click opened.
            t.Tick += (s, e) => { t.Stop(); AcceptButton(Application.OpenForms.Cast<Form>().Last()).PerformClick(); };
            t.Start();
        }

        private static Button AcceptButton(Control c)
        {
            // Searches nested controls depth-first for a button labelled Save or Open. If there is
            // none, null is returned and PerformClick throws.
            return c.Controls.Cast<Control>().Select(x => x is Button b && (b.Text == "Save" || b.Text == "Open") ? b : AcceptButton(x)).FirstOrDefault(b => b != null);
        }

        [Fact]
        public void StartShowsSplashForThreeSecondsAndAboutReusesIt()
        {
            var f = new MainForm();
            Assert.StartsWith("Net2Query V", f.Text);
            var watch = Stopwatch.StartNew();
            Call(f, "MainForm_Load", null, EventArgs.Empty);
            // Load blocks while the splash shows, for about three seconds, and the upper bound
            // allows for slow machines.
            Assert.InRange(watch.ElapsedMilliseconds, 2900, 15000);
            var splash = Get<AboutDialog>(f, "m_SplashForm");
            var t = new Timer { Interval = 500 };
            // The About click shows the splash modally, so the timer closes it to let the click
            // return.
            t.Tick += (s, e) => { t.Stop(); splash.Close(); };
            t.Start();
            Click(f, "aboutToolStripMenuItem_Click");
            Assert.Same(splash, Get<AboutDialog>(f, "m_SplashForm"));
            // An assembly the resolver doesn't serve is left to fail as usual.
            var resolve = typeof(MainForm).Assembly.GetType("Net2Query.Program").GetMethod("MyResolveEventHandler");
            Assert.Null(resolve.Invoke(null, new object[] { null, new ResolveEventArgs("Net2Query.resources") }));
        }

        [Fact]
        public void OemClientRefusesWrongPasswordAndRunsViewsWithTypedIds()
        {
            OemDb();
            var logic = new Net2Logic();
            Assert.True(logic.Connect("localhost", 8025));
            // Operator 1 of the sample data is System Engineer.
            Assert.Equal("System Engineer", logic.GetOperatorDict()[1]);
            Assert.False(logic.Authenticate(1, "wrong"));
            Assert.True(logic.Authenticate(1, "engineer"));
            Assert.Equal(2, logic.DoQuery("[ViewCards(1)]").Tables[0].Rows.Count);
            Assert.Equal(5, logic.DoQuery("[ViewTimezones(1)]").Tables[0].Rows.Count);
            // AllTables is answered as well, and the Doors table is found by its TABLE_NAME
            // column.
            Assert.Contains(logic.DoQuery("[AllTables]").Tables[0].Rows.Cast<DataRow>(), r => "Doors".Equals(r["TABLE_NAME"]));
            // A reconnect logs the operator in again; a failed second connect leaves nothing connected.
            var xs = new Net2XS();
            Assert.True(xs.Connect("localhost", 8025));
            Assert.True(xs.Authenticate(1, "engineer"));
            xs.Net2ServerDisconnected(null, new Net2OemDisconnectedEventArgs());
            xs.Net2ServerReconnected(null, new Net2OemReconnectedEventArgs());
            Assert.Equal(3, xs.ViewDoors().Tables[0].Rows.Count);
            // Clearing the variable makes the next connect fail.
            Environment.SetEnvironmentVariable("OEM_STUB_DB", null);
            Assert.False(xs.Connect("localhost", 8025));
            Assert.False(xs.IsConnected || xs.IsAuthenticated);
        }

        [Fact]
        public void SqlServerWithoutServerFailsWithMessage()
        {
            var logic = new DBLogic();
            // No SQL Server is reachable here, so Connect fails and leaves a message.
            Assert.False(logic.Connect("sdk_user", "pw"));
            Assert.False(String.IsNullOrEmpty(logic.LastErrorMessage));
        }

        [Fact]
        public void QueryShowsLastResultWithRowCount()
        {
            var f = Connected(CompactDb());
            // With two statements, the grid keeps the last result: both Doors rows and both
            // columns.
            Query(f, "select * from Doors where DoorID = 1; select * from Doors");
            Assert.Equal("2", Get<Label>(f, "lblRowCountValue").Text);
            Assert.Equal(2, Get<DataGridView>(f, "dgvQueryResult").Columns.Count);
        }

        /// <summary>
        /// Exposes the protected TranslateQuery. DoQuery is not needed and returns null.
        /// </summary>
        private class Logic : BaseLogic
        {
            public override DataSet DoQuery(string query) { return null; }
            public string Translate(string query) { return TranslateQuery(query); }
        }

        [Fact]
        public void PrefabsTranslateToSql()
        {
            var logic = new Logic();
            // Schema and table name are put into the information schema query, with the table
            // name's quote doubled.
            Assert.Equal("select * from INFORMATION_SCHEMA.COLUMNS where TABLE_NAME='O''Brien' and TABLE_SCHEMA='dbo' order by ORDINAL_POSITION",
                logic.Translate("[TableInfo(dbo)(O'Brien)]"));
            // A schema of three dots leaves the schema condition out, and an unknown prefab passes
            // through unchanged.
            Assert.DoesNotContain("TABLE_SCHEMA", logic.Translate("[TableInfo(...)(Doors)]"));
            Assert.Equal("EXEC sp_who", logic.Translate("[AllProcesses]"));
            Assert.Equal("[Unknown]", logic.Translate("[Unknown]"));
        }

        [Fact]
        public void QueryKindRules()
        {
            var logic = new Logic();
            Assert.False(logic.IsNonSelectQuery("SELECT 1"));
            Assert.False(logic.IsNonSelectQuery("[AllTables]"));
            // Uppercase counts as a select, but a leading space does not, because the check is not
            // trimmed.
            Assert.True(logic.IsNonSelectQuery(" select 1"));
            Assert.True(logic.IsNonSelectQuery("delete from Doors"));
        }

        [Fact]
        public void HistoryGoesBackAndBrowses()
        {
            var f = Connected(CompactDb());
            Query(f, "select 1");
            Query(f, "select 2");
            Query(f, "select 3");
            // Browsing follows the same order as program two: back gives the middle query, left
            // gives the newest, and right wraps to the oldest.
            Click(f, "btnBack_Click");
            Assert.Equal("select 2", Box(f).Text);
            Click(f, "btnLeft_Click");
            Assert.Equal("select 3", Box(f).Text);
            Click(f, "btnRight_Click");
            Assert.Equal("select 1", Box(f).Text);
            // A new connection, here cancelled at the kind dialog, starts with no history to browse.
            BlobViewerTests.Modal(() => Call(f, "Connect"));
            Assert.False(Get<Button>(f, "btnLeft").Enabled);
        }

        [Fact]
        public void SaveThenLoadQueryFile()
        {
            var f = Connected(CompactDb());
            string file = Path.Combine(Dir, "query.sql");
            // Deleted first so the load can only read what this run saved.
            File.Delete(file);
            Box(f).Text = "select * from Doors";
            Get<SaveFileDialog>(f, "dlgSaveQuery").FileName = file;
            AcceptSoon();
            Click(f, "btnSaveQuery_Click");
            Box(f).Text = "";
            Get<OpenFileDialog>(f, "dlgOpenQuery").FileName = file;
            AcceptSoon();
            Click(f, "btnLoadQuery_Click");
            // The loaded text gains a trailing line break.
            Assert.Equal("select * from Doors" + Environment.NewLine, Box(f).Text);
        }

        [Fact]
        public void ExportWritesPickedDelimiterAndHeader()
        {
            var f = Connected(CompactDb());
            Query(f, "select * from Doors");
            string file = Path.Combine(Dir, "export.csv");
            File.Delete(file);
            Get<CheckBox>(f, "cbAddColumnNames").Checked = true;
            var dialog = Get<SaveFileDialog>(f, "dlgExportData");
            dialog.FileName = file;
            // FilterIndex counts from 1. The third type writes with a bar as the delimiter, as the
            // expected lines show.
            dialog.FilterIndex = 3;
            AcceptSoon();
            Click(f, "btnExport_Click");
            Assert.Equal(new[] { "DoorID|Name", "1|Front", "2|Goods in" }, File.ReadAllLines(file));
        }

        [Fact]
        public void TableTypeAndTableNameCellsRunTableInfoAndTopRows()
        {
            var f = Connected(CompactDb());
            Query(f, "[AllTables]");
            // The mouse enter on a table row comes before the clicks. Column 3 of that row gives
            // the table info prefab and column 2 gives the top-100 select, and each one runs at
            // once.
            Call(f, "dgvQueryResult_CellMouseEnter", null, new DataGridViewCellEventArgs(0, 0));
            Call(f, "dgvQueryResult_CellClick", null, new DataGridViewCellEventArgs(3, 0));
            Assert.Equal("[TableInfo(...)(Doors)]", Box(f).Text);
            // The table info rows are the two columns of Doors.
            Assert.Equal("2", Get<Label>(f, "lblRowCountValue").Text);
            Query(f, "[AllTables]");
            Call(f, "dgvQueryResult_CellClick", null, new DataGridViewCellEventArgs(2, 0));
            Assert.Equal("select top(100) * from Doors", Box(f).Text);
            Assert.Equal("2", Get<Label>(f, "lblRowCountValue").Text);
            // A trailing semicolon and TOP are accepted on the compact file, and descending order
            // puts Goods in first.
            Query(f, "select TOP 1 * from Doors order by DoorID desc;");
            Assert.Equal("Goods in", Get<DataGridView>(f, "dgvQueryResult").Rows[0].Cells[1].Value);
            Assert.Equal("1", Get<Label>(f, "lblRowCountValue").Text);
        }

        [Fact]
        public void TabsAddAndCloseAllOthers()
        {
            var f = new MainForm();
            Call(f, "AddNewTab", (string)null);
            Click(f, "addQueryTabToolStripMenuItem_Click");
            Click(f, "addQueryTabToolStripMenuItem_Click");
            var tabs = Get<TabControl>(f, "tabControlQueries");
            // With the first tab selected, closing the others keeps query 1. New tabs are numbered
            // in order.
            tabs.SelectedIndex = 0;
            Assert.Equal("query 3", tabs.TabPages[2].Text);
            Click(f, "closeAllOtherTabsToolStripMenuItem_Click");
            Assert.Equal("query 1", tabs.TabPages.Cast<TabPage>().Single().Text);
        }

        [Fact]
        public void FormattingItemsCleanTheQuery()
        {
            var f = new MainForm();
            Call(f, "AddNewTab", (string)null);
            Box(f).Text = "  \"select * \" +  \r\n  \"where a = '''x'''\" ;  ";
            // Strip whitespace trims the ends of each line. Strip code fragments then removes the
            // quotes, plus and semicolon around the text. Strip comments turns the triple-quoted
            // literal into ~ANYTHINGELSE~.
            Click(f, "stripWhitespaceToolStripMenuItem_Click");
            Assert.Equal("\"select * \" +\r\n\"where a = '''x'''\" ;", Box(f).Text);
            Click(f, "stripCodeFragmentsToolStripMenuItem_Click");
            Assert.Equal("select * \r\nwhere a = '''x'''", Box(f).Text);
            Click(f, "stripCommentsToolStripMenuItem_Click");
            Assert.Equal("select * \r\nwhere a = ~ANYTHINGELSE~", Box(f).Text);
        }

        [Fact]
        public void CommandLineExportsSelectsSkipsOtherPartsAndCloses()
        {
            OemDb();
            string query = Path.Combine(Dir, "cl.sql"), export = Path.Combine(Dir, "out", "cl.csv");
            File.WriteAllText(query, "select Name, DoorIDs from DoorGroups;\nupdate Doors set Name = 'x';\nselect Name from Departments where DepartmentID = 1");
            Func<string, MainForm> run = file => {
                var m = new MainForm();
                // Each switch is followed by its value, and /sc gives the comma separator.
                m.HandleArgs(new[] { "/qf", query, "/ef", file, "/on", "System Engineer", "/pw", "engineer", "/cs", "yes", "/ah", "no", "/sc", "," });
                return m;
            };
            var f = run(export);
            // DoRun false means the window is not kept after a successful run.
            Assert.False(f.DoRun);
            // The DoorIDs value 1,2 holds the separator, so it is quoted. The update between the
            // selects is skipped, and the test does not create the out folder itself.
            Assert.Equal(new[] { "Ground floor,\"1,2\"", "Secure,3", "Sales" }, File.ReadAllLines(export));
            // The skipped update left door 1's name unchanged.
            Assert.Equal("Front entrance", Get<BaseLogic>(f, "m_Logic").DoQuery("select Name from Doors where DoorID = 1").Tables[0].Rows[0][0]);
            // A bare file name is written in the current folder; a write that fails keeps the window.
            string cwd = Environment.CurrentDirectory, bare = Path.Combine(Dir, "bare.csv");
            File.Delete(bare);
            Environment.CurrentDirectory = Dir;
            try {
                Assert.False(run("bare.csv").DoRun);
            } finally {
                // Restored in finally so that a failure here leaves later tests in their own
                // folder.
                Environment.CurrentDirectory = cwd;
            }
            Assert.Equal(3, File.ReadAllLines(bare).Length);
            // Using the temp folder itself as the export path fails, so DoRun stays true.
            Assert.True(run(Dir).DoRun);
        }

        [Fact]
        public void F11TogglesMaximisedAndFitColumnsTogglesMode()
        {
            var f = new MainForm();
            // The key code rides in WParam, as in program two's test, and the args array also
            // receives the ref message back.
            var args = new object[] { Message.Create(IntPtr.Zero, 0x100, (IntPtr)122, IntPtr.Zero), Keys.F11 };
            typeof(MainForm).GetMethod("ProcessCmdKey", Priv).Invoke(f, args);
            Assert.Equal(FormWindowState.Maximized, f.WindowState);
            typeof(MainForm).GetMethod("ProcessCmdKey", Priv).Invoke(f, args);
            Assert.Equal(FormWindowState.Normal, f.WindowState);
            var fill = Get<CheckBox>(f, "cbxFill");
            fill.Checked = true;
            Call(f, "cbxFill_CheckedChanged", fill, EventArgs.Empty);
            Assert.Equal(DataGridViewAutoSizeColumnsMode.Fill, Get<DataGridView>(f, "dgvQueryResult").AutoSizeColumnsMode);
        }
    }
}
