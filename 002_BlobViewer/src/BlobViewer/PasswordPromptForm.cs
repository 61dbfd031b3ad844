using System;
using System.Drawing;
using System.Windows.Forms;

using Net2Query.Properties;

namespace BlobViewer
{
    /// <summary>
    /// Modal dialog for the password of a compact database file, prefilled from and, on an
    /// accepted close, saved to Settings.CompactDBPassword.
    /// </summary>
    public class PasswordPromptForm : Form
    {
        private bool accepted = false;
        private Label valueLabel;
        private TextBox valueTextBox;
        private Button okButton;
        private Button cancelButton;

        public string Password
        {
            get
            {
                return valueTextBox.Text;
            }
        }

        public PasswordPromptForm()
        {
            InitializeComponent();
            valueTextBox.Text = Settings.Default.CompactDBPassword;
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

        private void PasswordPromptForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (accepted)
            {
                Settings.Default.CompactDBPassword = valueTextBox.Text;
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
            valueLabel = new Label();
            valueTextBox = new TextBox();
            okButton = new Button();
            cancelButton = new Button();
            SuspendLayout();
            valueLabel.AutoSize = true;
            valueLabel.Location = new Point(13, 17);
            valueLabel.Text = "Password:";
            valueTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            valueTextBox.Location = new Point(95, 14);
            valueTextBox.Size = new Size(296, 27);
            valueTextBox.PasswordChar = '*';
            valueTextBox.TabIndex = 0;
            okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            okButton.Location = new Point(184, 57);
            okButton.Size = new Size(100, 36);
            okButton.TabIndex = 1;
            okButton.Text = "OK";
            okButton.Click += new EventHandler(OkButton_Click);
            cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelButton.Location = new Point(291, 57);
            cancelButton.Size = new Size(100, 36);
            cancelButton.TabIndex = 2;
            cancelButton.Text = "Cancel";
            cancelButton.Click += new EventHandler(CancelButton_Click);
            ClientSize = new Size(404, 106);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(valueTextBox);
            Controls.Add(valueLabel);
            Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Database password";
            FormClosing += new FormClosingEventHandler(PasswordPromptForm_FormClosing);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
