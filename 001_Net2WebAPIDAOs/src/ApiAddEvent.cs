/*
 * Request body for adding an event; each JsonProperty name sets the JSON key, so EventTypeID
 * travels as systemEventID.
 */
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiAddEvent
    {
        [JsonProperty("userId")]
        public int? UserID { get; set; }

        [JsonProperty("systemEventID")]
        public int? EventTypeID { get; set; }

        [JsonProperty("systemEventSubTypeID")]
        public int? EventSubTypeID { get; set; }

        [JsonProperty("eventDetails")]
        public string EventDetails { get; set; }
    }
}
