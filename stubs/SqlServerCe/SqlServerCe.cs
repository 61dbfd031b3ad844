// Replacement for the compact database engine System.Data.SqlServerCe, whose engine runs on
// Windows only. It holds only the members that CompactDBXS and SqlCeClient call and hands the work
// to SQLite through Mono.Data.Sqlite: the connection string's Data Source is the database file
// (Open throws if it is missing), the SQL runs on it and Fill puts its rows in the DataSet.
// Open also adds the INFORMATION_SCHEMA.TABLES and COLUMNS that the programs read, and a select
// that begins with TOP (n) runs with SQLite's LIMIT (both in ../SqliteCatalog.cs).
// The password (and the encryption flag) in the connection string is dropped, not applied: the
// SQLite files read here have no password.
using System.Data.Common;
using Mono.Data.Sqlite;
using Stubs;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection
    {
        internal readonly SqliteConnection Inner;

        public SqlCeConnection(string connectionString)
        {
            var given = new DbConnectionStringBuilder { ConnectionString = connectionString };
            var sqlite = new SqliteConnectionStringBuilder { DataSource = (string)given["Data Source"], FailIfMissing = true };
            Inner = new SqliteConnection(sqlite.ConnectionString);
        }

        public void Open()
        {
            Inner.Open();
            SqliteCatalog.AttachInformationSchema(Inner);
        }

        public void Close() { Inner.Close(); }
    }

    public class SqlCeCommand
    {
        internal readonly SqliteCommand Inner;
        private SqlCeConnection connection;

        public SqlCeCommand(string commandText) { Inner = new SqliteCommand(SqliteCatalog.TranslateTop(commandText)); }

        public SqlCeCommand(string commandText, SqlCeConnection connection) : this(commandText) { Connection = connection; }

        public SqlCeConnection Connection
        {
            get { return connection; }
            set { connection = value; Inner.Connection = value?.Inner; }
        }
    }

    public class SqlCeDataAdapter
    {
        private readonly SqliteDataAdapter inner = new SqliteDataAdapter();

        public SqlCeCommand SelectCommand { get; set; }

        public int Fill(DataSet dataSet)
        {
            inner.SelectCommand = SelectCommand.Inner;
            return inner.Fill(dataSet);
        }
    }
}
