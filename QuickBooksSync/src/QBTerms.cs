/*
 * Loads the active terms into a lookup table and creates new standard terms. Each method sends its
 * own one-request message set through the shared session manager and reads the reply at index 0.
 * Exceptions are logged and give null.
 */
using System;
using System.Collections;
using Logs;
using static QBHelpers.QBCommunication;
using QBFC13Lib;

namespace QuickBooksSync {
    public class QBTerms {

        /// <summary>
        /// Only standard terms are collected; date-driven terms throw on StandardTermsRet and are
        /// skipped by the empty catch.
        /// </summary>
        public static Hashtable GetQBTerms() {
            try {
                IMsgSetRequest requestSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestSet.Attributes.OnError = ENRqOnError.roeContinue;

                ITermsQuery query = requestSet.AppendTermsQueryRq();
                query.ORListQuery.ListFilter.ActiveStatus.SetValue(ENActiveStatus.asActiveOnly);
                
                IMsgSetResponse msgsetResponse = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestSet);
                // Each list entry is an either/or holder that carries a standard term or a
                // date-driven term.
                IORTermsRetList responseList = (IORTermsRetList)msgsetResponse.ResponseList.GetAt(0).Detail;
                if (responseList != null) {
                    Hashtable h = new Hashtable();
                    for (int i = 0; i < responseList.Count; i++) {
                        try {
                            // For example, "Net 30" gets the key "net30" and the value "Net 30". A
                            // later term with the same key overwrites the earlier one.
                            h[responseList.GetAt(i).StandardTermsRet.Name.GetValue().ToLower().Replace(" ", "")] = responseList.GetAt(i).StandardTermsRet.Name.GetValue();
                        } catch { }
                    }
                    // An empty table comes back when the list held no standard terms, while null
                    // means the query failed.
                    return h;
                }
            } catch (Exception ex) {
                Log.Add(ex);
            }
            return null;
        }

        /// <summary>
        /// Every new term is created as a standard term due in one day, whatever its name implies.
        /// </summary>
        public static IStandardTermsRet Add(string TermName) {
            
            try {
                IMsgSetRequest requestSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestSet.Attributes.OnError = ENRqOnError.roeContinue;

                IStandardTermsAdd p = requestSet.AppendStandardTermsAddRq();
                // The name is sent as given. If QuickBooks rejects it, Detail is null and the
                // method returns null without logging anything, because only exceptions are
                // logged.
                p.Name.SetValue(TermName);
                p.StdDueDays.SetValue(1);

                IMsgSetResponse msgsetResponse = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestSet);
                IStandardTermsRet retValue = (IStandardTermsRet)msgsetResponse.ResponseList.GetAt(0).Detail;
                if (retValue != null) {
                    return retValue;
                }
            } catch (Exception ex) {
                Log.Add(ex);
            }
            return null;
        }
    }
}
