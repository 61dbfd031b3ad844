/*
 * Pairs a user ID with a record time; RecordTime is not nullable, so if never set it stays
 * DateTime.MinValue.
 */
using System;
using System.Net.Http;
using RestSharp;
using RestSharp.Authenticators;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiClock
    {
		[JsonProperty("userId")]
		public int? UserID {get; set;}
		[JsonProperty("recordTime")]
		public DateTime RecordTime {get; set;}		
    }
}
