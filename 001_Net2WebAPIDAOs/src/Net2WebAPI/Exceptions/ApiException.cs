/*
 * Base exception for API errors, carrying only a message string.
 */
using System;

namespace Net2WebAPI.Exceptions
{
    public class ApiException : Exception
    {
        public ApiException(string message)
            : base(message)
        {
        }
    }
}
