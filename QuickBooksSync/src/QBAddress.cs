/*
 * Carries a postal address as nine string properties: five address lines, then city, state, postal
 * code and country. The constructor sets every property to an empty string so callers can read or
 * join them without null checks.
 */
using Logs;
using static QBHelpers.QBCommunication;
using QBFC13Lib;
using QBHelpers;

namespace QuickBooksSync {
    public class QBAddress {
        public string Addr1 { get; set; }
        public string Addr2 { get; set; }
        public string Addr3 { get; set; }
        public string Addr4 { get; set; }
        public string Addr5 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }

        public QBAddress() {
            this.Addr1 = "";
            this.Addr2 = "";
            this.Addr3 = "";
            this.Addr4 = "";
            this.Addr5 = "";
            this.City = "";
            this.State = "";
            this.PostalCode = "";
            this.Country = "";
        }
    }
}
