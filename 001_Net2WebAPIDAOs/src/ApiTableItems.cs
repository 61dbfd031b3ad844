/*
 * JSON data shapes for areas, custom fields, timezones, users and version info, read and written
 * through Newtonsoft.Json attribute mappings. ApiNameId supplies the id and name that
 * ApiTimezoneDetails and ApiAccessLevelDetails inherit, and ApiUser nests custom fields and a door
 * access permission set. Nullable value types let a missing or null JSON value stay null instead
 * of becoming zero or false.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiArea
    {
        /// <summary>
        /// ID binds to the JSON key areaId here, not id as in ApiNameId.
        /// </summary>
        [JsonProperty("areaId")]
        public int? ID { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public class ApiCustomField
    {
        [JsonProperty("id")]
        public int? ID { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }

    public class ApiTimezoneDetails : ApiNameId
    {
        [JsonProperty("timeslots")]
        public List<ApiTimeslot> Timeslots { get; set; }
    }

    public class ApiUser
    {
        [JsonProperty("id")]
        public int? ID { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("middleName")]
        public string MiddleName { get; set; }

        /// <summary>
        /// The C# name differs from the JSON key: Surname reads and writes lastName.
        /// </summary>
        [JsonProperty("lastName")]
        public string Surname { get; set; }

        /// <summary>
        /// Newtonsoft parses these from JSON date strings.
        /// </summary>
        [JsonProperty("expiryDate")]
        public DateTime? ExpiryDate { get; set; }

        [JsonProperty("activateDate")]
        public DateTime? ActivateDate { get; set; }

        [JsonProperty("pin")]
        public string PIN { get; set; }

        [JsonProperty("telephone")]
        public string Telephone { get; set; }

        [JsonProperty("extension")]
        public string Extension { get; set; }

        [JsonProperty("fax")]
        public string Fax { get; set; }

        [JsonProperty("isAntiPassbackUser")]
        public bool? IsAntiPassbackUser { get; set; }

        [JsonProperty("isAlarmUser")]
        public bool? IsAlarmUser { get; set; }

        [JsonProperty("isLockdownExempt")]
        public bool? IsLockdownExempt { get; set; }

        [JsonProperty("hasImage")]
        public bool? HasImage { get; set; }

        [JsonProperty("customFields")]
        public List<ApiCustomField> CustomFields { get; set; }

        [JsonProperty("doorAccessPermissionSet")]
        public ApiDoorAccessPermissionSet DoorAccessPermissionSet { get; set; }
    }

    /// <summary>
    /// Because the details classes inherit from this base class, their JSON carries id and name at
    /// the top level, next to their own lists.
    /// </summary>
    public class ApiNameId
    {
        [JsonProperty("id")]
        public int? ID { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public class ApiVersion
    {
        [JsonProperty("version")]
        public int? Version { get; set; }

        [JsonProperty("releaseDate")]
        public DateTime? ReleaseDate { get; set; }

        [JsonProperty("notes")]
        public string Notes { get; set; }
    }
}
