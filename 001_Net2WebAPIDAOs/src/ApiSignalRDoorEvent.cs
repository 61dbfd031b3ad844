/*
 * Door notification payload with a door ID, a locked flag and a notificationType string naming the
 * message kind.
 */
using System.Net.Http;
using RestSharp;
using RestSharp.Authenticators;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiSignalRDoorEvent
    {
		[JsonProperty("doorId")]
		public int? DoorID {get; set;}
		[JsonProperty("locked")]
		public bool? Locked {get; set;}
		[JsonProperty("notificationType")]
		public string NotificationType {get; set;}
    }
}
