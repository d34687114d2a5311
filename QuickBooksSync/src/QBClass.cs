/*
 * Creates and lists QuickBooks classes through the shared session manager. Add sends a single
 * class-add request. GetAll returns the active classes as a Hashtable keyed by lower-cased name,
 * with the full name as the value.
 */
using System;
using System.Collections;
using Logs;
using QBFC13Lib;
using static QBHelpers.QBCommunication;

namespace QuickBooksSync {
    public class QBClass {

        /// <summary>
        /// Returns the new class, or null on rejection or exception; there is no message output,
        /// and only exceptions are logged.
        /// </summary>
        public static IClassRet Add(string name) {
            
            try {
                IMsgSetRequest requestSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestSet.Attributes.OnError = ENRqOnError.roeContinue;
                IClassAdd p = requestSet.AppendClassAddRq();
                p.Name.SetValue(name);
                
                IMsgSetResponse msgsetResponse = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestSet);
                IClassRet retValue = (IClassRet)msgsetResponse.ResponseList.GetAt(0).Detail;
                if (retValue != null) {
                    return retValue;
                }
            } catch (Exception ex) {
                Log.Add(ex);
            }
            return null;
        }


        public static Hashtable GetAll() {
            Hashtable h = new Hashtable();
            try {
                IMsgSetRequest requestSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestSet.Attributes.OnError = ENRqOnError.roeContinue;

                IClassQuery query = requestSet.AppendClassQueryRq();
                // Inactive classes are excluded, so they never appear in the table.
                query.ORListQuery.ListFilter.ActiveStatus.SetValue(ENActiveStatus.asActiveOnly);
                
                IMsgSetResponse msgsetResponse = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestSet);
                IClassRetList responseList = (IClassRetList)msgsetResponse.ResponseList.GetAt(0).Detail;
                if (responseList != null) {
                    for (int i = 0; i < responseList.Count; i++) {
                        // An entry that throws while being read is skipped silently, and the rest
                        // are still added.
                        try {
                            IClassRet responseItem = responseList.GetAt(i);
                            if (responseItem.Name != null) {
                                // The key is the lower-cased leaf Name, not FullName, so
                                // sub-classes sharing a leaf name under different parents
                                // overwrite each other and the last one read wins.
                                h[responseItem.Name.GetValue().ToLower()] = responseItem.FullName.GetValue();
                            }
                        } catch { }
                    }
                }
            } catch (Exception ex) {
                Log.Add(ex);
            }
            // On failure the table is returned empty, never null, so callers cannot tell "no
            // classes" from "query failed".
            return h;
        }
    }
}
