/*
 * Base door command input holding only the door ID, keyed doorId.
 */
using System.Net.Http;
using RestSharp;
using RestSharp.Authenticators;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiCommandDoor
    {
        [JsonProperty("doorId")]
        public int? DoorID { get; set; }
    }
}
