/*
 * One timeslot with start and end times of day and a day ID; only SlotID is nullable, so the other
 * three default to zero when unset.
 */
using System;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiTimeslot
    {
        [JsonProperty("slotID")]
        public int? SlotID { get; set; }

        [JsonProperty("startTime")]
        public TimeSpan StartTime { get; set; }

        [JsonProperty("endTime")]
        public TimeSpan EndTime { get; set; }

        [JsonProperty("dayID")]
        public int DayID { get; set; }
    }
}
