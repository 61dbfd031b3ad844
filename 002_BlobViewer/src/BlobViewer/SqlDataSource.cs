using System;

namespace BlobViewer
{
	/// <summary>
	/// SQL Server source. Connect signs in with Windows by server and database name;
	/// ActiveSource(string) takes a full connection string.
	/// </summary>
	internal class SqlDataSource : DataSourceBase
	{
		private SqlServerClient dataSourceSqlServer;

		public bool Connect(string serverName, string databaseName)
		{			
			// Any earlier connection is closed first.
			Disconnect();
			
			dataSourceSqlServer = new SqlServerClient();
			
			try 
			{
				dataSourceSqlServer.Connect(serverName, databaseName);
				return true;
			}
			catch (Exception ex)
			{
				base.ActiveSource = ex.Message;
				return false;
			}			
		}
		
		/// <summary>
		/// Hides the base property with a connecting method. Through a DataSourceBase reference,
		/// the name still means the error message.
		/// </summary>
		public new bool ActiveSource(string connectionString)
		{			
			Disconnect();
			
			dataSourceSqlServer = new SqlServerClient();
			
			try 
			{
				dataSourceSqlServer.ConnectIntegrated(connectionString);
				return true;
			}
			catch (Exception ex)
			{
				base.ActiveSource = ex.Message;
				return false;
			}			
		}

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
