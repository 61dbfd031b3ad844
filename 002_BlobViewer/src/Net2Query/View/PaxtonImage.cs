/*
 * Decodes image bytes into a bitmap and keeps a SHA-1 fingerprint of those same bytes, formatted
 * for display. The stream lives as long as the bitmap, and Dispose releases both. Image hands out
 * clones, so callers can dispose their copy without touching this one.
 */
using System;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Net2Query.View
{
	public class PaxtonImage : IDisposable
	{
		private Bitmap m_Bitmap;
		private MemoryStream m_Stream;
		private string m_Hash;

		public Bitmap Image
		{
			get
			{
				return (Bitmap)m_Bitmap.Clone();
			}
		}

		public int Width
		{
			get
			{
				return m_Bitmap.Width;
			}
		}

		public int Height
		{
			get
			{
				return m_Bitmap.Height;
			}
		}

		public string Hash
		{
			get
			{
				return m_Hash;
			}
		}

		public PaxtonImage(byte[] value)
		{
			// The bitmap reads its stream for as long as it lives, so the stream is closed in
			// Dispose, not here.
			m_Stream = new MemoryStream(value);
			m_Bitmap = new Bitmap(m_Stream);
			CalcHash(value);
		}

		public void Dispose()
		{
			if (m_Bitmap != null)
				m_Bitmap.Dispose();
			if (m_Stream != null)
				m_Stream.Dispose();
		}

		private void CalcHash(byte[] value)
		{
			using (SHA1Managed sha1 = new SHA1Managed())
			{
				// Removing BitConverter's dashes leaves 40 uppercase hex characters.
				string hash = BitConverter.ToString(sha1.ComputeHash(value)).Replace("-", "");
				StringBuilder sb = new StringBuilder();
				// The 40 characters split into eight groups of 5, so Substring never runs past the
				// end.
				for (int i = 0; i < hash.Length; i+=5)
				{
					if (i > 0)
						sb.Append('-');

					sb.Append(hash.Substring(i,5));
				}

				m_Hash = sb.ToString();
			}
		}
	}
}
