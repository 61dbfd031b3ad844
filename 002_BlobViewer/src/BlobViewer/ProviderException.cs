/*
 * Exception DataSourceBase.RequireConnection throws when a subclass has no connection object.
 */
namespace BlobViewer
{
    public class ProviderException : System.Exception
    {
        public ProviderException(string message) : base(message) { }
    }
}
