/*
 * Holds an optional row count plus where and order-by strings for event queries.
 */
namespace Net2WebAPI.DAOs
{
    public class ApiGetEventsParameters
    {
        public int? RowCount { get; set; }                       
        public string Where { get; set; }
        public string OrderBy { get; set; }
    }
}
