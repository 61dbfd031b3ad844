/*
 * Modal prompt for a numeric code typed into a masked box. The caller assigns Password to set the
 * prompt and hint text, shows the form, and on OK reads the typed digits back through the same
 * property. Accepting also saves the default application settings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using dr;

namespace BlobViewer
{
    public class PinDialog : Form
    {
        private bool accepted = false;
        private IContainer components;
        private Button okButton;
        private Button cancelButton;
        private Label promptLabel;
        private TextBox pinTextBox;
        private Label hintLabel;

        /// <summary>
        /// Not symmetric: the getter returns what was typed, while the setter never writes the box
        /// but builds the prompt from the value and picks one of three hint texts by comparing it
        /// against two fixed strings.
        /// </summary>
        public string Password
        {
            get
            {
                return pinTextBox.Text;
            }
            set
            {
                promptLabel.Text = value + Strings.BD();
                if (value == Strings.Bd())
                    hintLabel.Text = Strings.Be();
                else if (value == Strings.BE())
                    hintLabel.Text = Strings.BF();
                else
                    hintLabel.Text = Strings.Bf();
            }
        }

        public PinDialog()
        {
            InitializeComponent();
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

        private void PinDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (accepted)
            {
                Net2Query.Properties.Settings.Default.Save();
                DialogResult = DialogResult.OK;
            }
            else
                DialogResult = DialogResult.Cancel;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Enter accepts and Escape cancels, as the buttons do, before the key reaches the base
            // handler.
            switch (msg.WParam.ToInt32())
            {
                case (int)Keys.Enter:
                    accepted = true;
                    Close();
                    break;
                case (int)Keys.Escape:
                    Close();
                    break;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void PinDialog_Load(object sender, EventArgs e)
        {
            // Focus starts in the code box so the user can type without clicking it first.
            ActiveControl = pinTextBox;
        }

        private void PinTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and control characters such as Backspace get through; every other key is
            // swallowed.
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
                e.Handled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(PinDialog));
            okButton = new Button();
            cancelButton = new Button();
            promptLabel = new Label();
            pinTextBox = new TextBox();
            hintLabel = new Label();
            SuspendLayout();
            okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            okButton.Font = new Font(Strings.K(), 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            okButton.Location = new Point(55, 87);
            okButton.Margin = new Padding(4);
            okButton.Name = Strings.F();
            okButton.Size = new Size(100, 36);
            okButton.TabIndex = 1;
            okButton.Text = Strings.f();
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += new EventHandler(OkButton_Click);
            cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelButton.Font = new Font(Strings.K(), 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cancelButton.Location = new Point(163, 87);
            cancelButton.Margin = new Padding(4);
            cancelButton.Name = Strings.G();
            cancelButton.Size = new Size(100, 36);
            cancelButton.TabIndex = 2;
            cancelButton.Text = Strings.g();
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += new EventHandler(CancelButton_Click);
            promptLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            promptLabel.AutoSize = true;
            promptLabel.Location = new Point(12, 41);
            promptLabel.Name = Strings.BG();
            promptLabel.Size = new Size(78, 20);
            promptLabel.TabIndex = 3;
            promptLabel.Text = Strings.Bg();
            pinTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            pinTextBox.Font = new Font(Strings.BH(), 14F, FontStyle.Bold, GraphicsUnit.Point, 0);
            pinTextBox.Location = new Point(163, 38);
            pinTextBox.Name = Strings.Bh();
            pinTextBox.PasswordChar = '#';
            pinTextBox.Size = new Size(100, 29);
            pinTextBox.TabIndex = 4;
            pinTextBox.TextAlign = HorizontalAlignment.Center;
            pinTextBox.KeyPress += new KeyPressEventHandler(PinTextBox_KeyPress);
            hintLabel.Font = new Font(Strings.K(), 8.25F, FontStyle.Italic, GraphicsUnit.Point, 0);
            hintLabel.Location = new Point(12, 9);
            hintLabel.Name = Strings.BI();
            hintLabel.Size = new Size(251, 20);
            hintLabel.TabIndex = 5;
            hintLabel.Text = Strings.Bi();
            hintLabel.TextAlign = ContentAlignment.TopCenter;
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(275, 131);
            Controls.Add(hintLabel);
            Controls.Add(pinTextBox);
            Controls.Add(promptLabel);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Font = new Font(Strings.K(), 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject(Strings.k());
            Margin = new Padding(4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = Strings.BJ();
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = Strings.Bj();
            FormClosing += new FormClosingEventHandler(PinDialog_FormClosing);
            Load += new EventHandler(PinDialog_Load);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
