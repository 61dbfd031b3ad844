using System;
using System.Data;
using Net2Query.Model;
using System.Data.SqlServerCe;

namespace Net2Query.Controller
{
	// all operations on CompactDBXS object should be called through this class
	internal class CompactDBLogic : BaseLogic
	{
		private CompactDBXS m_DB;

		// this method should call relevant process on m_DB object
		public override DataSet DoQuery(string query)
		{
			this.CheckLogic(m_DB);
			return m_DB.QueryDb(this.TranslateQuery(query));
		}

		public bool Connect(string fileName, string password)
		{
			// Any previous connection is closed first, so one instance holds one database at a
			// time.
			Dispose();
			m_DB = new CompactDBXS();
			try {
				m_DB.Connect(fileName, password);
				return true;
			} catch (Exception exc) {
				this.LastErrorMessage = exc.Message;
				return false;
			}
		}
		
		public override void Dispose()
		{
			if (m_DB != null) {
				m_DB.Dispose();
				m_DB = null;
			}
		}
	}
}
