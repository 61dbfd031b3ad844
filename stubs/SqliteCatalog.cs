// Shared by the two SQLite-backed stand-ins in stubs/, the compact database replacement
// (SqlServerCe) and the OEM client stand-in (OemClientLibrary); each compiles this file into its
// own assembly. It gives a SQLite file what the programs ask of the engines those two stand in
// for: the INFORMATION_SCHEMA.TABLES and COLUMNS catalogue views, and TOP (n) at the head of a
// select.
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Stubs
{
	internal static class SqliteCatalog
	{
		// "select top(N) rest" or "select top N rest", any case, with an optional closing ';'.
		private const string SELECT_TOP_RE = @"^\s*select\s+top\s*(?:\(\s*(\d+)\s*\)|(\d+)\b)(.*?)[\s;]*$";

		/// <summary>
		/// Adds INFORMATION_SCHEMA.TABLES and COLUMNS, made from the open file's own catalogue as
		/// it stands now.
		/// </summary>
		public static void AttachInformationSchema(SqliteConnection db)
		{
			new SqliteCommand("ATTACH ':memory:' AS INFORMATION_SCHEMA;"
				+ " CREATE TABLE INFORMATION_SCHEMA.TABLES AS SELECT NULL AS TABLE_CATALOG, NULL AS TABLE_SCHEMA, name AS TABLE_NAME, 'TABLE' AS TABLE_TYPE"
				+ " FROM main.sqlite_master WHERE type = 'table';"
				+ " CREATE TABLE INFORMATION_SCHEMA.COLUMNS AS SELECT NULL AS TABLE_SCHEMA, t.name AS TABLE_NAME, c.name AS COLUMN_NAME, c.cid + 1 AS ORDINAL_POSITION, c.type AS DATA_TYPE"
				+ " FROM main.sqlite_master t, pragma_table_info(t.name) c WHERE t.type = 'table'", db).ExecuteNonQuery();
		}

		/// <summary>
		/// A statement that begins "select top(N)" or "select top N" becomes the same select with
		/// "limit N" at its end; any other SQL is returned unchanged.
		/// </summary>
		public static string TranslateTop(string sql)
		{
			Match top = Regex.Match(sql, SELECT_TOP_RE, RegexOptions.IgnoreCase | RegexOptions.Singleline);
			if (!top.Success) {
				return sql;
			}
			string count = top.Groups[1].Success ? top.Groups[1].Value : top.Groups[2].Value;
			return "select" + top.Groups[3].Value + " limit " + count;
		}
	}
}
