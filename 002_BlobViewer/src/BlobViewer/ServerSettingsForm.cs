using System;
using System.Drawing;
using System.Windows.Forms;

using Net2Query.Properties;

namespace BlobViewer
{
    /// <summary>
    /// Modal dialog for the web interface's host and whether a self-signed certificate is
    /// accepted, prefilled from and, on an accepted close, saved to Settings.Net2Host and
    /// Settings.AllowSelfSignedCert.
    /// </summary>
    public class ServerSettingsForm : Form
    {
        private bool accepted = false;
        private Label hostLabel;
        private TextBox hostTextBox;
        private CheckBox selfSignedCheckBox;
        private Button okButton;
        private Button cancelButton;

        public string GetHostText()
        {
            return hostTextBox.Text;
        }

        public bool GetAllowSelfSignedCert()
        {
            return selfSignedCheckBox.Checked;
        }

        public ServerSettingsForm()
        {
            InitializeComponent();
            hostTextBox.Text = Settings.Default.Net2Host;
            selfSignedCheckBox.Checked = Settings.Default.AllowSelfSignedCert;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            accepted = true;
            Close();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ServerSettingsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (accepted)
            {
                Settings.Default.Net2Host = hostTextBox.Text;
                Settings.Default.AllowSelfSignedCert = selfSignedCheckBox.Checked;
                Settings.Default.Save();
                DialogResult = DialogResult.OK;
            }
            else
                DialogResult = DialogResult.Cancel;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (msg.WParam.ToInt32())
            {
                case 13:
                    accepted = true;
                    Close();
                    break;
                case 27:
                    Close();
                    break;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void InitializeComponent()
        {
            hostLabel = new Label();
            hostTextBox = new TextBox();
            selfSignedCheckBox = new CheckBox();
            okButton = new Button();
            cancelButton = new Button();
            SuspendLayout();
            hostLabel.AutoSize = true;
            hostLabel.Location = new Point(13, 17);
            hostLabel.Text = "Host:";
            hostTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            hostTextBox.Location = new Point(95, 14);
            hostTextBox.Size = new Size(296, 27);
            hostTextBox.TabIndex = 0;
            selfSignedCheckBox.AutoSize = true;
            selfSignedCheckBox.Location = new Point(95, 53);
            selfSignedCheckBox.TabIndex = 1;
            selfSignedCheckBox.Text = "Allow self-signed certificate";
            okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            okButton.Location = new Point(184, 96);
            okButton.Size = new Size(100, 36);
            okButton.TabIndex = 2;
            okButton.Text = "OK";
            okButton.Click += new EventHandler(OkButton_Click);
            cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelButton.Location = new Point(291, 96);
            cancelButton.Size = new Size(100, 36);
            cancelButton.TabIndex = 3;
            cancelButton.Text = "Cancel";
            cancelButton.Click += new EventHandler(CancelButton_Click);
            ClientSize = new Size(404, 145);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(selfSignedCheckBox);
            Controls.Add(hostTextBox);
            Controls.Add(hostLabel);
            Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Web API server";
            FormClosing += new FormClosingEventHandler(ServerSettingsForm_FormClosing);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
