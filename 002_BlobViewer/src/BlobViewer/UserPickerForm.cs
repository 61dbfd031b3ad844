/*
 * Modal dialog that lets the user pick an account from a list supplied by the caller and enter a
 * password. LoadUsers fills the drop-down and preselects the id last saved in the Net2UserId
 * setting. When the dialog is accepted through OK or Enter, the selected id is saved back and
 * DialogResult becomes OK; otherwise it becomes Cancel. UserItem pairs an id with the name the
 * list shows through ToString.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Net2Query;
using dr;

namespace BlobViewer
{
	public class UserPickerForm : Form
	{
		private class UserItem
		{
			private int id;

			private string name;

			public int GetId()
			{
				return id;
			}

			public void SetId(int value)
			{
				id = value;
			}

			public string GetName()
			{
				return name;
			}

			public void SetName(string value)
			{
				name = value;
			}

			public override string ToString()
			{
				return GetName();
			}
		}

		private bool accepted;

		private IContainer components;

		private ComboBox userComboBox;

		private TextBox passwordTextBox;

		private Label passwordLabel;

		private Label userLabel;

		private Button okButton;

		private Button cancelButton;

		private PictureBox logoPictureBox;

		private Label statusLabel;

		/// <summary>
		/// Returns -1 when nothing is selected, for example after LoadUsers received no eligible
		/// entries. That -1 is then what FormClosing stores.
		/// </summary>
		public int GetSelectedUserId()
		{
			UserItem item = (UserItem)userComboBox.SelectedItem;
			if (item == null)
			{
				return -1;
			}
			return item.GetId();
		}

		/// <summary>
		/// Unlike GetSelectedUserId, this has no empty check, so an item must be selected before
		/// calling it.
		/// </summary>
		public string GetSelectedUserName()
		{
			return ((UserItem)userComboBox.SelectedItem).GetName();
		}

		public string GetPassword()
		{
			return passwordTextBox.Text;
		}

		public void ShowStatus(string status)
		{
			statusLabel.Text = string.Format(Strings.C(), status);
		}

		public UserPickerForm()
		{
			InitializeComponent();
		}

		public void LoadUsers(Dictionary<int, string> users)
		{
			int userId = Net2Query.Properties.Settings.Default.Net2UserId;
			// Clearing first lets LoadUsers be called again without duplicating entries.
			userComboBox.Items.Clear();
			bool storedUserFound = false;
			foreach (KeyValuePair<int, string> item in users)
			{
				// Only id -2 and non-negative ids are listed; other negative keys are dropped. For
				// example, {-1:A, -2:B, 5:C} with stored id 5 lists B and C and selects C. With
				// stored id 9, it falls back to B, the first item.
				if (item.Key == -2 || item.Key >= 0)
				{
					UserItem userItem = new UserItem();
					userItem.SetId(item.Key);
					userItem.SetName(item.Value);
					int index = userComboBox.Items.Add(userItem);
					if (userItem.GetId() == userId)
					{
						userComboBox.SelectedIndex = index;
						storedUserFound = true;
					}
				}
			}
			if (!storedUserFound && userComboBox.Items.Count > 0)
			{
				userComboBox.SelectedIndex = 0;
			}
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			accepted = true;
			Close();
		}

		private void UserPickerForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (accepted)
			{
				Net2Query.Properties.Settings.Default.Net2UserId = GetSelectedUserId();
				Net2Query.Properties.Settings.Default.Save();
				base.DialogResult = DialogResult.OK;
			}
			else
			{
				base.DialogResult = DialogResult.Cancel;
			}
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			switch (msg.WParam.ToInt32())
			{
			default:
				if (msg.WParam.ToInt32() == (int)Keys.Escape)
				{
					Close();
				}
				break;
			case (int)Keys.Enter:
				accepted = true;
				Close();
				break;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(UserPickerForm));
			userComboBox = new ComboBox();
			passwordTextBox = new TextBox();
			passwordLabel = new Label();
			userLabel = new Label();
			okButton = new Button();
			cancelButton = new Button();
			statusLabel = new Label();
			logoPictureBox = new PictureBox();
			((ISupportInitialize)logoPictureBox).BeginInit();
			SuspendLayout();
			userComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			userComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			userComboBox.FormattingEnabled = true;
			userComboBox.Location = new Point(95, 106);
			userComboBox.Margin = new Padding(4);
			userComboBox.Name = Strings.M();
			userComboBox.Size = new Size(296, 28);
			userComboBox.TabIndex = 21;
			passwordTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			passwordTextBox.Location = new Point(95, 145);
			passwordTextBox.Margin = new Padding(4);
			passwordTextBox.Name = Strings.c();
			passwordTextBox.PasswordChar = '*';
			passwordTextBox.Size = new Size(296, 27);
			passwordTextBox.TabIndex = 12;
			passwordLabel.AutoSize = true;
			passwordLabel.Location = new Point(14, 148);
			passwordLabel.Margin = new Padding(4, 0, 4, 0);
			passwordLabel.Name = Strings.D();
			passwordLabel.Size = new Size(73, 20);
			passwordLabel.TabIndex = 9;
			passwordLabel.Text = Strings.d();
			userLabel.AutoSize = true;
			userLabel.Location = new Point(14, 109);
			userLabel.Margin = new Padding(4, 0, 4, 0);
			userLabel.Name = Strings.E();
			userLabel.Size = new Size(78, 20);
			userLabel.TabIndex = 8;
			userLabel.Text = Strings.e();
			okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			okButton.Location = new Point(184, 193);
			okButton.Margin = new Padding(4);
			okButton.Name = Strings.F();
			okButton.Size = new Size(100, 36);
			okButton.TabIndex = 23;
			okButton.Text = Strings.f();
			okButton.UseVisualStyleBackColor = true;
			okButton.Click += okButton_Click;
			cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			cancelButton.Location = new Point(291, 193);
			cancelButton.Margin = new Padding(4);
			cancelButton.Name = Strings.G();
			cancelButton.Size = new Size(100, 36);
			cancelButton.TabIndex = 24;
			cancelButton.Text = Strings.g();
			cancelButton.UseVisualStyleBackColor = true;
			cancelButton.Click += cancelButton_Click;
			statusLabel.AutoSize = true;
			statusLabel.Font = new Font(Strings.H(), 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
			statusLabel.Location = new Point(13, 76);
			statusLabel.Margin = new Padding(4, 0, 4, 0);
			statusLabel.Name = Strings.h();
			statusLabel.Size = new Size(95, 19);
			statusLabel.TabIndex = 15;
			statusLabel.Text = Strings.I();
			logoPictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			logoPictureBox.Image = (Image)componentResourceManager.GetObject(Strings.i());
			logoPictureBox.Location = new Point(0, 1);
			logoPictureBox.Margin = new Padding(4);
			logoPictureBox.Name = Strings.J();
			logoPictureBox.Size = new Size(403, 62);
			logoPictureBox.TabIndex = 14;
			logoPictureBox.TabStop = false;
			base.AutoScaleDimensions = new SizeF(8f, 20f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(404, 242);
			Controls.Add(statusLabel);
			Controls.Add(logoPictureBox);
			Controls.Add(cancelButton);
			Controls.Add(okButton);
			Controls.Add(userComboBox);
			Controls.Add(passwordTextBox);
			Controls.Add(passwordLabel);
			Controls.Add(userLabel);
			base.Font = new Font(Strings.K(), 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.Icon = (Icon)componentResourceManager.GetObject(Strings.k());
			base.Margin = new Padding(4);
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = Strings.m();
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterParent;
			Text = Strings.N();
			base.FormClosing += UserPickerForm_FormClosing;
			((ISupportInitialize)logoPictureBox).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
