/*
 * Decodes image bytes into a Bitmap and gives it a SHA-1 fingerprint of the raw bytes, so images
 * with identical bytes share a fingerprint. The backing stream and the bitmap live together until
 * Dispose frees both.
 */
using System;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using dr;

namespace BlobViewer
{
	public class HashedImage : IDisposable
	{
		private Bitmap image;

		private MemoryStream stream;

		private string fingerprint;

		/// <summary>
		/// Each read returns a new copy that the caller must dispose, and the held bitmap stays
		/// untouched.
		/// </summary>
		public Bitmap CloneImage
		{
			get
			{
				return (Bitmap)this.image.Clone();
			}
		}

		public int ImageWidth
		{
			get
			{
				return this.image.Width;
			}
		}

		public int ImageHeight
		{
			get
			{
				return this.image.Height;
			}
		}

		public string Fingerprint
		{
			get
			{
				return this.fingerprint;
			}
		}

		public HashedImage(byte[] bytes)
		{
			// The bitmap reads its stream for as long as it lives, so the stream is closed in
			// Dispose, not here.
			this.stream = new MemoryStream(bytes);
			this.image = new Bitmap(this.stream);
			this.ComputeFingerprint(bytes);
		}

		public void Dispose()
		{
			if (this.image != null)
			{
				this.image.Dispose();
			}
			if (this.stream != null)
			{
				this.stream.Dispose();
			}
		}

		private void ComputeFingerprint(byte[] bytes)
		{
			using (SHA1Managed sha1 = new SHA1Managed())
			{
				string hash = BitConverter.ToString(sha1.ComputeHash(bytes)).Replace(Strings.cQ(), Strings.b());
				StringBuilder stringBuilder = new StringBuilder();
				// Cuts the hex text into 5-character groups joined by '-', so ABCDEFGHIJ becomes
				// ABCDE-FGHIJ; Substring needs the length to be a multiple of 5.
				for (int i = 0; i < hash.Length; i += 5)
				{
					if (i > 0)
					{
						stringBuilder.Append('-');
					}
					stringBuilder.Append(hash.Substring(i, 5));
				}
				this.fingerprint = stringBuilder.ToString();
			}
		}
	}
}
