/*
 * Pairs a user ID with a nullable flag, keyed userHasTemporaryAccess, telling whether that user
 * has temporary access.
 */
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
	public class ApiHasTemporaryAccess
	{
        [JsonProperty("userId")]
        public int? UserID { get; set; }

		[JsonProperty("userHasTemporaryAccess")]
		public bool? HasTemporaryAccess { get; set; }
	}
}
