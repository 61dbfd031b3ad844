using Net2Query.Properties;

namespace BlobViewer
{
    /// <summary>
    /// Asks the password of a compact database file; prefilled from and, on an accepted close,
    /// saved to Settings.CompactDBPassword.
    /// </summary>
    public class PasswordPromptForm : SettingsDialog
    {
        private readonly System.Windows.Forms.TextBox valueTextBox;

        public PasswordPromptForm() : base("Database password")
        {
            valueTextBox = AddTextRow("Password:", Settings.Default.CompactDBPassword, true);
        }

        public string Password
        {
            get
            {
                return valueTextBox.Text;
            }
        }

        protected override void SaveSettings()
        {
            Settings.Default.CompactDBPassword = valueTextBox.Text;
        }
    }
}
