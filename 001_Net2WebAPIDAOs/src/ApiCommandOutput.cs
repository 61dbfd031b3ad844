/*
 * Result part of a command response: a status string plus an errors dictionary with string keys
 * and values, either of which may be null.
 */
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiCommandOutput
    {
        [JsonProperty("status")]
        public string Status { get; set; }
        [JsonProperty("errors")]
        public Dictionary<string, string> Errors { get; set; }
    }
}
