/*
 * One row of a roll call report: the user, last known position, last access time, name, phone
 * number, muster point and the list of those who marked the user safe.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiRollCallReportItem
    {
		[JsonProperty("userId")]
		public int? UserID {get; set;}
		[JsonProperty("lastKnownPosition")]
		public string LastKnownPosition {get; set;}
		/// <summary>
		/// ID holds the lastAccessTime timestamp as a nullable DateTime, not an identifier.
		/// </summary>
		[JsonProperty("lastAccessTime")]
		public DateTime? ID {get; set;}
		[JsonProperty("firstName")]
		public string FirstName {get; set;}
		[JsonProperty("lastName")]
		public string Surname {get; set;}
		[JsonProperty("phoneNumber")]
		public string PhoneNumber {get; set;}
		[JsonProperty("musteredAt")]
		public string MusteredAt {get; set;}
		[JsonProperty("markedSafeBy")]
        public List<ApiNameId> MarkedSafeBy {get; set;}
    }
}
