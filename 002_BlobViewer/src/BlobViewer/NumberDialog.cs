/*
 * Modal prompt that asks for one whole number under a caption given by the caller. It returns OK
 * only when the user presses OK or Enter, and the caller then reads the value through Number.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using dr;

namespace BlobViewer
{
    public class NumberDialog : Form
    {
        private bool accepted = false;
        private IContainer components;
        private Label valueLabel;
        private TextBox valueTextBox;
        private Button okButton;
        private Button cancelButton;

        /// <summary>
        /// Parses the text each time it is read; empty text, a lone minus, a misplaced minus such
        /// as "1-2", or a value outside the int range all give 0.
        /// </summary>
        public int Number
        {
            get
            {
                try
                {
                    return int.Parse(valueTextBox.Text);
                }
                catch
                {
                    return 0;
                }
            }
        }

        public NumberDialog(string title)
        {
            InitializeComponent();
            Text = title;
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

        private void NumberDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (accepted)
                DialogResult = DialogResult.OK;
            else
                DialogResult = DialogResult.Cancel;
        }

        private void ValueTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Lets through only digits, the minus sign and control characters such as Backspace;
            // the minus is accepted at any position.
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && (e.KeyChar != '-'))
                e.Handled = true;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Enter accepts like OK and Escape cancels; the key still reaches the base handler
            // afterwards.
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

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(NumberDialog));
            valueLabel = new Label();
            valueTextBox = new TextBox();
            okButton = new Button();
            cancelButton = new Button();
            SuspendLayout();
            valueLabel.AutoSize = true;
            valueLabel.Location = new Point(13, 17);
            valueLabel.Margin = new Padding(4, 0, 4, 0);
            valueLabel.Name = Strings.aC();
            valueLabel.Size = new Size(98, 20);
            valueLabel.TabIndex = 0;
            valueLabel.Text = Strings.BL();
            valueTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            valueTextBox.Location = new Point(155, 14);
            valueTextBox.Margin = new Padding(4);
            valueTextBox.Name = Strings.Bl();
            valueTextBox.Size = new Size(112, 27);
            valueTextBox.TabIndex = 1;
            valueTextBox.Text = Strings.Y();
            valueTextBox.TextAlign = HorizontalAlignment.Right;
            valueTextBox.KeyPress += new KeyPressEventHandler(ValueTextBox_KeyPress);
            okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            okButton.Location = new Point(59, 57);
            okButton.Margin = new Padding(4);
            okButton.Name = Strings.F();
            okButton.Size = new Size(100, 36);
            okButton.TabIndex = 2;
            okButton.Text = Strings.f();
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += new EventHandler(OkButton_Click);
            cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelButton.Location = new Point(166, 57);
            cancelButton.Margin = new Padding(4);
            cancelButton.Name = Strings.G();
            cancelButton.Size = new Size(100, 36);
            cancelButton.TabIndex = 3;
            cancelButton.Text = Strings.g();
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += new EventHandler(CancelButton_Click);
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(280, 106);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(valueTextBox);
            Controls.Add(valueLabel);
            Font = new Font(Strings.K(), 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject(Strings.k());
            Margin = new Padding(4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = Strings.BM();
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            FormClosing += new FormClosingEventHandler(NumberDialog_FormClosing);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
