/*
 * Wraps a single string serialized under the JSON key base64Data.
 */
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
	public class ApiBase64
	{
		[JsonProperty("base64Data")]
		public string Base64Data {get; set;}
	}
}
