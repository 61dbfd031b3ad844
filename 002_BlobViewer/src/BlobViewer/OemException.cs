/*
 * Exception that OemSession throws when the link or sign-in is missing, or a query fails.
 */
namespace BlobViewer
{
    public class OemException : System.Exception
    {
        public OemException(string message) : base(message) { }
    }
}
