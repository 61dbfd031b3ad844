using Net2Query.Properties;

namespace BlobViewer
{
    /// <summary>
    /// Asks a SQL Server connection string; prefilled from and, on an accepted close, saved to
    /// Settings.DBConnectionString.
    /// </summary>
    public class ConnectionStringForm : SettingsDialog
    {
        private readonly System.Windows.Forms.TextBox valueTextBox;

        public ConnectionStringForm() : base("Connection string", 704)
        {
            valueTextBox = AddTextRow("String:", Settings.Default.DBConnectionString);
        }

        public string GetConnectionString()
        {
            return valueTextBox.Text;
        }

        protected override void SaveSettings()
        {
            Settings.Default.DBConnectionString = valueTextBox.Text;
        }
    }
}
