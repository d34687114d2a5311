/*
 * Loads the active currencies into a lookup table and reports whether multi-currency is turned on
 * in the company preferences. Each method sends its own one-request message set through the shared
 * session manager and reads the reply at index 0. A failure is logged and yields null from
 * GetQBCurrency or false from CheckSetCurrency.
 */
using System;
using System.Collections;
using Logs;
using QBFC13Lib;
using static QBHelpers.QBCommunication;
 
namespace QuickBooksSync {
    public class QBCurrency {
        
        /// <summary>
        /// Each currency goes in under both its name and its code, so either can be looked up; for
        /// example "US Dollar" and "usd" both map to the name.
        /// </summary>
        public static Hashtable GetQBCurrency() {
            try {
                IMsgSetRequest requestSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestSet.Attributes.OnError = ENRqOnError.roeContinue;

                ICurrencyQuery query = requestSet.AppendCurrencyQueryRq();
                query.ORListQuery.ListFilter.ActiveStatus.SetValue(ENActiveStatus.asActiveOnly);

                IMsgSetResponse msgsetResponse = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestSet);
                ICurrencyRetList responseList = (ICurrencyRetList)msgsetResponse.ResponseList.GetAt(0).Detail;
                if (responseList != null) {
                    // The table is created only when a list came back. A null return therefore
                    // means the query failed, while an empty table means no entry could be read.
                    Hashtable h = new Hashtable();
                    for (int i = 0; i < responseList.Count; i++) {
                        // A bad entry is skipped quietly. If the name key was stored and reading
                        // the code then threw, only the name key stays for that currency.
                        try {
                            // Keys are lower-cased with spaces removed, and both keys hold the
                            // display name. For example, "Canadian Dollar" with code "CAD" gives
                            // keys "canadiandollar" and "cad", both mapping to "Canadian Dollar".
                            // A key repeated by a later currency overwrites the earlier value.
                            h[responseList.GetAt(i).Name.GetValue().ToLower().Replace(" ", "")] = responseList.GetAt(i).Name.GetValue();
                            h[responseList.GetAt(i).CurrencyCode.GetValue().ToLower().Replace(" ", "")] = responseList.GetAt(i).Name.GetValue();
                        } catch { }
                    }
                    return h;
                }
            } catch (Exception ex) {
                Log.Add(ex);
            }
            return null;
        }

        /// <summary>
        /// Returns false when multi-currency is off, unreported, or the query fails, so callers
        /// cannot tell these cases apart.
        /// </summary>
        public static bool CheckSetCurrency() {
            try {
                IMsgSetRequest requestSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestSet.Attributes.OnError = ENRqOnError.roeContinue;
                // The preferences query takes no filter. Only the multi-currency part of the
                // returned preferences is read.
                requestSet.AppendPreferencesQueryRq();
                
                IMsgSetResponse msgsetResponse = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestSet);
                IPreferencesRet retValue = (IPreferencesRet)msgsetResponse.ResponseList.GetAt(0).Detail;
                if (retValue != null) {
                    // If MultiCurrencyPreferences itself were null, the dereference would throw,
                    // be logged, and still give false.
                    if (retValue.MultiCurrencyPreferences.IsMultiCurrencyOn != null) {
                        return retValue.MultiCurrencyPreferences.IsMultiCurrencyOn.GetValue();
                    }
                }
            } catch (Exception ex) {
                Log.Add(ex);
            }
            return false;
        }
    }
}
