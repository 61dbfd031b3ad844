using System;
using System.Data;
using Net2Query.Model;

namespace Net2Query.Controller
{
	// all operations on DBXS object should be called through this class
	internal class DBLogic : BaseLogic
	{
		private DBXS m_DB;

		// this method should call relevant process on m_DB object
		public override DataSet DoQuery(string query)
		{
			this.CheckLogic(m_DB);
			return m_DB.QueryDb(this.TranslateQuery(query));
		}

		public bool Connect(string userName, string password)
		{
			// Any previous connection is released first, so one instance holds one connection at a
			// time.
			Dispose();
			m_DB = new DBXS();
			try {
				m_DB.Connect(userName, password);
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
