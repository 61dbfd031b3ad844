/*
 * Relay instruction nested in ApiCommandControlDoor: relay ID and action as strings, plus an
 * optional open time.
 */
using System.Net.Http;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiRelayFunction
    {
		[JsonProperty("relayId")]
		public string RelayID { get; set; }
		[JsonProperty("relayAction")]
		public string RelayAction { get; set; }
		[JsonProperty("relayOpenTime")]
		public int? RelayOpenTime { get; set; }
	}
}
