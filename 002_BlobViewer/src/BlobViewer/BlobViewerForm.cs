/*
 * Shows one grid cell's bytes in a window, as a picture with its size and hash or as a byte count
 * when they are no picture. A byte array cell is used as it is, and any other cell is read as
 * Base64 text. The bytes stay in a field so that Save writes them unchanged, and Dispose frees the
 * image the picture box holds.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Net2Query.View;

namespace BlobViewer
{
    /// <summary>
    /// Shows the binary value of a grid cell (or Base64 text, decoded) as a picture with its size
    /// and hash, and saves the bytes to a file.
    /// </summary>
    public class BlobViewerForm : Form
    {
        private byte[] data;
        private PictureBox pictureBox;
        private Label infoLabel;
        private Button saveButton;
        private Button closeButton;

        public BlobViewerForm(DataGridViewCell cell)
        {
            InitializeComponent();
            // A value that is neither a byte array nor a string fails the cast here, before the
            // form shows. Four Base64 characters give three bytes, so a cell holding four such
            // characters that are no picture reads "The 3 bytes are no picture".
            data = cell.Value as byte[] ?? Convert.FromBase64String((string)cell.Value);
            try
            {
                using (PaxtonImage image = new PaxtonImage(data))
                {
                    pictureBox.Image = image.Image;
                    infoLabel.Text = string.Format("{0} x {1} pixels, {2} bytes, hash {3}", image.Width, image.Height, data.Length, image.Hash);
                }
            }
            catch (ArgumentException)
            {
                infoLabel.Text = string.Format("The {0} bytes are no picture", data.Length);
            }
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                if (sfd.ShowDialog() == DialogResult.OK)
                    File.WriteAllBytes(sfd.FileName, data);
            }
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape is read from the message's key code, not from keyData. The base call still
            // runs after Close.
            if (msg.WParam.ToInt32() == (int)Keys.Escape)
                Close();
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && pictureBox.Image != null)
                pictureBox.Image.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            pictureBox = new PictureBox();
            infoLabel = new Label();
            saveButton = new Button();
            closeButton = new Button();
            SuspendLayout();
            pictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pictureBox.BorderStyle = BorderStyle.FixedSingle;
            pictureBox.Location = new Point(13, 13);
            pictureBox.Size = new Size(574, 380);
            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            infoLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            infoLabel.Location = new Point(13, 403);
            infoLabel.Size = new Size(574, 44);
            saveButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            saveButton.Location = new Point(380, 452);
            saveButton.Size = new Size(100, 36);
            saveButton.TabIndex = 0;
            saveButton.Text = "Save...";
            saveButton.Click += new EventHandler(SaveButton_Click);
            closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            closeButton.Location = new Point(487, 452);
            closeButton.Size = new Size(100, 36);
            closeButton.TabIndex = 1;
            closeButton.Text = "Close";
            closeButton.Click += new EventHandler(CloseButton_Click);
            ClientSize = new Size(600, 500);
            Controls.Add(closeButton);
            Controls.Add(saveButton);
            Controls.Add(infoLabel);
            Controls.Add(pictureBox);
            Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Binary data";
            ResumeLayout(false);
        }
    }
}
