using Net2Query.Properties;

namespace BlobViewer
{
    /// <summary>
    /// Asks a SQL Server user name and password; prefilled from and, on an accepted close, saved
    /// to Settings.DBUserName and Settings.DBPassword.
    /// </summary>
    public class CredentialsForm : SettingsDialog
    {
        private readonly System.Windows.Forms.TextBox userTextBox;
        private readonly System.Windows.Forms.TextBox passwordTextBox;

        public CredentialsForm() : base("SQL Server login")
        {
            userTextBox = AddTextRow("User:", Settings.Default.DBUserName);
            passwordTextBox = AddTextRow("Password:", Settings.Default.DBPassword, true);
        }

        public string GetUserName()
        {
            return userTextBox.Text;
        }

        public string GetPassword()
        {
            return passwordTextBox.Text;
        }

        protected override void SaveSettings()
        {
            Settings.Default.DBUserName = userTextBox.Text;
            Settings.Default.DBPassword = passwordTextBox.Text;
        }
    }
}
