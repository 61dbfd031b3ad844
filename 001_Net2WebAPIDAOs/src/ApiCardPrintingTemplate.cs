/*
 * Adds a template string, keyed template in JSON, to the inherited ApiNameId members.
 */
using System.Net.Http;
using RestSharp;
using RestSharp.Authenticators;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiCardPrintingTemplate : ApiNameId
    {
		[JsonProperty("template")]
		public string Template {get; set;}
    }
}
