/*
 * Turns a customer or an inventory item into a JSON request body by joining strings, without a
 * serializer. Each body is one object that holds the QBDKEY and QBDToken values, then a nested
 * Customer or Item object whose properties are written in a fixed order. Every property except the
 * last one in its object is followed by a comma. Customers come either from the program's
 * QBCustomer type or directly from a QBFC13Lib.ICustomerRet, and both overloads pick two street
 * lines from up to five address lines, skipping lines that repeat the customer's name or company.
 * Most text values pass through Escape, which reuses Newtonsoft.Json's string quoting. Any
 * exception is logged and turns into an empty return value.
 */
using System;
using Logs;
using QuickBooksSync;
using QBHelpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace QuickBooksSync
{
    /// <summary>
    /// Holds only static methods. Each method builds its result in a local string, so calls share
    /// no state and can run in any order.
    /// </summary>
    public class WriteJson
    {
        /// <summary>
        /// Builds the customer body from a QBCustomer. An empty return means an exception was
        /// caught and logged; any other return is a complete JSON object with Customer as its last
        /// property. The BillAddr and ShipAddr objects appear only when the matching address is
        /// non-null. Every other property is always written, with an empty string in place of a
        /// null value.
        /// </summary>
        public static string ConvertCustomertoJson(QBCustomer cusRet, string key, string token)
        {
            try
            {
                // Each fragment added below ends with a comma unless it is the last in its object.
                // When moving, adding or removing a property, keep that pattern, or the braces and
                // commas stop forming valid JSON.
                string result = "{";

                // key and token are placed between quotes as they are, without passing through
                // Escape.
                result += "\"QBDKEY\":\"" + key + "\",";
                result += "\"QBDToken\":\"" + token + "\",";
                // Marks where the Customer property starts, so the log line at the end can show
                // the body without the key and token.
                int payloadStart = result.Length;

                result += "\"Customer\":{";
                {
                    // Id is always the literal string "true". The ListID goes into QBDId, written
                    // without Escape.
                    result += "\"Id\":\"true\",";
                    result += "\"QBDId\":\"" + cusRet.ListID + "\",";

                    if (cusRet.Taxable)
                        result += "\"Taxable\":\"true\",";
                    else
                        result += "\"Taxable\":\"false\",";

                    // Picks Line1 and Line2 from Addr1 to Addr5, skipping lines that only repeat
                    // the person's name or the company name. The matching here is exact and
                    // case-sensitive, unlike the shipping block below.
                    if (cusRet.BillAddress != null)
                    {
                        string bAddr1 = "";
                        string bAddr2 = "";

                        // Null and empty names both become "", so the comparisons below never see
                        // null.
                        string Company = "";
                        if (!string.IsNullOrEmpty(cusRet.CompanyName))
                            Company = cusRet.CompanyName;

                        string FirstName = "";
                        if (!string.IsNullOrEmpty(cusRet.GivenName))
                            FirstName = cusRet.GivenName;

                        string LastName = "";
                        if (!string.IsNullOrEmpty(cusRet.FamilyName))
                            LastName = cusRet.FamilyName;

                        string MiddleName = "";
                        if (cusRet.MiddleName != null)
                            MiddleName = cusRet.MiddleName;

                        // With GivenName "Ann", no middle name and FamilyName "Lee", the join
                        // gives "Ann  Lee", and the Replace turns that into "Ann Lee". The Replace
                        // makes one pass, so with no given or middle name the result is " Lee"
                        // with a leading space. With no names at all, it is a single space.
                        string personFullName = FirstName + " " + MiddleName + " " + LastName;
                        personFullName = personFullName.Replace("  ", " ");

                        // Addr1 counts as a street line only when it is present and differs from
                        // both the joined name and the company. Because Company defaults to "", an
                        // empty Addr1 is also skipped when there is no company name.
                        if ((cusRet.BillAddress.Addr1 != null) && ((cusRet.BillAddress.Addr1 != personFullName) && (cusRet.BillAddress.Addr1 != Company)))
                        {
                            bAddr1 = cusRet.BillAddress.Addr1;

                            // Line2 is Addr2 when Addr2 is not a name line. Otherwise the first
                            // present line of Addr3 and Addr4 is taken, with no name check.
                            // Example: Addr1 "12 High St", Addr2 "Ann Lee" and Addr3 "Unit 5" give
                            // Line1 "12 High St" and Line2 "Unit 5". Addr5 is never read on this
                            // path.
                            if ((cusRet.BillAddress.Addr2 != null) && ((cusRet.BillAddress.Addr2 != personFullName) && (cusRet.BillAddress.Addr2 != Company)))
                            {
                                bAddr2 = cusRet.BillAddress.Addr2;
                            }
                            else if (cusRet.BillAddress.Addr3 != null)
                            {
                                bAddr2 = cusRet.BillAddress.Addr3;
                            }
                            else if (cusRet.BillAddress.Addr4 != null)
                            {
                                bAddr2 = cusRet.BillAddress.Addr4;
                            }
                        }
                        else
                        {
                            // Addr1 was missing or was a name line, so the search for Line1 starts
                            // at Addr2. Each branch pairs its line with the next one as Line2.
                            if ((cusRet.BillAddress.Addr2 != null) && ((cusRet.BillAddress.Addr2 != personFullName) && (cusRet.BillAddress.Addr2 != Company)))
                            {
                                // Example: CompanyName "Acme Ltd", Addr1 "Acme Ltd", Addr2 "12
                                // High St" and Addr3 "Unit 5" give Line1 "12 High St" and Line2
                                // "Unit 5".
                                bAddr1 = cusRet.BillAddress.Addr2;
                                if (cusRet.BillAddress.Addr3 != null)
                                {
                                    bAddr2 = cusRet.BillAddress.Addr3;
                                }
                            }
                            else if (cusRet.BillAddress.Addr3 != null)
                            {
                                // Addr3, and Addr4 below, are taken with no name check. Once Addr2
                                // is absent or a name line, Addr3 becomes Line1 whatever it holds.
                                bAddr1 = cusRet.BillAddress.Addr3;
                                if (cusRet.BillAddress.Addr4 != null)
                                {
                                    bAddr2 = cusRet.BillAddress.Addr4;
                                }
                            }
                            else if (cusRet.BillAddress.Addr4 != null)
                            {
                                bAddr1 = cusRet.BillAddress.Addr4;
                                if (cusRet.BillAddress.Addr5 != null)
                                {
                                    bAddr2 = cusRet.BillAddress.Addr5;
                                }
                            }
                        }

                        // The address object always carries all five keys. PostalCode is its last
                        // key, so it has no comma.
                        result += "\"BillAddr\":{";
                        // An empty string and a missing line both give an empty Line1.
                        if (bAddr1 != "")
                            result += "\"Line1\":\"" + Escape(bAddr1) + "\",";
                        else
                            result += "\"Line1\":\"\",";
                        if (bAddr2 != "")
                            result += "\"Line2\":\"" + Escape(bAddr2) + "\",";
                        else
                            result += "\"Line2\":\"\",";

                        // City, State and PostalCode are copied with no name filtering. State is
                        // sent under the key CountrySubDivisionCode.
                        if (cusRet.BillAddress.City != null)
                            result += "\"City\":\"" + Escape(cusRet.BillAddress.City) + "\",";
                        else
                            result += "\"City\":\"\",";

                        if (cusRet.BillAddress.State != null)
                            result += "\"CountrySubDivisionCode\":\"" + Escape(cusRet.BillAddress.State) + "\",";
                        else
                            result += "\"CountrySubDivisionCode\":\"\",";

                        if (cusRet.BillAddress.PostalCode != null)
                            result += "\"PostalCode\":\"" + Escape(cusRet.BillAddress.PostalCode) + "\"";
                        else
                            result += "\"PostalCode\":\"\"";
                        // The trailing comma after the closing brace is needed because GivenName
                        // is always written next.
                        result += "},";
                    }

                    // Uses the same line-picking rules as the billing block, but Company, the
                    // joined name and every address line are lowercased before comparing. So an
                    // Addr1 of "ACME LTD" is skipped for the company "Acme Ltd". Company is set
                    // with a plain null check here, which still gives "" for an empty company
                    // name, the same as the billing block's IsNullOrEmpty.
                    if (cusRet.ShipAddress != null)
                    {
                        string sAddr1 = "";
                        string sAddr2 = "";

                        string Company = "";
                        if (cusRet.CompanyName != null)
                            Company = cusRet.CompanyName.ToLower();

                        string FirstName = "";
                        if (cusRet.GivenName != null)
                            FirstName = cusRet.GivenName;

                        string LastName = "";
                        if (cusRet.FamilyName != null)
                            LastName = cusRet.FamilyName;

                        string MiddleName = "";
                        if (cusRet.MiddleName != null)
                            MiddleName = cusRet.MiddleName;

                        string personFullName = FirstName + " " + MiddleName + " " + LastName;
                        personFullName = personFullName.Replace("  ", " ").ToLower();

                        if ((cusRet.ShipAddress.Addr1 != null) && ((cusRet.ShipAddress.Addr1.ToLower() != personFullName) && (cusRet.ShipAddress.Addr1.ToLower() != Company)))
                        {
                            // The output keeps the line's original casing; the lowercasing applies
                            // only to the comparisons.
                            sAddr1 = cusRet.ShipAddress.Addr1;

                            if ((cusRet.ShipAddress.Addr2 != null) && ((cusRet.ShipAddress.Addr2.ToLower() != personFullName) && (cusRet.ShipAddress.Addr2.ToLower() != Company)))
                            {
                                sAddr2 = cusRet.ShipAddress.Addr2;
                            }
                            else if (cusRet.ShipAddress.Addr3 != null)
                            {
                                sAddr2 = cusRet.ShipAddress.Addr3;
                            }
                            else if (cusRet.ShipAddress.Addr4 != null)
                            {
                                sAddr2 = cusRet.ShipAddress.Addr4;
                            }
                        }
                        else
                        {
                            if ((cusRet.ShipAddress.Addr2 != null) && ((cusRet.ShipAddress.Addr2.ToLower() != personFullName) && (cusRet.ShipAddress.Addr2.ToLower() != Company)))
                            {
                                sAddr1 = cusRet.ShipAddress.Addr2;
                                if (cusRet.ShipAddress.Addr3 != null)
                                {
                                    sAddr2 = cusRet.ShipAddress.Addr3;
                                }
                            }
                            else if (cusRet.ShipAddress.Addr3 != null)
                            {
                                sAddr1 = cusRet.ShipAddress.Addr3;
                                if (cusRet.ShipAddress.Addr4 != null)
                                {
                                    sAddr2 = cusRet.ShipAddress.Addr4;
                                }
                            }
                            else if (cusRet.ShipAddress.Addr4 != null)
                            {
                                sAddr1 = cusRet.ShipAddress.Addr4;
                                if (cusRet.ShipAddress.Addr5 != null)
                                {
                                    sAddr2 = cusRet.ShipAddress.Addr5;
                                }
                            }
                        }

                        // ShipAddr has the same five keys and comma layout as BillAddr.
                        result += "\"ShipAddr\":{";
                        if (sAddr1 != "")
                            result += "\"Line1\":\"" + Escape(sAddr1) + "\",";
                        else
                            result += "\"Line1\":\"\",";
                        if (sAddr2 != "")
                            result += "\"Line2\":\"" + Escape(sAddr2) + "\",";
                        else
                            result += "\"Line2\":\"\",";

                        if (cusRet.ShipAddress.City != null)
                            result += "\"City\":\"" + Escape(cusRet.ShipAddress.City) + "\",";
                        else
                            result += "\"City\":\"\",";

                        if (cusRet.ShipAddress.State != null)
                            result += "\"CountrySubDivisionCode\":\"" + Escape(cusRet.ShipAddress.State) + "\",";
                        else
                            result += "\"CountrySubDivisionCode\":\"\",";

                        if (cusRet.ShipAddress.PostalCode != null)
                            result += "\"PostalCode\":\"" + Escape(cusRet.ShipAddress.PostalCode) + "\"";
                        else
                            result += "\"PostalCode\":\"\"";
                        result += "},";
                    }

                    // The name and contact properties follow in a fixed order, and null values
                    // become empty strings.
                    if (cusRet.GivenName != null)
                        result += "\"GivenName\":\"" + Escape(cusRet.GivenName) + "\",";
                    else
                        result += "\"GivenName\":\"\",";

                    if (cusRet.FamilyName != null)
                        result += "\"FamilyName\":\"" + Escape(cusRet.FamilyName) + "\",";
                    else
                        result += "\"FamilyName\":\"\",";

                    // FullName is sent as FullyQualifiedName and Name as DisplayName, both through
                    // Escape.
                    result += "\"FullyQualifiedName\":\"" + Escape(cusRet.FullName) + "\",";

                    if (cusRet.CompanyName != null)
                        result += "\"CompanyName\":\"" + Escape(cusRet.CompanyName) + "\",";
                    else
                        result += "\"CompanyName\":\"\",";

                    result += "\"DisplayName\":\"" + Escape(cusRet.Name) + "\",";

                    // Active is written with the value's own ToString and no lowercasing, unlike
                    // IsInventory in ConvertItemtoJson.
                    result += "\"Active\":\"" + cusRet.IsActive.ToString() + "\",";

                    // PrimaryPhone, Mobile and PrimaryEmailAddr are always written as objects,
                    // even when the value is missing.
                    if (cusRet.Phone != null)
                    {
                        result += "\"PrimaryPhone\":{";
                        result += "\"FreeFormNumber\":\"" + Escape(cusRet.Phone) + "\"";
                        result += "},";
                    }
                    else
                    {
                        result += "\"PrimaryPhone\":{";
                        result += "\"FreeFormNumber\":\"\"";
                        result += "},";
                    }

                    // AltPhone is sent as the Mobile number.
                    if (cusRet.AltPhone != null)
                    {
                        result += "\"Mobile\":{";
                        result += "\"FreeFormNumber\":\"" + Escape(cusRet.AltPhone) + "\"";
                        result += "},";
                    }
                    else
                    {
                        result += "\"Mobile\":{";
                        result += "\"FreeFormNumber\":\"\"";
                        result += "},";
                    }

                    if (cusRet.Email != null)
                    {
                        result += "\"PrimaryEmailAddr\":{";
                        result += "\"Address\":\"" + Escape(cusRet.Email) + "\"";
                        result += "},";
                    }
                    else
                    {
                        result += "\"PrimaryEmailAddr\":{";
                        result += "\"Address\":\"\"";
                        result += "},";
                    }

                    if (cusRet.PreferredPaymentMethod != null)
                    {
                        result += "\"PreferredPaymentMethod\":\"" + Escape(cusRet.PreferredPaymentMethod) + "\",";
                    }
                    else
                    {
                        result += "\"PreferredPaymentMethod\":\"\",";
                    }

                    // IsJob is the last Customer property, so it alone has no trailing comma. A
                    // non-empty ParentListID makes it "true"; null and "" both give "false".
                    if (!String.IsNullOrEmpty(cusRet.ParentListID))
                    {
                        result += "\"IsJob\":\"true\"";
                    }
                    else
                    {
                        result += "\"IsJob\":\"false\"";
                    }
                }
                // This brace closes Customer, and the next one closes the outer object opened at
                // the start.
                result += "}";

                result += "}";

                // Logs "Json to send: " and then the body from the Customer property on, leaving
                // the key and token out of the log. Example: a result of
                // {"QBDKEY":"k","QBDToken":"t","Customer":{...}} is logged as Json to send:
                // {"Customer":{...}}.
                Log.Add("Json to send: {" + result.Substring(payloadStart));
                return result;
            }
            catch (Exception ex)
            {
                // Any failure, such as a null cusRet, is logged and returned as "", which is not
                // JSON. Callers must test for it before sending.
                Log.Add(ex);
                return "";
            }
        }

        /// <summary>
        /// Builds the same body directly from a QBFC13Lib.ICustomerRet. Its fields are wrapper
        /// objects that are null when absent and are read with GetValue. The output has the same
        /// shape as the QBCustomer overload, with the differences in sources and line pairing noted
        /// below. A successful conversion writes no log entry here.
        /// </summary>
        public static string ConvertCustomertoJson(QBFC13Lib.ICustomerRet cusRet, string key, string token)
        {
            try
            {
                string result = "{";

                result += "\"QBDKEY\":\"" + key + "\",";
                result += "\"QBDToken\":\"" + token + "\",";

                result += "\"Customer\":{";
                {


                    result += "\"Id\":\"true\",";
                    // ListID, FullName, Name and IsActive are read with GetValue and no null
                    // check. If any of them is null, the exception lands in the catch and the
                    // method returns "".
                    result += "\"QBDId\":\"" + cusRet.ListID.GetValue() + "\",";

                    // Taxable depends only on whether SalesTaxCodeRef is present, not on which
                    // code it points to.
                    if (cusRet.SalesTaxCodeRef != null)
                        result += "\"Taxable\":\"true\",";
                    else
                        result += "\"Taxable\":\"false\",";

                    if (cusRet.BillAddress != null)
                    {
                        string bAddr1 = "";
                        string bAddr2 = "";

                        string Company = "";
                        if (cusRet.CompanyName != null)
                            Company = cusRet.CompanyName.GetValue();

                        string FirstName = "";
                        // FirstName and LastName take the place of GivenName and FamilyName in the
                        // QBCustomer overload.
                        if (cusRet.FirstName != null)
                            FirstName = cusRet.FirstName.GetValue();

                        string LastName = "";
                        if (cusRet.LastName != null)
                            LastName = cusRet.LastName.GetValue();

                        string MiddleName = "";
                        if (cusRet.MiddleName != null)
                            MiddleName = cusRet.MiddleName.GetValue();

                        string personFullName = FirstName + " " + MiddleName + " " + LastName;
                        personFullName = personFullName.Replace("  ", " ");

                        // Billing name and company matching is exact and case-sensitive, as in the
                        // QBCustomer overload.
                        if ((cusRet.BillAddress.Addr1 != null) && ((cusRet.BillAddress.Addr1.GetValue() != personFullName) && (cusRet.BillAddress.Addr1.GetValue() != Company)))
                        {
                            bAddr1 = cusRet.BillAddress.Addr1.GetValue();

                            if ((cusRet.BillAddress.Addr2 != null) && ((cusRet.BillAddress.Addr2.GetValue() != personFullName) && (cusRet.BillAddress.Addr2.GetValue() != Company)))
                            {
                                bAddr2 = cusRet.BillAddress.Addr2.GetValue();
                            }
                            else if (cusRet.BillAddress.Addr3 != null)
                            {
                                bAddr2 = cusRet.BillAddress.Addr3.GetValue();
                            }
                            else if (cusRet.BillAddress.Addr4 != null)
                            {
                                bAddr2 = cusRet.BillAddress.Addr4.GetValue();
                            }
                        }
                        else
                        {
                            if ((cusRet.BillAddress.Addr2 != null) && ((cusRet.BillAddress.Addr2.GetValue() != personFullName) && (cusRet.BillAddress.Addr2.GetValue() != Company)))
                            {
                                // Unlike the QBCustomer overload, choosing Addr2 as Line1 here
                                // leaves Line2 empty, and Addr3 is not used. Only the Addr3 and
                                // Addr4 branches pair a following line.
                                bAddr1 = cusRet.BillAddress.Addr2.GetValue();
                            }
                            else if (cusRet.BillAddress.Addr3 != null)
                            {
                                bAddr1 = cusRet.BillAddress.Addr3.GetValue();
                                if (cusRet.BillAddress.Addr4 != null)
                                {
                                    bAddr2 = cusRet.BillAddress.Addr4.GetValue();
                                }
                            }
                            else if (cusRet.BillAddress.Addr4 != null)
                            {
                                bAddr1 = cusRet.BillAddress.Addr4.GetValue();
                                if (cusRet.BillAddress.Addr5 != null)
                                {
                                    bAddr2 = cusRet.BillAddress.Addr5.GetValue();
                                }
                            }
                        }

                        result += "\"BillAddr\":{";
                        if (bAddr1 != "")
                            result += "\"Line1\":\"" + Escape(bAddr1) + "\",";
                        else
                            result += "\"Line1\":\"\",";
                        if (bAddr2 != "")
                            result += "\"Line2\":\"" + Escape(bAddr2) + "\",";
                        else
                            result += "\"Line2\":\"\",";

                        if (cusRet.BillAddress.City != null)
                            result += "\"City\":\"" + Escape(cusRet.BillAddress.City.GetValue()) + "\",";
                        else
                            result += "\"City\":\"\",";

                        if (cusRet.BillAddress.State != null)
                            result += "\"CountrySubDivisionCode\":\"" + Escape(cusRet.BillAddress.State.GetValue()) + "\",";
                        else
                            result += "\"CountrySubDivisionCode\":\"\",";

                        if (cusRet.BillAddress.PostalCode != null)
                            result += "\"PostalCode\":\"" + Escape(cusRet.BillAddress.PostalCode.GetValue()) + "\"";
                        else
                            result += "\"PostalCode\":\"\"";
                        result += "},";
                    }

                    if (cusRet.ShipAddress != null)
                    {
                        string sAddr1 = "";
                        string sAddr2 = "";

                        string Company = "";
                        // Company, the joined name and the address lines are lowercased for
                        // comparison only, as in the other overload's shipping block.
                        if (cusRet.CompanyName != null)
                            Company = cusRet.CompanyName.GetValue().ToLower();

                        string FirstName = "";
                        if (cusRet.FirstName != null)
                            FirstName = cusRet.FirstName.GetValue();

                        string LastName = "";
                        if (cusRet.LastName != null)
                            LastName = cusRet.LastName.GetValue();

                        string MiddleName = "";
                        if (cusRet.MiddleName != null)
                            MiddleName = cusRet.MiddleName.GetValue();

                        string personFullName = FirstName + " " + MiddleName + " " + LastName;
                        personFullName = personFullName.Replace("  ", " ").ToLower();

                        if ((cusRet.ShipAddress.Addr1 != null) && ((cusRet.ShipAddress.Addr1.GetValue().ToLower() != personFullName) && (cusRet.ShipAddress.Addr1.GetValue().ToLower() != Company)))
                        {
                            sAddr1 = cusRet.ShipAddress.Addr1.GetValue();

                            if ((cusRet.ShipAddress.Addr2 != null) && ((cusRet.ShipAddress.Addr2.GetValue().ToLower() != personFullName) && (cusRet.ShipAddress.Addr2.GetValue().ToLower() != Company)))
                            {
                                sAddr2 = cusRet.ShipAddress.Addr2.GetValue();
                            }
                            else if (cusRet.ShipAddress.Addr3 != null)
                            {
                                sAddr2 = cusRet.ShipAddress.Addr3.GetValue();
                            }
                            else if (cusRet.ShipAddress.Addr4 != null)
                            {
                                sAddr2 = cusRet.ShipAddress.Addr4.GetValue();
                            }
                        }
                        else
                        {
                            if ((cusRet.ShipAddress.Addr2 != null) && ((cusRet.ShipAddress.Addr2.GetValue().ToLower() != personFullName) && (cusRet.ShipAddress.Addr2.GetValue().ToLower() != Company)))
                            {
                                // As in this overload's billing block, choosing Addr2 as Line1
                                // leaves Line2 empty.
                                sAddr1 = cusRet.ShipAddress.Addr2.GetValue();
                            }
                            else if (cusRet.ShipAddress.Addr3 != null)
                            {
                                sAddr1 = cusRet.ShipAddress.Addr3.GetValue();
                                if (cusRet.ShipAddress.Addr4 != null)
                                {
                                    sAddr2 = cusRet.ShipAddress.Addr4.GetValue();
                                }
                            }
                            else if (cusRet.ShipAddress.Addr4 != null)
                            {
                                sAddr1 = cusRet.ShipAddress.Addr4.GetValue();
                                if (cusRet.ShipAddress.Addr5 != null)
                                {
                                    sAddr2 = cusRet.ShipAddress.Addr5.GetValue();
                                }
                            }
                        }

                        result += "\"ShipAddr\":{";
                        if (sAddr1 != "")
                            result += "\"Line1\":\"" + Escape(sAddr1) + "\",";
                        else
                            result += "\"Line1\":\"\",";
                        if (sAddr2 != "")
                            result += "\"Line2\":\"" + Escape(sAddr2) + "\",";
                        else
                            result += "\"Line2\":\"\",";

                        if (cusRet.ShipAddress.City != null)
                            result += "\"City\":\"" + Escape(cusRet.ShipAddress.City.GetValue()) + "\",";
                        else
                            result += "\"City\":\"\",";

                        if (cusRet.ShipAddress.State != null)
                            result += "\"CountrySubDivisionCode\":\"" + Escape(cusRet.ShipAddress.State.GetValue()) + "\",";
                        else
                            result += "\"CountrySubDivisionCode\":\"\",";

                        if (cusRet.ShipAddress.PostalCode != null)
                            result += "\"PostalCode\":\"" + Escape(cusRet.ShipAddress.PostalCode.GetValue()) + "\"";
                        else
                            result += "\"PostalCode\":\"\"";
                        result += "},";
                    }

                    // GivenName and FamilyName are filled from FirstName and LastName.
                    if (cusRet.FirstName != null)
                        result += "\"GivenName\":\"" + Escape(cusRet.FirstName.GetValue()) + "\",";
                    else
                        result += "\"GivenName\":\"\",";

                    if (cusRet.LastName != null)
                        result += "\"FamilyName\":\"" + Escape(cusRet.LastName.GetValue()) + "\",";
                    else
                        result += "\"FamilyName\":\"\",";

                    result += "\"FullyQualifiedName\":\"" + Escape(cusRet.FullName.GetValue()) + "\",";

                    if (cusRet.CompanyName != null)
                        result += "\"CompanyName\":\"" + Escape(cusRet.CompanyName.GetValue()) + "\",";
                    else
                        result += "\"CompanyName\":\"\",";

                    result += "\"DisplayName\":\"" + Escape(cusRet.Name.GetValue()) + "\",";

                    // The value from IsActive.GetValue() is turned into text with ToString and no
                    // lowercasing.
                    result += "\"Active\":\"" + cusRet.IsActive.GetValue().ToString() + "\",";

                    if (cusRet.Phone != null)
                    {
                        result += "\"PrimaryPhone\":{";
                        result += "\"FreeFormNumber\":\"" + Escape(cusRet.Phone.GetValue()) + "\"";
                        result += "},";
                    }
                    else
                    {
                        result += "\"PrimaryPhone\":{";
                        result += "\"FreeFormNumber\":\"\"";
                        result += "},";
                    }

                    if (cusRet.AltPhone != null)
                    {
                        result += "\"Mobile\":{";
                        result += "\"FreeFormNumber\":\"" + Escape(cusRet.AltPhone.GetValue()) + "\"";
                        result += "},";
                    }
                    else
                    {
                        result += "\"Mobile\":{";
                        result += "\"FreeFormNumber\":\"\"";
                        result += "},";
                    }

                    if (cusRet.Email != null)
                    {
                        result += "\"PrimaryEmailAddr\":{";
                        result += "\"Address\":\"" + Escape(cusRet.Email.GetValue()) + "\"";
                        result += "},";
                    }
                    else
                    {
                        result += "\"PrimaryEmailAddr\":{";
                        result += "\"Address\":\"\"";
                        result += "},";
                    }

                    if (cusRet.PreferredPaymentMethodRef != null)
                    {
                        // The payment method is sent as the FullName of the reference, not as its
                        // ListID.
                        result += "\"PreferredPaymentMethod\":\"" + Escape(cusRet.PreferredPaymentMethodRef.FullName.GetValue()) + "\",";
                    }
                    else
                    {
                        result += "\"PreferredPaymentMethod\":\"\",";
                    }

                    // IsJob depends only on whether ParentRef is present.
                    if (cusRet.ParentRef != null)
                    {
                        result += "\"IsJob\":\"true\"";
                    }
                    else
                    {
                        result += "\"IsJob\":\"false\"";
                    }
                }
                result += "}";

                result += "}";

                // The body is returned without being logged, unlike the other two converters.
                return result;
            }
            catch (Exception ex)
            {
                Log.Add(ex);
                return "";
            }
        }

        /// <summary>
        /// Builds the item body with the same key and token wrapper as the customer bodies, with an
        /// Item object as the last property. Returns "" after logging if any step throws.
        /// </summary>
        public static string ConvertItemtoJson(QBItem item, string key, string token)
        {
            try
            {
                string result = "{";

                result += "\"QBDKEY\":\"" + key + "\",";
                result += "\"QBDToken\":\"" + token + "\",";
                // As in the customer converter, this marks where the Item property starts, so the
                // log can leave out the key and token.
                int payloadStart = result.Length;

                result += "\"Item\":{";
                {
                    // Id, Price, Cost and QuantityOnHand are written with their default string
                    // form and without Escape, but still inside quotes, so the numbers travel as
                    // JSON strings.
                    result += "\"QBDId\":\"" + item.Id + "\",";
                    result += "\"Name\":\"" + Escape(item.Name) + "\",";
                    result += "\"Description\":\"" + Escape(item.Description) + "\",";
                    result += "\"PartNumber\":\"" + Escape(item.PartNumber) + "\",";
                    result += "\"Price\":\"" + item.Price + "\",";
                    result += "\"Cost\":\"" + item.Cost + "\",";
                    // The quantity is sent with its sign, so a negative on-hand quantity of -3
                    // goes out as "-3".
                    result += "\"QuantityOnHand\":\"" + item.QuantityOnHand + "\",";

                    // bool.ToString gives "True" or "False"; the ToLower makes this "true" or
                    // "false".
                    result += "\"IsInventory\":\"" + item.IsInventory.ToString().ToLower() + "\",";
                    // Only inventory items get a date. It is the local clock at the moment of
                    // conversion, in the current culture's default format, not a date read from
                    // the item. Other items get an empty InventoryDate, which is the last property
                    // and so has no comma.
                    if (item.IsInventory)
                        result += "\"InventoryDate\":\"" + DateTime.Now.ToString() + "\"";
                    else
                        result += "\"InventoryDate\":\"\"";

                }
                result += "}";

                result += "}";

                // Logs "{" and then the Item part, with no label in front, so the key and token
                // stay out of the log.
                Log.Add("{" + result.Substring(payloadStart));
                return result;
            }
            catch (Exception ex)
            {
                // The exception is logged and the empty string signals the failure to the caller.
                Log.Add(ex);
                return "";
            }
        }

        /// <summary>Text as it goes between the quotes of a JSON string, with quotes, backslashes and control characters escaped.</summary>
        private static string Escape(string text)
        {
            // JsonConvert.ToString returns the value as a full JSON string literal, including its
            // surrounding double quotes. The Substring drops the first and last character to keep
            // only what goes inside. Example: the text Say "hi" comes back as "Say \"hi\"", and
            // Escape returns Say \"hi\".
            string quoted = JsonConvert.ToString(text);
            return quoted.Substring(1, quoted.Length - 2);
        }
    }
}
