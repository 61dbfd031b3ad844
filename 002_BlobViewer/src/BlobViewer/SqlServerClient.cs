/*
 * Holds one SqlConnection and runs queries on it through a SqlDataAdapter.
 */
using System.Data;
using System.Data.SqlClient;

using log4net;

namespace BlobViewer
{
    /// <summary>
    /// Wraps one SqlConnection. Query needs Connect or ConnectWithConnectionString to have run first, and
    /// Disconnect may be called any number of times.
    /// </summary>
    public class SqlServerClient
    {
        // Get the Logger for this class
        private static readonly ILog LOG = LogManager.GetLogger(typeof(SqlServerClient));

        private SqlConnection sqlConnection;

        public void Connect(string serverName, string databaseName)
        {
            LOG.Debug(string.Format("OpenConnection({0})", serverName));

            // Integrated Security=SSPI signs in with the Windows account of the running process,
            // and Application Name tags the connection with a fixed name.
            sqlConnection = new SqlConnection(
                string.Format(
                    "Data Source={0};Initial Catalog={1};Integrated Security=SSPI;Application Name=NET2Query",
                    serverName, databaseName));

            sqlConnection.Open();

            LOG.Debug("Connection OPEN.");
        }

        public void ConnectWithConnectionString(string connectionString)
        {
            // Only fixed text is logged here, not the connection string.
            LOG.Debug("OpenConnection(connectionString) OUT");

            sqlConnection = new SqlConnection(connectionString);

            sqlConnection.Open();

            LOG.Debug("Connection OPEN.");
        }

        /// <summary>
        /// Fill runs the command on the open connection. Each result set becomes a table named
        /// Table, Table1 and so on, and a statement with no result set leaves the DataSet without
        /// tables.
        /// </summary>
        public DataSet Query(string pQuery)
        {
            SqlDataAdapter sqlAdapter = new SqlDataAdapter();

            SqlCommand sqlCommand = new SqlCommand(pQuery);

            sqlCommand.Connection = sqlConnection;

            sqlAdapter.SelectCommand = sqlCommand;

            DataSet d = new DataSet();

            sqlAdapter.Fill(d);

            return d;
        }

        public void Disconnect()
        {
            if (sqlConnection != null)
            {
                sqlConnection.Close();

                sqlConnection = null;

                LOG.Debug("Connection CLOSE.");
            }
        }
    }
}
