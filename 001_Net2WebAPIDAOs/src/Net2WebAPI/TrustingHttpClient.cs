using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Microsoft.AspNet.SignalR.Client.Http;

namespace Net2WebAPI;

public class TrustingHttpClient : DefaultHttpClient
{
    protected override HttpMessageHandler CreateHandler()
    {
        HttpMessageHandler handler = (DefaultHttpHandler)base.CreateHandler();
        ((HttpClientHandler)handler).ServerCertificateCustomValidationCallback = (HttpRequestMessage request, X509Certificate2 certificate, X509Chain chain, SslPolicyErrors errors) => true;
        return handler;
    }
}
