using Net2Query.Properties;

namespace BlobViewer
{
    /// <summary>
    /// Asks the host of the local service; prefilled from and, on an accepted close, saved to
    /// Settings.Net2Host.
    /// </summary>
    public class HostSettingsForm : SettingsDialog
    {
        private readonly System.Windows.Forms.TextBox hostTextBox;

        public HostSettingsForm() : base("Connect")
        {
            hostTextBox = AddTextRow("Host:", Settings.Default.Net2Host);
        }

        public string GetHostText()
        {
            return hostTextBox.Text;
        }

        protected override void SaveSettings()
        {
            Settings.Default.Net2Host = hostTextBox.Text;
        }
    }
}
