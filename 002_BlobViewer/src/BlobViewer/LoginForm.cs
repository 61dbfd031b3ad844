/*
 * Modal login dialog that collects a user name and password, prefilled with the name saved in the
 * Net2User setting. Only OK or Enter marks the dialog accepted. The FormClosing handler turns that
 * flag into DialogResult.OK and saves the typed name back to settings. Callers read the values
 * through GetUserName and GetPassword once the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Net2Query;
using dr;

namespace BlobViewer
{
	public class LoginForm : Form
	{
		/// <summary>
		/// Set only by OK or Enter. Closing any other way, including the title-bar button, leaves
		/// it false and yields Cancel.
		/// </summary>
		private bool accepted;
		private IContainer components;
		private TextBox passwordTextBox;
		private Label passwordLabel;
		private Label userNameLabel;
		private Button okButton;
		private Button cancelButton;
		private PictureBox logoPictureBox;
		private Label statusLabel;
		private TextBox userNameTextBox;

		public string GetUserName()
		{
			return userNameTextBox.Text;
		}

		public string GetPassword()
		{
			return passwordTextBox.Text;
		}

		public void ShowStatus(string status)
		{
			statusLabel.Text = string.Format(Strings.C(), status);
		}

		public LoginForm()
		{
			InitializeComponent();
			userNameTextBox.Text = Net2Query.Properties.Settings.Default.Net2User;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			accepted = true;
			Close();
		}

		private void LoginForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (accepted)
			{
				Net2Query.Properties.Settings.Default.Net2User = userNameTextBox.Text;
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
			// Enter accepts and closes, and Escape closes without accepting. The key is read from
			// the message's WParam, and the base handler still runs afterwards.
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

		private void LoginForm_Load(object sender, EventArgs e)
		{
			// When a user name is already remembered, focus goes straight to the password box.
			if (string.IsNullOrWhiteSpace(userNameTextBox.Text))
			{
				base.ActiveControl = userNameTextBox;
			}
			else
			{
				base.ActiveControl = passwordTextBox;
			}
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
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(LoginForm));
			passwordTextBox = new TextBox();
			passwordLabel = new Label();
			userNameLabel = new Label();
			okButton = new Button();
			cancelButton = new Button();
			statusLabel = new Label();
			logoPictureBox = new PictureBox();
			userNameTextBox = new TextBox();
			((ISupportInitialize)logoPictureBox).BeginInit();
			SuspendLayout();
			passwordTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			passwordTextBox.Location = new Point(95, 145);
			passwordTextBox.Margin = new Padding(4);
			passwordTextBox.Name = Strings.c();
			passwordTextBox.PasswordChar = '*';
			passwordTextBox.Size = new Size(296, 27);
			passwordTextBox.TabIndex = 26;
			passwordLabel.AutoSize = true;
			passwordLabel.Location = new Point(14, 148);
			passwordLabel.Margin = new Padding(4, 0, 4, 0);
			passwordLabel.Name = Strings.D();
			passwordLabel.Size = new Size(73, 20);
			passwordLabel.TabIndex = 9;
			passwordLabel.Text = Strings.d();
			userNameLabel.AutoSize = true;
			userNameLabel.Location = new Point(14, 109);
			userNameLabel.Margin = new Padding(4, 0, 4, 0);
			userNameLabel.Name = Strings.E();
			userNameLabel.Size = new Size(78, 20);
			userNameLabel.TabIndex = 8;
			userNameLabel.Text = Strings.e();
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
			userNameTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			userNameTextBox.Location = new Point(95, 106);
			userNameTextBox.Margin = new Padding(4);
			userNameTextBox.Name = Strings.j();
			userNameTextBox.Size = new Size(296, 27);
			userNameTextBox.TabIndex = 25;
			base.AutoScaleDimensions = new SizeF(8f, 20f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(404, 242);
			Controls.Add(userNameTextBox);
			Controls.Add(statusLabel);
			Controls.Add(logoPictureBox);
			Controls.Add(cancelButton);
			Controls.Add(okButton);
			Controls.Add(passwordTextBox);
			Controls.Add(passwordLabel);
			Controls.Add(userNameLabel);
			base.Font = new Font(Strings.K(), 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.Icon = (Icon)componentResourceManager.GetObject(Strings.k());
			base.Margin = new Padding(4);
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = Strings.L();
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterParent;
			Text = Strings.l();
			base.FormClosing += LoginForm_FormClosing;
			base.Load += LoginForm_Load;
			((ISupportInitialize)logoPictureBox).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
