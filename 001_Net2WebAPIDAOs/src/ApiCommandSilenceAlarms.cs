/*
 * Command input listing serial numbers as integers; a null list stays distinct from an empty one.
 */
using System.Collections.Generic;
using System.Net.Http;
using RestSharp;
using RestSharp.Authenticators;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiCommandSilenceAlarms
    {
        [JsonProperty("serialNumbers")]
        public List<int> SerialNumbers { get; set; }
    }
}
