/*
 * Data source over SqlCeClient: Connect opens the database file, Query translates bracketed names
 * and runs the text, and Disconnect closes the client.
 */
using System;

namespace BlobViewer
{
	internal class SqlCeDataSource : DataSourceBase
	{
		private SqlCeClient dataSourceSqlCe;

		public bool Connect(string dataSourceName, string pPassword)
		{			
			Disconnect();
			
			// The client stays assigned even when its Connect throws; only Disconnect clears it.
			dataSourceSqlCe =  new SqlCeClient();
			
			try 
			{
				dataSourceSqlCe.Connect(dataSourceName, pPassword);
				return true;
			}
			catch (Exception ex)
			{
				// Failure returns false and leaves the reason in LastErrorMessage.
				LastErrorMessage = ex.Message;
				return false;
			}			
		}

        public override System.Data.DataSet Query(string query)
        {
            RequireConnection(dataSourceSqlCe);

            return dataSourceSqlCe.Query(Translate(query));
        }

		public override void Disconnect()
		{
			if (dataSourceSqlCe != null)
			{
				dataSourceSqlCe.Disconnect();
				dataSourceSqlCe = null;
			}
		}
	}
}
