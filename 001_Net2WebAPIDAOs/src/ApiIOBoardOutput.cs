/*
 * One board output with ID, name, local index and an isEnergised flag, laid out like
 * ApiIOBoardInput; each value may be null.
 */
using System.Net.Http;
using RestSharp;
using RestSharp.Authenticators;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiIOBoardOutput
    {
		[JsonProperty("outputID")]
		public int? OutputID {get; set;}
		[JsonProperty("name")]
		public string Name {get; set;}
		[JsonProperty("localIndex")]
		public int? LocalIndex {get; set;}
		[JsonProperty("isEnergised")]
		public bool? IsEnergised {get; set;}
    }
}
