/*
 * An exception that carries only a message.
 */
using System;

namespace Net2Query.Model
{
	public class Net2XSException : Exception
	{
		public Net2XSException(string msg) : base(msg) { }
	}
}
