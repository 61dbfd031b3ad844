/*
 * Holds the optional event ID and address used to acknowledge alarms.
 */
namespace Net2WebAPI.DAOs
{
    public class ApiAcknowledgeAlarmsParameters
    {
        public int? EventID { get; set; }	    
        public int? Address	{ get; set; }
    }
}
