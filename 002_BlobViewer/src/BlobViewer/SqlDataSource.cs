/*
 * Data source over SqlServerClient. Each connect method closes any earlier connection, builds a
 * new client and reports failure as false, with the message in LastErrorMessage.
 */
using System;

namespace BlobViewer
{
	/// <summary>
	/// SQL Server source. Connect signs in with Windows by server and database name;
	/// ConnectWithConnectionString takes a full connection string.
	/// </summary>
	internal class SqlDataSource : DataSourceBase
	{
		private SqlServerClient dataSourceSqlServer;

		public bool Connect(string serverName, string databaseName)
		{			
			Disconnect();
			
			// The client stays assigned after a failed open; only Disconnect clears it.
			dataSourceSqlServer = new SqlServerClient();
			
			try 
			{
				dataSourceSqlServer.Connect(serverName, databaseName);
				return true;
			}
			catch (Exception ex)
			{
				base.LastErrorMessage = ex.Message;
				return false;
			}			
		}
		
		public bool ConnectWithConnectionString(string connectionString)
		{			
			Disconnect();
			
			dataSourceSqlServer = new SqlServerClient();
			
			try 
			{
				dataSourceSqlServer.ConnectWithConnectionString(connectionString);
				return true;
			}
			catch (Exception ex)
			{
				base.LastErrorMessage = ex.Message;
				return false;
			}			
		}

        /// <summary>
        /// Bracketed names become query text through Translate; anything else is sent to the server
        /// as typed.
        /// </summary>
        public override System.Data.DataSet Query(string query)
        {
            RequireConnection(dataSourceSqlServer);

            return dataSourceSqlServer.Query(Translate(query));
        }

		public override void Disconnect()
		{
			if (dataSourceSqlServer != null)
			{
				dataSourceSqlServer.Disconnect();
				dataSourceSqlServer = null;
			}
		}
	}
}
