/*
 * Temporary access grant: an access level ID and an expiry date-time, both nullable.
 */
using System;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiTemporaryAccess
    {
        [JsonProperty("accessLevelId")]
        public int? AccessLevelID { get; set; }

        [JsonProperty("expiryDateTime")]
        public DateTime? ExpiryDateTime { get; set; }
    }
}
