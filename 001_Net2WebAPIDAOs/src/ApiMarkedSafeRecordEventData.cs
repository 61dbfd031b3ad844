/*
 * Pairs a user ID with the ApiNameId for whoever marked that user safe.
 */
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{	
	public class ApiMarkedSafeRecordEventData
	{
		[JsonProperty("userId")]
		public int? UserID {get; set;}
		[JsonProperty("markedSafeBy")]
		public ApiNameId MarkedSafeBy {get; set;}		
	}
}
