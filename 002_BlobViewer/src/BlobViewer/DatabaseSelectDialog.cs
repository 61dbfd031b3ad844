/*
 * Lets the user pick one of five database slots and keeps the choice in the SelectedDB user
 * setting. OK or Enter sets an accepted flag before closing. The FormClosing handler turns that
 * flag into DialogResult.OK and saves the setting. Any other close, the close box included, gives
 * Cancel without saving.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Net2Query.Properties;
using dr;

namespace BlobViewer
{
	public class DatabaseSelectDialog : Form
	{
		public enum DatabaseIndex
		{
			Slot0,
			Slot1,
			Slot2,
			Slot3,
			Slot4
		}

		private bool accepted;

		private IContainer components;

		private ComboBox databaseComboBox;

		private Button okButton;

		private Button cancelButton;

		public DatabaseIndex SelectedDatabase
		{
			get
			{
				return (DatabaseIndex)this.databaseComboBox.SelectedIndex;
			}
		}

		public DatabaseSelectDialog()
		{
			this.InitializeComponent();
			int selectedIndex = Settings.Default.SelectedDB;
			// A stored index past the end falls back to the last entry: the setting's default of 5
			// with five items becomes 4.
			if (selectedIndex >= this.databaseComboBox.Items.Count)
			{
				selectedIndex = 4;
			}
			this.databaseComboBox.SelectedIndex = selectedIndex;
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			this.accepted = true;
			this.Close();
		}

		private void CancelButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void Dialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (this.accepted)
			{
				Settings.Default.SelectedDB = this.databaseComboBox.SelectedIndex;
				Settings.Default.Save();
				this.DialogResult = DialogResult.OK;
			}
			else
			{
				this.DialogResult = DialogResult.Cancel;
			}
		}

		/// <summary>
		/// Enter accepts and Escape cancels from any control, and the key message still goes on to
		/// the base handler.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			int keyCode = msg.WParam.ToInt32();
			if (keyCode != (int)Keys.Enter)
			{
				if (keyCode == (int)Keys.Escape)
				{
					this.Close();
				}
			}
			else
			{
				this.accepted = true;
				this.Close();
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(DatabaseSelectDialog));
			this.databaseComboBox = new ComboBox();
			this.okButton = new Button();
			this.cancelButton = new Button();
			this.SuspendLayout();
			this.databaseComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.databaseComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.databaseComboBox.Font = new Font(Strings.K(), 11.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.databaseComboBox.FormattingEnabled = true;
			this.databaseComboBox.Items.AddRange(new object[]
			{
				Strings.cM(),
				Strings.cm(),
				Strings.cN(),
				Strings.cn(),
				Strings.cO()
			});
			this.databaseComboBox.Location = new Point(16, 19);
			this.databaseComboBox.Margin = new Padding(4);
			this.databaseComboBox.Name = Strings.co();
			this.databaseComboBox.Size = new Size(330, 28);
			this.databaseComboBox.TabIndex = 0;
			this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.okButton.Font = new Font(Strings.K(), 11.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.okButton.Location = new Point(139, 58);
			this.okButton.Margin = new Padding(4);
			this.okButton.Name = Strings.F();
			this.okButton.Size = new Size(100, 36);
			this.okButton.TabIndex = 1;
			this.okButton.Text = Strings.f();
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new EventHandler(this.OkButton_Click);
			this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.cancelButton.Font = new Font(Strings.K(), 11.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.cancelButton.Location = new Point(247, 58);
			this.cancelButton.Margin = new Padding(4);
			this.cancelButton.Name = Strings.G();
			this.cancelButton.Size = new Size(100, 36);
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = Strings.g();
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new EventHandler(this.CancelButton_Click);
			this.AutoScaleDimensions = new SizeF(8f, 20f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(359, 102);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.databaseComboBox);
			this.Font = new Font(Strings.K(), 11.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Icon = (Icon)componentResourceManager.GetObject(Strings.k());
			this.Margin = new Padding(4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = Strings.cP();
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = Strings.cp();
			this.FormClosing += new FormClosingEventHandler(this.Dialog_FormClosing);
			this.ResumeLayout(false);
		}
	}
}
