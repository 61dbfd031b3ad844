/*
 * Event record for an unknown token, shaped like ApiEvent but with different JSON keys: eventDate
 * fills Eventime, tokenNumber fills CardNumber and lastName fills Surname, and it adds where and
 * subtype description strings. All members are nullable.
 */
using System;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiUnknownTokenEvent
    {
		[JsonProperty("eventDate")]
		public DateTime? Eventime {get; set;}
		[JsonProperty("id")]
		public int? ID {get; set;}
		[JsonProperty("where")]
		public string Where {get; set;}
		[JsonProperty("tokenNumber")]
		public int? CardNumber {get; set;}
		[JsonProperty("eventTypeId")]
		public int? EventTypeID {get; set;}
		[JsonProperty("eventTypeDescription")]
		public string EventTypeDescription {get; set;}
		[JsonProperty("eventSubTypeId")]
		public int? EventSubTypeID {get; set;}
		[JsonProperty("eventSubTypeDescription")]
		public string EventSubTypeDescription {get; set;}
		[JsonProperty("linkedEventId")]
		public int? LinkedEventID {get; set;}
		[JsonProperty("firstName")]
		public string FirstName {get; set;}
		[JsonProperty("middleName")]
		public string MiddleName {get; set;}
		[JsonProperty("lastName")]
		public string Surname {get; set;}
		[JsonProperty("userId")]
		public int? UserID {get; set;}
		[JsonProperty("priority")]
		public int? Priority {get; set;}
	}
}
