/*
 * Holds process-wide settings, display formats and shared lookup tables for the QuickBooks
 * integration, plus a few small helpers. GetCountryCode caches the QuickBooks country in
 * cQBCountry. When that cache is empty it works the country out from the open QBCommunication
 * session, so a session must already exist before the call. GetTime turns a schedule label into
 * minutes, IsAdministrator checks the current Windows user, and DropdownItem pairs display text
 * with a value for list controls.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Security.Principal;
using System.Windows.Forms;
using QBHelpers;
using QBFC13Lib;
using CactusControls;
using Logs;


namespace QuickBooksSync
{
    public class Constants
    {
        public const string cAPP_NAME = "ElroTix QuickBooks Integration";
        // The application name the program registers with QuickBooks.
        public const string cRealmName = cAPP_NAME;
        // The highest qbXML major version the program asks for.
        public const short maxQBXmlVersion = 12;

        public const string cOWNER_FIELDS = "{02935823-546C-4DDE-B061-C693099BE2AF}";
        public const string cDATE_FORMAT = "MM/dd/yyyy";
        /// <summary>
        /// Groups thousands and always shows two decimals, so 1234.5 formats as "1,234.50".
        /// </summary>
        public const string cDOUBLE_FORMAT = "###,##0.00";
        /// <summary>
        /// Same pattern with a literal dollar sign in front, so 1234.5 formats as "$1,234.50".
        /// </summary>
        public const string cCURRENCY_FORMAT = "$###,##0.00";
        public static string accesskey = "";
        public const bool cISTested = false;

        // config
        public static string cQBCountry = "US";
        public static Assembly cAssembly;
        /// <summary>
        /// These tables and flags are static, so every part of the program reads and writes the
        /// same instances.
        /// </summary>
        public static Hashtable HashMapping = new Hashtable();
        public static Hashtable HashSFCustomers = new Hashtable();
        public static Hashtable HashSFItems = new Hashtable();
        public static Hashtable HashQBTerms = new Hashtable();
        public static Hashtable HashQBClass = new Hashtable();
        public static Hashtable HashQBCurrencies = new Hashtable();
        public static Hashtable HashQBItemsSalesTax = new Hashtable();
        public static Hashtable HashQBSalesTaxCode = new Hashtable();
        public static Hashtable HashQBPaymentMethod = new Hashtable();
        public static Hashtable HashQBItemsDiscount = new Hashtable();
        public static bool IsMultiCurrency = false;
        public static bool IsUsingCustomerTaxCode = false;


        /// <summary>
        /// Returns the cached country when one is set. Otherwise it stores and returns a guess
        /// based on the qbXML version prefix, then replaces that guess with the country from a host
        /// query if the query succeeds.
        /// </summary>
        public static string GetCountryCode()
        {
            if (cQBCountry != "")
                return cQBCountry;

            QBFC13Lib.QBSessionManager oSessionMgr = QBCommunication.QBSessionManager;
            var XMLCount = oSessionMgr.QBXMLVersionsForSession.GetLength(0);
            // Takes the last entry of the session's supported qbXML versions and reads its country
            // prefix, so a value like "CA12.0" gives "CA".
            string qbXMLVersion = oSessionMgr.QBXMLVersionsForSession.GetValue(XMLCount - 1).ToString();
            if (qbXMLVersion.StartsWith("CA"))
            {
                cQBCountry = "CA";
            }
            else if (qbXMLVersion.StartsWith("UK"))
            {
                cQBCountry = "UK";
            }
            else
            {
                // defaults to US
                cQBCountry = "US";
            }

            IMsgSetRequest requestMsgSet = QBCommunication.QBSessionManager.CreateMsgSetRequest(cQBCountry, QBCommunication.QBXmlMajorVersion, QBCommunication.QBXmlMinorVersion);
            // roeContinue makes QuickBooks keep processing the request set after an error instead
            // of stopping.
            requestMsgSet.Attributes.OnError = ENRqOnError.roeContinue;

            requestMsgSet.AppendHostQueryRq();

            IMsgSetResponse responseMsgSet = QBCommunication.QBSessionManager.DoRequests(requestMsgSet);

            IResponse response = null;
            int statusCode = 0;
            try
            {
                response = responseMsgSet.ResponseList.GetAt(0);
                statusCode = response.StatusCode;
            }
            catch (Exception)
            {
                // If the response list can't be read, the prefix-based guess already stored in
                // cQBCountry is kept and returned.
                return cQBCountry;
            }

            if (statusCode == 0)
            {
                var HostQueryRs = response.Detail as IHostRet;
                // Overwrites the guess with the country the company file reports.
                cQBCountry = HostQueryRs.Country.GetValue();
                return cQBCountry;
            }
            else
                return cQBCountry;
        }

        /// <summary>
        /// Maps a schedule label to minutes, for example "Every 1 hour" gives 60. Any label not
        /// listed, including null, falls to the default of 10.
        /// </summary>
        public static int GetTime(string strEveryTime)
        {
            Int32 nEveryTime = 10;
            try
            {
                switch (strEveryTime)
                {
                    case "Every 5 minutes":
                        nEveryTime = 5;
                        break;
                    case "Every 10 minutes":
                        nEveryTime = 10;
                        break;
                    case "Every 15 minutes":
                        nEveryTime = 15;
                        break;
                    case "Every 30 minutes":
                        nEveryTime = 30;
                        break;
                    case "Every 1 hour":
                        nEveryTime = 60;
                        break;
                    default:
                        nEveryTime = 10;
                        break;
                }
            }
            catch
            {
            }
            return nEveryTime;
        }

        /// <summary>
        /// True only when the current Windows user holds the built-in Administrators role in the
        /// current token.
        /// </summary>
        public static bool IsAdministrator()
        {
            var identity = WindowsIdentity.GetCurrent();
            var principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }
    }

    public class DropdownItem
    {
        public string Text { get; set; }
        public object Value { get; set; }
        public override string ToString()
        {
            // List controls display Text, while Value carries the item's underlying data.
            return Text;
        }
    }

}
