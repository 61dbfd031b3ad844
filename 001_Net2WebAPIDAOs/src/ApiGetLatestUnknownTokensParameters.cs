/*
 * Holds one optional Max value for requesting the latest unknown tokens.
 */
namespace Net2WebAPI.DAOs
{
    public class ApiGetLatestUnknownTokensParameters
    {        
        public int? Max { get; set; }
    }
}
