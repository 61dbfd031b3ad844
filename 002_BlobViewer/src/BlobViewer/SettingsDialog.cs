/*
 * Gives the connection dialogs a shared frame. Subclasses add label-and-box or check-box rows in
 * their constructors, each row growing the window by 39 pixels, and implement SaveSettings to copy
 * the controls back into the settings. OK, Enter, Cancel and Escape all end in Close. The
 * FormClosing handler turns the accepted flag into the dialog result and saves the settings only
 * when the flag is set, so closing any other way counts as a cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Net2Query.Properties;

namespace BlobViewer
{
    /// <summary>
    /// Base of the small connection dialogs: rows of a label and a box above OK and Cancel. Enter
    /// accepts and Escape cancels; an accepted close saves the settings the rows were filled from.
    /// </summary>
    public abstract class SettingsDialog : Form
    {
        /// <summary>
        /// Set only by OK or Enter, and read once in FormClosing.
        /// </summary>
        private bool accepted = false;
        /// <summary>
        /// Number of rows added so far; it sets each new row's top and tab index.
        /// </summary>
        private int rows = 0;

        protected SettingsDialog(string title, int width = 404)
        {
            Button okButton = new Button();
            Button cancelButton = new Button();
            SuspendLayout();
            // With no rows the height is just the button strip. AddRow adds 39 per row, and the
            // bottom anchor keeps the buttons below the rows.
            ClientSize = new Size(width, 67);
            okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // With the default width of 404, OK spans x 184 to 284 and Cancel spans x 291 to 391,
            // which leaves a 13 pixel right margin.
            okButton.Location = new Point(width - 220, 18);
            okButton.Size = new Size(100, 36);
            // Tab indices 10 and 11 stay after the rows' 0, 1, 2 and so on for as long as there
            // are at most ten rows.
            okButton.TabIndex = 10;
            okButton.Text = "OK";
            okButton.Click += new EventHandler(OkButton_Click);
            cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelButton.Location = new Point(width - 113, 18);
            cancelButton.Size = new Size(100, 36);
            cancelButton.TabIndex = 11;
            cancelButton.Text = "Cancel";
            cancelButton.Click += new EventHandler(CancelButton_Click);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = title;
            FormClosing += new FormClosingEventHandler(SettingsDialog_FormClosing);
            ResumeLayout(false);
        }

        /// <summary>
        /// Copies the rows into the settings; called on an accepted close, before they are saved.
        /// </summary>
        protected abstract void SaveSettings();

        protected TextBox AddTextRow(string label, string text, bool hidden = false)
        {
            TextBox textBox = new TextBox();
            textBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // The box starts at x 95, so this width makes it end 13 pixels from the right edge, in
            // line with the buttons.
            textBox.Size = new Size(ClientSize.Width - 108, 27);
            textBox.Text = text;
            if (hidden)
                textBox.PasswordChar = '*';
            AddRow(textBox, label);
            return textBox;
        }

        protected CheckBox AddCheckRow(string label, bool value)
        {
            CheckBox checkBox = new CheckBox();
            checkBox.AutoSize = true;
            checkBox.Text = label;
            checkBox.Checked = value;
            AddRow(checkBox, null);
            return checkBox;
        }

        private void AddRow(Control control, string label)
        {
            // Rows sit 39 pixels apart starting at y 14. The third row (rows 2) is at 92, and its
            // label sits 3 pixels lower at 95 to line up with the box text.
            int top = 14 + 39 * rows;
            if (label != null)
            {
                Label rowLabel = new Label();
                rowLabel.AutoSize = true;
                rowLabel.Location = new Point(13, top + 3);
                rowLabel.Text = label;
                Controls.Add(rowLabel);
            }
            control.Location = new Point(95, top);
            control.TabIndex = rows++;
            Controls.Add(control);
            ClientSize = new Size(ClientSize.Width, ClientSize.Height + 39);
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

        private void SettingsDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (accepted)
            {
                // The subclass's values go into the settings first, so the Save call that follows
                // writes them.
                SaveSettings();
                Settings.Default.Save();
                DialogResult = DialogResult.OK;
            }
            else
                DialogResult = DialogResult.Cancel;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Enter accepts from any control, a text row included.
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
    }
}
