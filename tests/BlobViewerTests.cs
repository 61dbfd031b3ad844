extern alias V2;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Mono.Data.Sqlite;
using V2::BlobViewer;
using Xunit;

namespace Tests
{
    // Program two, BlobViewer: its jobs through MainForm and the data sources it joins.
    public class BlobViewerTests
    {
        static string Db(string sql)
        {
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
            return typeof(MainForm).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }

        [Fact]
        public void StartStopsAtHiddenFileDialogFilter()
        {
            // The designer sets the dialogs' Filter to hidden texts; their placeholders are no filter.
            Assert.Throws<ArgumentException>(() => new MainForm());
        }

        [Fact]
        public void OemConnectRefusesWrongPasswordAndRunsViews()
        {
            var oem = Oem();
            Assert.Equal("Reception", oem.GetUsers()[3]);
            Assert.False(oem.Authenticate(3, "wrong"));
            Assert.True(oem.Authenticate(3, "reception"));
            Assert.Equal(3, oem.Query("[ViewDoors]").Tables[0].Rows.Count);
            Assert.Equal(2, oem.Query("[ViewCards(1)]").Tables[0].Rows.Count);
        }

        [Fact]
        public void OemTypedIdRunsEveryIdView()
        {
            var oem = Oem();
            Assert.True(oem.Authenticate(1, "engineer"));
            Assert.Equal(1, oem.Query("[ViewUserIndividualAccessAdvancedPermissions(2)]").Tables[0].Rows.Count);
            Assert.Equal(5, oem.Query("[ViewTimezones(1)]").Tables[0].Rows.Count);
        }

        [Fact]
        public void CompactFileConnectsAndQueries()
        {
            var db = new SqlCeDataSource();
            Assert.True(db.Connect(Db("create table T(a); insert into T values(1),(2);"), "pw"));
            Assert.Equal(2, db.Query(db.CleanFilter("select * from T")).Tables[0].Rows.Count);
            Assert.False(new SqlCeDataSource().Connect("/nonexistent.sdf", "pw"));
        }

        [Fact]
        public void SqlServerFailuresLeaveTheirMessage()
        {
            // SqlLogin hands user and password to Connect(serverName, databaseName).
            var db = new SqlDataSource();
            Assert.False(db.Connect("'", "pw"));
            Assert.False(string.IsNullOrEmpty(((DataSourceBase)db).ActiveSource));
            Assert.False(db.ActiveSource("nonsense"));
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
            Assert.False(db.IsPlainTable("SELECT * from T"));
            Assert.False(db.IsPlainTable("[AllTables]"));
            Assert.True(db.IsPlainTable("update T set a = 1"));
            Assert.False(db.IsBracketed(" [AllTables]"));
        }

        [Fact]
        public void TextTransforms()
        {
            Assert.Equal("a\r\nb", StringCleaner.TrimLines(" a \r\n\r\n b "));
            Assert.Equal("abc", StringCleaner.StripSeparators(" \"abc\"+; "));
            Assert.Equal("x = ~ANYTHINGELSE~", StringCleaner.ApplyTemplates("x = '''a'''", false, false));
        }

        [Fact]
        public void CommandLineFileRunsOnOemAndExports()
        {
            // The constructor stops at the hidden filters, so the unattended steps run on a bare form.
            var form = FormatterServices.GetUninitializedObject(typeof(MainForm));
            var sql = Path.GetTempFileName();
            var csv = Path.GetTempFileName();
            var oem = Oem();
            // A non-select part (after the separator's placeholder) is skipped, not run.
            File.WriteAllText(sql, "[ViewDepartments]Strings.bcupdate Departments set Name = 'X' -- ]");
            Assert.False((bool)Call(form, "ConnectToService", "Nobody", "x", "localhost"));
            Assert.True((bool)Call(form, "ConnectToService", "Reception", "reception", "localhost"));
            Assert.True((bool)Call(form, "ValidateSqlFile", sql));
            Assert.True((bool)Call(form, "ExecuteSqlFile", sql, csv, ";"));
            Assert.Equal(new[] { "1;Sales", "2;Workshop", "3;Office" }, File.ReadAllLines(csv));
            Assert.True(oem.Authenticate(1, "engineer"));
            Assert.Equal("Sales", oem.Query("[ViewDepartments]").Tables[0].Rows[0][1]);
        }
    }
}
