/*
 * Live event notification: time, event type and subtype, token type and number, user ID and name,
 * device ID, area name, free-text details and notification type. Unlike ApiEvent, type and subtype
 * are short? rather than int?, so values outside the 16-bit range cannot be read into them.
 */
using System;
using System.Net.Http;
using RestSharp;
using RestSharp.Authenticators;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiSignalRLiveEvent
    {
		[JsonProperty("eventTime")]
		public DateTime? EventTime {get; set;}
		[JsonProperty("eventType")]
		public short? EventTypeID {get; set;}
		[JsonProperty("eventSubType")]
		public short? EventSubTypeID {get; set;}
		[JsonProperty("tokenType")]
		public string TokenType {get; set;}
		[JsonProperty("tokenNumber")]
		public int? TokenNumber {get; set;}
		[JsonProperty("userId")]
		public int? UserID {get; set;}
		[JsonProperty("userName")]
		public string UserName {get; set;}
		[JsonProperty("deviceId")]
		public int? DeviceID {get; set;}
		[JsonProperty("areaName")]
		public string AreaName {get; set;}
		[JsonProperty("details")]
		public string Details {get; set;}
		[JsonProperty("notificationType")]
		public string NotificationType {get; set;}
    }
}
