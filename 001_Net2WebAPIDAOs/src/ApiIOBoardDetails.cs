/*
 * Extends ApiIOBoard with lists of board inputs and outputs; either list is null when its JSON key
 * is absent.
 */
using System.Collections.Generic;
using System.Net.Http;
using RestSharp;
using RestSharp.Authenticators;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiIOBoardDetails : ApiIOBoard
    {
        [JsonProperty("inputs")]
        public List<ApiIOBoardInput> Inputs {get; set;}
        [JsonProperty("outputs")]
        public List<ApiIOBoardOutput> Outputs {get; set;}
    }
}
