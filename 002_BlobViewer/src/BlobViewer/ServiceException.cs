/*
 * Exception type that carries only a message.
 */
namespace BlobViewer
{
    public class ServiceException : System.Exception
    {
        public ServiceException(string message) : base(message) { }
    }
}
