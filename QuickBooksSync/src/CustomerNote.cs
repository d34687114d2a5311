/*
 * Holds one customer note record as plain string properties, each starting as an empty string
 * rather than null.
 */
namespace QuickBooksSync
{
    public class CustomerNote
    {
        public string QBDKEY { get; set; } = "";
        public string QBDToken { get; set; } = "";
        public string QBDID { get; set; } = "";
        public string FullyQualifiedName { get; set; } = "";
        public string Note { get; set; } = "";
        public string Timestamp { get; set; } = ""; 
    }
}
