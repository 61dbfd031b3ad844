using System;
using System.Drawing;
using System.Windows.Forms;

using Net2Query.Properties;

namespace BlobViewer
{
    /// <summary>
    /// Modal dialog for a SQL Server user name and password, prefilled from and, on an accepted
    /// close, saved to Settings.DBUserName and Settings.DBPassword.
    /// </summary>
    public class CredentialsForm : Form
    {
        private bool accepted = false;
        private Label userLabel;
        private TextBox userTextBox;
        private Label passwordLabel;
        private TextBox passwordTextBox;
        private Button okButton;
        private Button cancelButton;

        public string GetUserName()
        {
            return userTextBox.Text;
        }

        public string GetPassword()
        {
            return passwordTextBox.Text;
        }

        public CredentialsForm()
        {
            InitializeComponent();
            userTextBox.Text = Settings.Default.DBUserName;
            passwordTextBox.Text = Settings.Default.DBPassword;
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

        private void CredentialsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (accepted)
            {
                Settings.Default.DBUserName = userTextBox.Text;
                Settings.Default.DBPassword = passwordTextBox.Text;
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
            userLabel = new Label();
            userTextBox = new TextBox();
            passwordLabel = new Label();
            passwordTextBox = new TextBox();
            okButton = new Button();
            cancelButton = new Button();
            SuspendLayout();
            userLabel.AutoSize = true;
            userLabel.Location = new Point(13, 17);
            userLabel.Text = "User:";
            userTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            userTextBox.Location = new Point(95, 14);
            userTextBox.Size = new Size(296, 27);
            userTextBox.TabIndex = 0;
            passwordLabel.AutoSize = true;
            passwordLabel.Location = new Point(13, 56);
            passwordLabel.Text = "Password:";
            passwordTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            passwordTextBox.Location = new Point(95, 53);
            passwordTextBox.PasswordChar = '*';
            passwordTextBox.Size = new Size(296, 27);
            passwordTextBox.TabIndex = 1;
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
            Controls.Add(passwordTextBox);
            Controls.Add(passwordLabel);
            Controls.Add(userTextBox);
            Controls.Add(userLabel);
            Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "SQL Server login";
            FormClosing += new FormClosingEventHandler(CredentialsForm_FormClosing);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
