/*
 * Door command input that adds a nested relay function and an LED flash value to the inherited
 * door ID.
 */
using System.Net.Http;
using RestSharp;
using RestSharp.Authenticators;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiCommandControlDoor : ApiCommandDoor
    {
		[JsonProperty("relayFunction")]
		public ApiRelayFunction RelayFunction { get; set; }
		[JsonProperty("ledFlash")]
		public int? LedFlash { get; set; }
    }
}
