/*
 * Holds one open SQL Server Compact connection to an encrypted database file and runs text queries
 * on it, returning the results as a DataSet. Connect must run before QueryDb; Dispose closes the
 * connection and a second call does nothing.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;

namespace Net2Query.Model
{
	public class CompactDBXSException : Exception
	{
		public CompactDBXSException(string msg) : base(msg)
		{ }
	}

	// wrapper for SQLServerCe database connections
	public class CompactDBXS
	{
		//  m_Logger field must be defined in all classes that use it.
		private static readonly log4net.ILog m_Logger = log4net.LogManager.GetLogger(typeof(CompactDBXS));
		private SqlCeConnection con;

		public void Connect(string dbFilePath, string password)
		{
			m_Logger.Debug(String.Format("Connect to DB: '{0}'", dbFilePath));
			con = new SqlCeConnection(
				String.Format("Data Source={0};password={1};encrypt database=TRUE",
					dbFilePath, password));
			con.Open();
			m_Logger.Debug("Connect successful");
		}

		public DataSet QueryDb(string query)
		{
			SqlCeDataAdapter da = new SqlCeDataAdapter();
			SqlCeCommand cmd = new SqlCeCommand(query, this.con);
			da.SelectCommand = cmd;

			DataSet ds = new DataSet();
			// Fill keeps the already open connection open, so queries can repeat until Dispose.
			da.Fill(ds);
			return ds;
		}

		public void Dispose()
		{
			if (con != null) {
				con.Close();
				con = null;
				m_Logger.Debug("Database connection disposed");
			}
			
		}
	}
}
