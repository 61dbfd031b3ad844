/*
 * Base for the data sources: each subclass opens its own connection, implements Query, and shares
 * the query-name handling kept here. A query in square brackets is a named request rather than
 * SQL. Translate turns the names listed by GetSystemObjects, and the [TableInfo(db)(table)] form,
 * into query text built from Strings members. Every other query passes through unchanged.
 * Subclasses call RequireConnection before touching their connection object. CleanFilter runs text
 * through StringCleaner.ApplyTemplates and then TrimLines.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using dr;

namespace BlobViewer
{
	public abstract class DataSourceBase
	{
        public const string ColumnTableName = "TABLE_NAME";
        public const string ColumnTableType = "TABLE_TYPE";
        public const string ColumnTableSchema = "TABLE_SCHEMA";

        public const string ProcedureNameToken = "~StoredProcedureName~";
        public const string FunctionNameToken = "~FunctionName~";
        public const string FunctionTypeToken = "~FunctionType~";

        /// <summary>
        /// These names are exact keys: Translate compares them by case-sensitive equality, so
        /// "[alltables]" matches no case and comes back unchanged.
        /// </summary>
        public const string AllTablesToken = "[AllTables]";
        public const string AllStoredProcsToken = "[AllStoredProcs]";
        public const string AllFunctionsToken = "[AllFunctions]";
        public const string AllProcessesToken = "[AllProcesses]";
        public const string AllStatisticsToken = "[AllStatistics]";
        

        /// <summary>
        /// Group 1 is greedy and gives back only enough for the rest to match, so
        /// "[TableInfo(a)(b)(c)]" yields database "a)(b" and table "c".
        /// </summary>
        public const string TableInfoPattern = @"^\[TableInfo\((.+)\)\((.+)\)\]$";

        /// <summary>
        /// The subclasses here pass the text through Translate before sending it, so bracketed
        /// names never reach the server as written.
        /// </summary>
        public abstract DataSet Query(string query);
        
        /// <summary>
        /// Set by subclasses when a connect attempt fails, so callers can show why Connect returned
        /// false.
        /// </summary>
        private string lastErrorMessage;

        public string LastErrorMessage
        {
            get { return lastErrorMessage; }
            set { lastErrorMessage = value; }
        }

        /// <summary>
        /// Builds a new list on every call, so an override can append its own names to the base
        /// result, as OemDataSource does.
        /// </summary>
        public virtual List<string> GetSystemObjects()
        {
            return new List<string>()
            {
                AllTablesToken,
                AllStoredProcsToken,
                AllFunctionsToken,
                AllProcessesToken,
                AllStatisticsToken
            };
        }

        /// <summary>
        /// Does nothing here; the subclasses override it to release their connection, and each
        /// subclass Connect calls it first so an earlier connection is closed.
        /// </summary>
        public virtual void Disconnect()
        {

        }

        /// <summary>
        /// Tests the whole text: '.' does not match "\n", so "[a]\r\n[b]" is not bracketed. A null
        /// query makes Regex.IsMatch throw ArgumentNullException.
        /// </summary>
        public bool IsBracketed(string query)
        {
            return Regex.IsMatch(query, @"^\[.*\]$");
        }

        /// <summary>
        /// Leading white space also counts as non-select, so "  select 1" gives true, while
        /// bracketed text never does.
        /// </summary>
        public bool IsNonSelectQuery(string query)
        {
            // Case is ignored: any text that does not start with "select" counts.
            return !IsBracketed(query) && !query.ToLower().StartsWith("select");
        }

        /// <summary>
        /// ApplyTemplates runs with canReturnNull and isTestArgument both false, so only quoted
        /// literals that start with ''' or hold '~VARCHARSTRING~' change. For example, "'''x' = 1"
        /// becomes "~ANYTHINGELSE~ = 1". TrimLines then trims each CRLF line and drops empty ones.
        /// </summary>
        public string CleanFilter(string query)
        {
            return StringCleaner.TrimLines(
                        StringCleaner.ApplyTemplates(
                            query,
                            false,
                            false
                            )
                    );
        }

        /// <summary>
        /// Checks only for a null reference; it does not ask whether the connection is open.
        /// </summary>
        protected void RequireConnection(Object netComponent)
        {
            if (netComponent == null)
            {
                throw new ProviderException("NET2 could not be opened.");
            }
        }

        /// <summary>
        /// Text that is not bracketed, and bracketed text that matches neither a known name nor the
        /// TableInfo pattern, is returned unchanged.
        /// </summary>
        protected string Translate(string query)
        {
            if (IsBracketed(query))
            {
                switch (query)
                {
                    case AllTablesToken:
                        return Strings.DT();
                    case AllStoredProcsToken:
                        return String.Format(Strings.Dt(), Strings.CC());
                    case AllFunctionsToken:
                        return String.Format(Strings.DU(), Strings.CD(), Strings.Du());
                    case AllProcessesToken:
                        return String.Format(Strings.DV());
                    case AllStatisticsToken:
                        return String.Format(Strings.Dv());
                    default:
                        // Only bracketed text that matches none of the listed names gets here;
                        // failing the pattern too, it leaves the switch and is returned as given.
                        if (Regex.IsMatch(query, TableInfoPattern))
                        {
                            Match m = Regex.Match(query, TableInfoPattern);
                            string database = m.Groups[1].Value;
                            string tableName = m.Groups[2].Value;
                            System.Text.StringBuilder sql = new System.Text.StringBuilder();

                            sql.Append(Strings.Dw());
                            sql.Append(String.Format(Strings.DX(), tableName));

                            // The database clause is added only when the captured name differs
                            // from Strings.CB(), by ordinal case-sensitive comparison.
                            if (database != Strings.CB())
                            {
                                sql.Append(String.Format(Strings.Dx(), database));
                            }

                            sql.Append(Strings.DY());
                            return sql.ToString();
                        }
                        break;
                }
            }
            return query;
        }
    }
}
