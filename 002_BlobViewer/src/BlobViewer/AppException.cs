/*
 * Exception type that carries only a message, handed unchanged to Exception.
 */
using System;

namespace BlobViewer
{
	public class AppException : Exception
	{
		public AppException(string message)
			: base(message)
		{
		}
	}
}
