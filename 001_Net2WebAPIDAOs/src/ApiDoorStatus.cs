/*
 * Adds a nested ApiDoorStatusDetails object, keyed status, to ApiNameId.
 */
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiDoorStatus : ApiNameId
    {
		[JsonProperty("status")]
		public ApiDoorStatusDetails Status { get; set; }
    }
}
