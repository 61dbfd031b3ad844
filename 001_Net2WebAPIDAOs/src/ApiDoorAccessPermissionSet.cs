/*
 * Combines a list of access level IDs with a list of individual permissions, each pairing an area
 * ID with a timezone ID.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Net2WebAPI.DAOs
{
    public class ApiDoorAccessPermissionSet
    {
        [JsonProperty("accessLevels")]
        public List<int> AccessLevels { get; set; }

        [JsonProperty("individualPermissions")]
        public List<ApiIndividualPermission> IndividualPermissions { get; set; }
    }
}
