// Replacement for the compact database engine System.Data.SqlServerCe, whose engine runs on
// Windows only. It holds only the members that CompactDBXS and SqlCeClient call and hands the work
// to SQLite through Mono.Data.Sqlite: the connection string's Data Source is the database file
// (Open throws if it is missing), the SQL runs on it and Fill puts its rows in the DataSet.
// Open also adds the INFORMATION_SCHEMA.TABLES and COLUMNS that the programs read.
// The password (and the encryption flag) in the connection string is dropped, not applied: the
// SQLite files read here have no password.
using System.Data.Common;
using Mono.Data.Sqlite;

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
            // The engine's catalogue views that the programs read, INFORMATION_SCHEMA.TABLES and
            // COLUMNS, made from SQLite's own catalogue as it stands when the file is opened.
            new SqliteCommand("ATTACH ':memory:' AS INFORMATION_SCHEMA;"
                + " CREATE TABLE INFORMATION_SCHEMA.TABLES AS SELECT NULL AS TABLE_CATALOG, NULL AS TABLE_SCHEMA, name AS TABLE_NAME, 'TABLE' AS TABLE_TYPE"
                + " FROM main.sqlite_master WHERE type = 'table';"
                + " CREATE TABLE INFORMATION_SCHEMA.COLUMNS AS SELECT NULL AS TABLE_SCHEMA, t.name AS TABLE_NAME, c.name AS COLUMN_NAME, c.cid + 1 AS ORDINAL_POSITION, c.type AS DATA_TYPE"
                + " FROM main.sqlite_master t, pragma_table_info(t.name) c WHERE t.type = 'table'", Inner).ExecuteNonQuery();
        }

        public void Close() { Inner.Close(); }
    }

    public class SqlCeCommand
    {
        internal readonly SqliteCommand Inner;
        private SqlCeConnection connection;

        public SqlCeCommand(string commandText) { Inner = new SqliteCommand(commandText); }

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
