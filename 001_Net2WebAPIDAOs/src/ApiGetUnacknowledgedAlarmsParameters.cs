/*
 * Holds an optional row limit, event ID and address for unacknowledged alarm queries.
 */
namespace Net2WebAPI.DAOs
{
    public class ApiGetUnacknowledgedAlarmsParameters
    {
        public int? MaxRows { get; set; }
        public int? EventID { get; set; }
        public int? Address	{ get; set; }
    }
}
