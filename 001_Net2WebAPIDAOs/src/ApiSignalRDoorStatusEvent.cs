/*
 * Door status notification reusing ApiDoorStatusDetails for its status flags, plus the door ID and
 * notification type.
 */
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiSignalRDoorStatusEvent
    {
        [JsonProperty("doorId")]
        public int? DoorID { get; set; }        
        [JsonProperty("status")]
        public ApiDoorStatusDetails Status { get; set; }
        [JsonProperty("notificationType")]
        public string NotificationType { get; set; }
    }
}
