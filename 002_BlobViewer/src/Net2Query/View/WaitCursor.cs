using System;
using System.Windows.Forms;

namespace Net2Query.View
{
	/// <summary>
	/// Apologies for the name, it turns the mouse pointer into a 'wait' cursor
	/// until this object is disposed.
	/// 
	///	use:
	///	{ // Clock cursor ON
	///		using (new WaitCursor())
	///		{
	///			:
	///			:
	///			:
	///		}
	///	} // Clock cursor OFF
	/// </summary>
	internal class WaitCursor : IDisposable
	{
		private Form m_Frm;

		public WaitCursor()
		{
			// Keeps the form that was active at creation, so Dispose resets that same form even if
			// focus has moved. With no active form, nothing changes.
			m_Frm = Form.ActiveForm;
			if (m_Frm != null)
			{
				m_Frm.Cursor = Cursors.WaitCursor;
			}
		}

		public void Dispose()
		{
			if (m_Frm != null)
			{
				m_Frm.Cursor = Cursors.Default;
			}
		}
	}
}
