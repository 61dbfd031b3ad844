/*
 * One board input: its ID, name, index on the board and a pressed flag; ApiIOBoardOutput uses the
 * same shape with an energised flag.
 */
using System.Net.Http;
using RestSharp;
using RestSharp.Authenticators;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiIOBoardInput
    {
		[JsonProperty("inputID")]
		public int? InputID {get; set;}
		[JsonProperty("name")]
		public string Name {get; set;}
		[JsonProperty("localIndex")]
		public int? LocalIndex {get; set;}
		[JsonProperty("isPressed")]
		public bool? IsPressed {get; set;}
    }
}
