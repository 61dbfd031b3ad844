using Net2Query.Properties;

namespace BlobViewer
{
    /// <summary>
    /// Asks the web interface's host and whether a self-signed certificate is accepted; prefilled
    /// from and, on an accepted close, saved to Settings.Net2Host and Settings.AllowSelfSignedCert.
    /// </summary>
    public class ServerSettingsForm : SettingsDialog
    {
        private readonly System.Windows.Forms.TextBox hostTextBox;
        private readonly System.Windows.Forms.CheckBox selfSignedCheckBox;

        public ServerSettingsForm() : base("Web API server")
        {
            hostTextBox = AddTextRow("Host:", Settings.Default.Net2Host);
            selfSignedCheckBox = AddCheckRow("Allow self-signed certificate", Settings.Default.AllowSelfSignedCert);
        }

        public string GetHostText()
        {
            return hostTextBox.Text;
        }

        public bool GetAllowSelfSignedCert()
        {
            return selfSignedCheckBox.Checked;
        }

        protected override void SaveSettings()
        {
            Settings.Default.Net2Host = hostTextBox.Text;
            Settings.Default.AllowSelfSignedCert = selfSignedCheckBox.Checked;
        }
    }
}
