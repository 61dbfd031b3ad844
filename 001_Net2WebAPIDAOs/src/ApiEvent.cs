/*
 * Event record as read from the API: when it happened, the device and card involved, the event
 * type and subtype, the user's name and ID, and the address, peripheral, I/O board and door group
 * fields. Every member is nullable, so a missing JSON key leaves it null rather than zero or
 * false.
 */
using System;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiEvent
    {
        [JsonProperty("eventTime")]
        public DateTime? EventTime { get; set; }
        [JsonProperty("id")]
        public int? ID { get; set; }
        [JsonProperty("deviceName")]
        public string DeviceName { get; set; }
        /// <summary>
        /// The wire key cardNo differs from the C# name; only the attribute string decides which
        /// JSON key is read.
        /// </summary>
        [JsonProperty("cardNo")]
        public int? CardNumber { get; set; }
        /// <summary>
        /// eventType fills EventTypeID and eventDescription fills EventTypeDescription, so both
        /// wire names differ from the property names.
        /// </summary>
        [JsonProperty("eventType")]
        public int? EventTypeID { get; set; }
        [JsonProperty("eventDescription")]
        public string EventTypeDescription { get; set; }
        [JsonProperty("eventSubType")]
        public int? EventSubTypeID { get; set; }
        [JsonProperty("eventDetails")]
        public string EventDetails { get; set; }
        [JsonProperty("linkedEvent")]
        public int? LinkedEventID { get; set; }
        [JsonProperty("firstName")]
        public string FirstName { get; set; }
        [JsonProperty("middleName")]
        public string MiddleName { get; set; }
        [JsonProperty("surname")]
        public string Surname { get; set; }
        [JsonProperty("userID")]
        public int? UserID { get; set; }
        [JsonProperty("priority")]
        public int? Priority { get; set; }
        [JsonProperty("address")]
        public int? Address { get; set; }
        [JsonProperty("peripheralID")]
        public int? PeripheralID { get; set; }
        [JsonProperty("ioBoardID")]
        public int? IOBoardID { get; set; }
        [JsonProperty("doorGroupID")]
        public int? DoorGroupID { get; set; }
        [JsonProperty("deviceDeleted")]
        public bool? DeviceDeleted { get; set; }
    }    
}
