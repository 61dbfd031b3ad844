/*
 * Wraps one SqlCeConnection: Connect opens it from a data source name and password, Query fills a
 * DataSet from a command on it, and Disconnect closes it.
 */
using System.Data;
using System.Data.SqlServerCe;

using log4net;

namespace BlobViewer
{
    public class SqlCeClient
    {
        // Get the Logger for this class

        private static readonly ILog LOG = LogManager.GetLogger(typeof(SqlCeClient));

        private SqlCeConnection sqlCeConnection;

        /// <summary>
        /// Open throws when the file or password is wrong; SqlCeDataSource.Connect catches that and
        /// returns false.
        /// </summary>
        public void Connect(string dataSourceName, string databasePassword)
        {
            LOG.Debug(string.Format("OpenConnection({0})", dataSourceName));

            sqlCeConnection = new SqlCeConnection(
                string.Format(
                    "Data Source={0};Password={1};",
                    dataSourceName, databasePassword));

            sqlCeConnection.Open();

            LOG.Debug("Connection OPEN.");
        }

        /// <summary>
        /// Needs Connect first, because with no connection Fill throws InvalidOperationException.
        /// The connection stays open between queries.
        /// </summary>
        public DataSet Query(string pQuery)
        {
            SqlCeDataAdapter sqlCEAdapter = new SqlCeDataAdapter();

            SqlCeCommand sqlCECommand = new SqlCeCommand(pQuery);

            sqlCECommand.Connection = sqlCeConnection;

            sqlCEAdapter.SelectCommand = sqlCECommand;

            DataSet d = new DataSet();

            sqlCEAdapter.Fill(d);

            return d;
        }

        /// <summary>
        /// A second call does nothing, since the field is already null.
        /// </summary>
        public void Disconnect()
        {
            if (sqlCeConnection != null)
            {
                sqlCeConnection.Close();

                sqlCeConnection = null;

                LOG.Debug("Connection CLOSE.");
            }
        }
    }
}
