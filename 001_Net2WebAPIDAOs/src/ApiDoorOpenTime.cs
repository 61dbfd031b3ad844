/*
 * Carries a door ID, an integer door open time and a safeLimitOverride flag, each nullable so any
 * may be omitted.
 */
using System.Net.Http;
using RestSharp;
using RestSharp.Authenticators;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiDoorOpenTime
    {
		[JsonProperty("doorId")]
		public int? DoorID {get; set;}
		[JsonProperty("doorOpenTime")]
		public int? DoorOpenTime {get; set;}
		[JsonProperty("safeLimitOverride")]
		public bool? SafeLimitOverride {get; set;}
    }
}
