/*
 * Small modal dialogs plus a wait-cursor helper. ListPickerDialog and TextInputDialog share one
 * pattern: OK or Enter sets an accepted flag before closing, and the FormClosing handler maps that
 * flag to DialogResult.OK and anything else to Cancel. Callers should read the selection or text
 * only after an OK result. AboutDialog is a borderless window whose clickable picture and label
 * hand fixed strings to the shell. WaitCursorScope switches the active form's cursor for the life
 * of a using block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Net2Query.Properties;
using dr;

namespace BlobViewer
{
	public class ListPickerDialog : Form
	{
		private bool accepted;

		private IContainer components;

		private Button okButton;

		private Button cancelButton;

		private Label choiceLabel;

		private ComboBox choiceComboBox;

		/// <summary>
		/// Replaces all items and selects the first. An empty list leaves nothing selected, so
		/// SelectedChoice then returns its fallback string.
		/// </summary>
		public List<string> SetChoices
		{
			set
			{
				this.choiceComboBox.Items.Clear();
				foreach (string current in value)
				{
					this.choiceComboBox.Items.Add(current);
				}
				if (value.Count > 0)
				{
					this.choiceComboBox.SelectedIndex = 0;
				}
			}
		}

		public string SelectedChoice
		{
			get
			{
				if (this.choiceComboBox.SelectedIndex >= 0)
				{
					return (string)this.choiceComboBox.SelectedItem;
				}
				return Strings.b();
			}
		}

		public ListPickerDialog()
		{
			this.InitializeComponent();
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
				this.DialogResult = DialogResult.OK;
			}
			else
			{
				this.DialogResult = DialogResult.Cancel;
			}
		}

		/// <summary>
		/// Enter accepts and Escape cancels wherever focus is, and the message is still passed on
		/// to the base handler.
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
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ListPickerDialog));
			this.okButton = new Button();
			this.cancelButton = new Button();
			this.choiceLabel = new Label();
			this.choiceComboBox = new ComboBox();
			this.SuspendLayout();
			this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.okButton.Location = new Point(324, 65);
			this.okButton.Margin = new Padding(4);
			this.okButton.Name = Strings.F();
			this.okButton.Size = new Size(100, 36);
			this.okButton.TabIndex = 0;
			this.okButton.Text = Strings.f();
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new EventHandler(this.OkButton_Click);
			this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.cancelButton.Location = new Point(432, 65);
			this.cancelButton.Margin = new Padding(4);
			this.cancelButton.Name = Strings.G();
			this.cancelButton.Size = new Size(100, 36);
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Text = Strings.g();
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new EventHandler(this.CancelButton_Click);
			this.choiceLabel.AutoSize = true;
			this.choiceLabel.Font = new Font(Strings.K(), 11.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.choiceLabel.Location = new Point(16, 27);
			this.choiceLabel.Margin = new Padding(4, 0, 4, 0);
			this.choiceLabel.Name = Strings.aC();
			this.choiceLabel.Size = new Size(98, 20);
			this.choiceLabel.TabIndex = 2;
			this.choiceLabel.Text = Strings.cq();
			this.choiceComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.choiceComboBox.FormattingEnabled = true;
			this.choiceComboBox.Location = new Point(136, 23);
			this.choiceComboBox.Margin = new Padding(4);
			this.choiceComboBox.Name = Strings.cR();
			this.choiceComboBox.Size = new Size(396, 28);
			this.choiceComboBox.TabIndex = 3;
			this.AutoScaleDimensions = new SizeF(8f, 20f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(549, 115);
			this.Controls.Add(this.choiceComboBox);
			this.Controls.Add(this.choiceLabel);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Font = new Font(Strings.K(), 11.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Icon = (Icon)componentResourceManager.GetObject(Strings.k());
			this.Margin = new Padding(4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = Strings.cr();
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = Strings.cS();
			this.FormClosing += new FormClosingEventHandler(this.Dialog_FormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
	public class TextInputDialog : Form
	{
		private bool accepted;

		private IContainer components;

		private Button cancelButton;

		private Button okButton;

		private TextBox inputTextBox;

		private Label promptLabel;

		public string InputText
		{
			get
			{
				return this.inputTextBox.Text;
			}
			set
			{
				this.inputTextBox.Text = value;
			}
		}

		/// <summary>
		/// InitializeComponent sets no form caption, so the title passed here is the only one
		/// shown.
		/// </summary>
		public TextInputDialog(string title)
		{
			this.InitializeComponent();
			this.Text = title;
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
				this.DialogResult = DialogResult.OK;
			}
			else
			{
				this.DialogResult = DialogResult.Cancel;
			}
		}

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
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(TextInputDialog));
			this.cancelButton = new Button();
			this.okButton = new Button();
			this.inputTextBox = new TextBox();
			this.promptLabel = new Label();
			this.SuspendLayout();
			this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.cancelButton.Location = new Point(235, 51);
			this.cancelButton.Margin = new Padding(4);
			this.cancelButton.Name = Strings.G();
			this.cancelButton.Size = new Size(100, 36);
			this.cancelButton.TabIndex = 7;
			this.cancelButton.Text = Strings.g();
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new EventHandler(this.CancelButton_Click);
			this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.okButton.Location = new Point(127, 51);
			this.okButton.Margin = new Padding(4);
			this.okButton.Name = Strings.F();
			this.okButton.Size = new Size(100, 36);
			this.okButton.TabIndex = 6;
			this.okButton.Text = Strings.f();
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new EventHandler(this.OkButton_Click);
			this.inputTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.inputTextBox.Location = new Point(113, 9);
			this.inputTextBox.Margin = new Padding(4);
			this.inputTextBox.Name = Strings.Bl();
			this.inputTextBox.Size = new Size(222, 27);
			this.inputTextBox.TabIndex = 5;
			this.inputTextBox.TextAlign = HorizontalAlignment.Right;
			this.promptLabel.AutoSize = true;
			this.promptLabel.Location = new Point(16, 14);
			this.promptLabel.Margin = new Padding(4, 0, 4, 0);
			this.promptLabel.Name = Strings.aC();
			this.promptLabel.Size = new Size(83, 20);
			this.promptLabel.TabIndex = 4;
			this.promptLabel.Text = Strings.cs();
			this.AutoScaleDimensions = new SizeF(8f, 20f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(348, 99);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.inputTextBox);
			this.Controls.Add(this.promptLabel);
			this.Font = new Font(Strings.K(), 11.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Icon = (Icon)componentResourceManager.GetObject(Strings.k());
			this.Margin = new Padding(4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = Strings.cT();
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.FormClosing += new FormClosingEventHandler(this.Dialog_FormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
	public class AboutDialog : Form
	{
		private string titleText;

		private IContainer components;

		private Panel contentPanel;

		private PictureBox mailPictureBox;

		private Label rightLabel;

		private Label middleLabel;

		private Label leftLabel;

		private Button closeButton;

		private Label titleLabel;

		private Label linkLabel;

		private PictureBox logoPictureBox;

		/// <summary>
		/// With no form border there is no caption close box, so hiding this button leaves the
		/// dialog with no button that closes it.
		/// </summary>
		public bool SetCloseVisible
		{
			set
			{
				this.closeButton.Visible = value;
			}
		}

		public string SetMiddleText
		{
			set
			{
				this.middleLabel.Text = value;
			}
		}

		/// <summary>
		/// The title is kept in a field and applied in the Load handler, after InitializeComponent
		/// has given titleLabel its designer text.
		/// </summary>
		public AboutDialog(string title)
		{
			this.titleText = title;
			this.InitializeComponent();
			new ToolTip().SetToolTip(this.mailPictureBox, Strings.ct());
			new ToolTip().SetToolTip(this.linkLabel, Strings.cU());
		}

		private void AboutDialog_Load(object sender, EventArgs e)
		{
			this.titleLabel.Text = this.titleText;
			// Centres using the form's width rather than the panel's: at design size (679 - 648) /
			// 2 = 15.
			this.titleLabel.Left = (this.Width - this.titleLabel.Width) / 2;
		}

		private void CloseButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Hands a fixed string to the shell through Process.Start, which opens whatever handles
		/// that target.
		/// </summary>
		private void LinkLabel_Click(object sender, EventArgs e)
		{
			Process.Start(Strings.cu());
		}

		private void MailPictureBox_Click(object sender, EventArgs e)
		{
			Process.Start(Strings.cV());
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
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(AboutDialog));
			this.contentPanel = new Panel();
			this.mailPictureBox = new PictureBox();
			this.rightLabel = new Label();
			this.middleLabel = new Label();
			this.leftLabel = new Label();
			this.closeButton = new Button();
			this.titleLabel = new Label();
			this.linkLabel = new Label();
			this.logoPictureBox = new PictureBox();
			this.contentPanel.SuspendLayout();
			((ISupportInitialize)this.mailPictureBox).BeginInit();
			((ISupportInitialize)this.logoPictureBox).BeginInit();
			this.SuspendLayout();
			this.contentPanel.BackColor = Color.White;
			this.contentPanel.Controls.Add(this.mailPictureBox);
			this.contentPanel.Controls.Add(this.rightLabel);
			this.contentPanel.Controls.Add(this.middleLabel);
			this.contentPanel.Controls.Add(this.leftLabel);
			this.contentPanel.Controls.Add(this.closeButton);
			this.contentPanel.Controls.Add(this.titleLabel);
			this.contentPanel.Controls.Add(this.linkLabel);
			this.contentPanel.Controls.Add(this.logoPictureBox);
			this.contentPanel.Location = new Point(3, 3);
			this.contentPanel.Name = Strings.cv();
			this.contentPanel.Size = new Size(673, 310);
			this.contentPanel.TabIndex = 0;
			this.mailPictureBox.Cursor = Cursors.Hand;
			this.mailPictureBox.Image = Resources.mail;
			this.mailPictureBox.Location = new Point(577, 219);
			this.mailPictureBox.Name = Strings.cW();
			this.mailPictureBox.Size = new Size(48, 44);
			this.mailPictureBox.TabIndex = 18;
			this.mailPictureBox.TabStop = false;
			this.mailPictureBox.Click += new EventHandler(this.MailPictureBox_Click);
			this.rightLabel.AutoSize = true;
			this.rightLabel.Font = new Font(Strings.cw(), 12f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.rightLabel.ForeColor = Color.Gray;
			this.rightLabel.Location = new Point(538, 133);
			this.rightLabel.Name = Strings.D();
			this.rightLabel.Size = new Size(124, 19);
			this.rightLabel.TabIndex = 17;
			this.rightLabel.Text = Strings.cX();
			this.middleLabel.AutoSize = true;
			this.middleLabel.Font = new Font(Strings.cw(), 12f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.middleLabel.ForeColor = Color.Gray;
			this.middleLabel.Location = new Point(153, 133);
			this.middleLabel.Name = Strings.cx();
			this.middleLabel.Size = new Size(29, 19);
			this.middleLabel.TabIndex = 16;
			this.middleLabel.Text = Strings.cY();
			this.leftLabel.AutoSize = true;
			this.leftLabel.Font = new Font(Strings.cw(), 12f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.leftLabel.ForeColor = Color.Gray;
			this.leftLabel.Location = new Point(10, 133);
			this.leftLabel.Name = Strings.aC();
			this.leftLabel.Size = new Size(137, 19);
			this.leftLabel.TabIndex = 15;
			this.leftLabel.Text = Strings.cy();
			this.closeButton.Font = new Font(Strings.cw(), 12f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.closeButton.Location = new Point(301, 267);
			this.closeButton.Name = Strings.cZ();
			this.closeButton.Size = new Size(75, 33);
			this.closeButton.TabIndex = 14;
			this.closeButton.Text = Strings.cz();
			this.closeButton.UseVisualStyleBackColor = true;
			this.closeButton.Click += new EventHandler(this.CloseButton_Click);
			this.titleLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.titleLabel.Font = new Font(Strings.cw(), 20.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.titleLabel.ForeColor = Color.Gray;
			this.titleLabel.Location = new Point(14, 183);
			this.titleLabel.Name = Strings.DA();
			this.titleLabel.Size = new Size(648, 33);
			this.titleLabel.TabIndex = 13;
			this.titleLabel.Text = Strings.Da();
			this.titleLabel.TextAlign = ContentAlignment.MiddleCenter;
			this.linkLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.linkLabel.AutoSize = true;
			this.linkLabel.Cursor = Cursors.Hand;
			this.linkLabel.Font = new Font(Strings.cw(), 15.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.linkLabel.ForeColor = Color.Gray;
			this.linkLabel.Location = new Point(243, 229);
			this.linkLabel.Name = Strings.DB();
			this.linkLabel.Size = new Size(191, 26);
			this.linkLabel.TabIndex = 12;
			this.linkLabel.Text = Strings.Db();
			this.linkLabel.Click += new EventHandler(this.LinkLabel_Click);
			this.logoPictureBox.Image = (Image)componentResourceManager.GetObject(Strings.i());
			this.logoPictureBox.Location = new Point(160, 10);
			this.logoPictureBox.Name = Strings.J();
			this.logoPictureBox.Size = new Size(352, 120);
			this.logoPictureBox.TabIndex = 11;
			this.logoPictureBox.TabStop = false;
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.Gray;
			this.ClientSize = new Size(679, 316);
			this.Controls.Add(this.contentPanel);
			this.FormBorderStyle = FormBorderStyle.None;
			this.Icon = (Icon)componentResourceManager.GetObject(Strings.k());
			this.Name = Strings.DC();
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = Strings.DC();
			this.Load += new EventHandler(this.AboutDialog_Load);
			this.contentPanel.ResumeLayout(false);
			this.contentPanel.PerformLayout();
			((ISupportInitialize)this.mailPictureBox).EndInit();
			((ISupportInitialize)this.logoPictureBox).EndInit();
			this.ResumeLayout(false);
		}
	}
	/// <summary>
	/// Captures Form.ActiveForm once at construction and restores the default cursor on that same
	/// form in Dispose, even if another form became active meanwhile. With no active form, both
	/// steps do nothing.
	/// </summary>
	internal class WaitCursorScope : IDisposable
	{
		private Form form;

		public WaitCursorScope()
		{
			this.form = Form.ActiveForm;
			if (this.form != null)
			{
				this.form.Cursor = Cursors.WaitCursor;
			}
		}

		public void Dispose()
		{
			if (this.form != null)
			{
				this.form.Cursor = Cursors.Default;
			}
		}
	}
}
