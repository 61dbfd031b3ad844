/*
 * Opens a SQL Server connection to the Net2 catalog over a local named pipe with a SQL login, then
 * runs query text on it and returns the results in a DataSet. Connect must come before QueryDb,
 * and Dispose closes the connection and clears it.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Net2Query.Model
{
	public class DBXSException : Exception
	{
		public DBXSException(string msg) : base(msg) { }
	}

	/// <summary>
	/// Helper class for querying the Net2 database
	/// </summary>
	public class DBXS
	{
		private static readonly log4net.ILog m_Logger = log4net.LogManager.GetLogger(typeof(DBXS));

		private SqlConnection m_Con;

		public void Connect(string userName, string password)
		{
			m_Logger.Debug(string.Format("Connect to DB as user: {0}", userName));
			SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
			builder.DataSource = @"\\.\pipe\MSSQL$NET2\sql\query";
			builder.InitialCatalog = "Net2";
			// Null credentials become empty strings, so the builder still gets a value.
			builder.UserID = userName ?? string.Empty;
			builder.Password = password ?? string.Empty;
			m_Con = new SqlConnection(builder.ConnectionString);
			m_Con.Open();
			m_Logger.Debug("Connect successful");
		}

		public DataSet QueryDb(string query)
		{
			SqlDataAdapter adapter = new SqlDataAdapter();
			SqlCommand cmd = new SqlCommand(query, m_Con); 
			adapter.SelectCommand = cmd;	
			DataSet ret = new DataSet();
			// Each result set the query returns becomes one table in the DataSet.
			adapter.Fill(ret);
			return ret;
		}

		public void Dispose()
		{
			// The null check makes repeat calls harmless, because only the first one closes.
			if (m_Con != null)
			{
				m_Con.Close();
				m_Con = null;
				m_Logger.Debug("Database connection disposed");
			}
		}
	}
}
