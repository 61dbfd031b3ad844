/*
 * Roll call notification: the report ID, an event type string, and nested muster data and
 * marked-safe data; the property MarkedSfeRecordEventData binds to the key
 * markedSafeRecordEventData.
 */
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiSignalRRollCallEvent
    {
        [JsonProperty("rollCallReportId")]
        public int? RollCallReportID { get; set; }
        [JsonProperty("rollCallEventType")]
        public string RollCallEventType { get; set; }
        [JsonProperty("musterEventData")]
        public ApiMusterEventData MusterEventData { get; set; }
        [JsonProperty("markedSafeRecordEventData")]
        public ApiMarkedSafeRecordEventData MarkedSfeRecordEventData { get; set; }
    }
}
