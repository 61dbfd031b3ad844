/*
 * Operator record with user ID, first name, surname and display name; the JSON key userID ends in
 * a capital ID.
 */
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiOperator
    {
        [JsonProperty("userID")]
        public int? UserID { get; set; }   

		[JsonProperty("firstName")]
		public string FirstName { get; set; }
		
		[JsonProperty("surname")]
		public string Surname { get; set; }
        
        [JsonProperty("displayName")]
        public string DisplayName { get; set; }
    }
}
