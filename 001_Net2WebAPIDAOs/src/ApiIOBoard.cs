/*
 * Extends ApiNameId with a MAC address string, keyed macAddress.
 */
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiIOBoard : ApiNameId
    {
		[JsonProperty("macAddress")]
		public string MacAddress { get; set; }
    }
}
