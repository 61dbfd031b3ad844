/*
 * Pairs a user ID with a musteredAt location string.
 */
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{	
	public class ApiMusterEventData
	{
		[JsonProperty("userId")]
		public int? UserID {get; set;}
		[JsonProperty("musteredAt")]
		public string MusteredAt {get; set;}		
	}
}
