/*
 * Presents string options as radio buttons in a two-column grid and reports which one the user
 * picked. A caller fills it with SetChoices, shows it modally, and reads GetChoice once the result
 * is OK. The accepted flag is set only by OK or Enter, and it decides that result when the form
 * closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using dr;

namespace BlobViewer
{
    /// <summary>
    /// Modal dialog that shows one radio button per option and returns the checked text through
    /// GetChoice().
    /// </summary>
    public class ChoiceDialog : Form
    {
        private bool accepted = false;
        private IContainer components;
        private Button okButton;
        private Button cancelButton;

        public ChoiceDialog()
        {
            InitializeComponent();
        }

        public void SetChoices(List<string> choices)
        {
            // Old buttons leave the form before the list is cleared, so placement restarts at the
            // first slot.
            foreach (RadioButton button in radioButtons)
                Controls.Remove(button);
            radioButtons.Clear();
            foreach (string choice in choices)
                AddChoice(choice);
        }

        private List<RadioButton> radioButtons = new List<RadioButton>();

        private void OkButton_Click(object sender, EventArgs e)
        {
            accepted = true;
            Close();
        }

        public string GetChoice()
        {
            // Radio buttons sharing this form as parent exclude each other, so at most one is
            // checked; with no choices, the fallback index throws.
            foreach (RadioButton button in radioButtons)
            {
                if (button.Checked)
                    return button.Text;
            }
            return radioButtons[0].Text;
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ChoiceDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Accepting also saves the default application settings.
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
            // The key is read from the message's WParam, not keyData; it is still passed on to the
            // base handler.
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

        private void AddChoice(string text)
        {
            RadioButton button = new RadioButton();
            button.Text = text;
            button.Parent = this;
            // Even counts go left at 22 and odd counts at 180, with each pair sharing a row 30
            // pixels lower: the third choice (count 2) sits at left 22, top 36.
            button.Left = radioButtons.Count % 2 == 0 ? 22 : 180;
            button.Top = 6 + (radioButtons.Count / 2) * 30;
            if (radioButtons.Count == 0)
                button.Checked = true;
            radioButtons.Add(button);
            Controls.Add(button);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ChoiceDialog));
            okButton = new Button();
            cancelButton = new Button();
            SuspendLayout();
            okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            okButton.Font = new Font(Strings.K(), 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            okButton.Location = new Point(92, 68);
            okButton.Margin = new Padding(4);
            okButton.Name = Strings.F();
            okButton.Size = new Size(100, 36);
            okButton.TabIndex = 1;
            okButton.Text = Strings.f();
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += new EventHandler(OkButton_Click);
            cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelButton.Font = new Font(Strings.K(), 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cancelButton.Location = new Point(200, 68);
            cancelButton.Margin = new Padding(4);
            cancelButton.Name = Strings.G();
            cancelButton.Size = new Size(100, 36);
            cancelButton.TabIndex = 2;
            cancelButton.Text = Strings.g();
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += new EventHandler(CancelButton_Click);
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(312, 112);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Font = new Font(Strings.K(), 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject(Strings.k());
            Margin = new Padding(4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = Strings.BK();
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = Strings.Bk();
            FormClosing += new FormClosingEventHandler(ChoiceDialog_FormClosing);
            ResumeLayout(false);
        }
    }
}
