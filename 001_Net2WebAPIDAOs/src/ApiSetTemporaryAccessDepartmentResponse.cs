/*
 * Adds the department ID to the base temporary-access set result.
 */
using Newtonsoft.Json;

namespace Net2WebAPI.DAOs
{
    public class ApiSetTemporaryAccessDepartmentResponse : ApiSetTemporaryAccessResponse
    {
        [JsonProperty("departmentId")]
        public int? DepartmentID { get; set; }
    }
}
