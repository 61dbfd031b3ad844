/*
 * API exception that also exposes the HTTP status code and the challenge data, both set only
 * through the constructor because their setters are private.
 */
using System.Net;

using Net2WebAPI.DAOs;

namespace Net2WebAPI.Exceptions
{
    public class ApiMFAException : ApiException
    {
        public HttpStatusCode StatusCode { get; private set; }

        public ApiMFAChallenge Challenge { get; private set; }

        public ApiMFAException(HttpStatusCode statusCode, string message, ApiMFAChallenge challenge)
            : base(message)
        {
            this.StatusCode = statusCode;
            // Challenge is stored exactly as passed, so it may be null.
            this.Challenge = challenge;
        }
    }
}
