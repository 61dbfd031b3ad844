/*
 * Snapshot of door state as six nullable flags, used both by the door status record and by the
 * door status notification. A null flag is neither true nor false, so callers must check HasValue
 * before reading it.
 */
using System.Net.Http;
using RestSharp;
using RestSharp.Authenticators;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiDoorStatusDetails
    {
        [JsonProperty("intruderAlarmArmed")]
        public bool? IntruderAlarmArmed { get; set; }
        [JsonProperty("psuContactClosed")]
        public bool? PsuContactClosed { get; set; }
        [JsonProperty("tamperContactClosed")]
        public bool? TamperContactClosed { get; set; }
        [JsonProperty("doorContactClosed")]
        public bool? DoorContactClosed { get; set; }
        [JsonProperty("alarmTripped")]
        public bool? AlarmTripped { get; set; }
        [JsonProperty("doorRelayOpen")]
        public bool? DoorRelayOpen { get; set; }
    }
}
