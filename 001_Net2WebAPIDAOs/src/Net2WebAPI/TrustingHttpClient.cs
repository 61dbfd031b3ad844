/*
 * Gives SignalR client connections an HTTP handler that accepts every server certificate, whatever
 * its validation errors.
 */
using System.Net.Http;
using Microsoft.AspNet.SignalR.Client.Http;

namespace Net2WebAPI;

public class TrustingHttpClient : DefaultHttpClient
{
    protected override HttpMessageHandler CreateHandler()
    {
        // The explicit cast throws InvalidCastException if the base handler is not an
        // HttpClientHandler.
        HttpClientHandler handler = (HttpClientHandler)base.CreateHandler();
        handler.ServerCertificateCustomValidationCallback = (request, certificate, chain, errors) => true;
        return handler;
    }
}
