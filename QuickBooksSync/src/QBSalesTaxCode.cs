/*
 * Reads the active sales tax codes, either as the raw returned list or as a name lookup table, and
 * creates new taxable codes. Each method sends its own one-request message set through the shared
 * session manager and reads the reply at index 0. GetSalesTaxCodes and GetTaxCodes send the same
 * query and differ only in what they return; GetTaxCodes also logs each name it loads. Failures
 * are logged and give null. Add also fills msgErr, except when the length check refuses the name.
 */
using System;
using System.Collections;
using Logs;
using QBFC13Lib;
using static QBHelpers.QBCommunication;

namespace QuickBooksSync
{
    public class QBSalesTaxCode
    {
    
        /// <summary>
        /// Returns the raw list, or null on failure.
        /// </summary>
        public static ISalesTaxCodeRetList GetSalesTaxCodes() 
        {
            try
            {
                IMsgSetRequest requestSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestSet.Attributes.OnError = ENRqOnError.roeContinue;
                ISalesTaxCodeQuery query = requestSet.AppendSalesTaxCodeQueryRq();
                // Inactive codes are filtered out, so a code that exists only as inactive looks
                // missing to anything that uses these results.
                query.ORListQuery.ListFilter.ActiveStatus.SetValue(ENActiveStatus.asActiveOnly);

                IMsgSetResponse msgsetResponse = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestSet);
                ISalesTaxCodeRetList responseList = (ISalesTaxCodeRetList)msgsetResponse.ResponseList.GetAt(0).Detail;
                if (responseList != null)
                {
                    return responseList;
                }
            }
            catch (Exception ex)
            {
                Log.Add(ex);
            }
            return null;
        }

        /// <summary>
        /// Keys are built with spaces removed before lower-casing, which gives the same result as
        /// the order used in the other lookup tables.
        /// </summary>
        public static Hashtable GetTaxCodes()
        {
            try
            {
                // This entry is written before any request, so the log records each load attempt
                // even when it fails.
                Log.Add("GetTaxCodes()");
                Hashtable h = new Hashtable();
                IMsgSetRequest requestSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestSet.Attributes.OnError = ENRqOnError.roeContinue;
                ISalesTaxCodeQuery query = requestSet.AppendSalesTaxCodeQueryRq();
                query.ORListQuery.ListFilter.ActiveStatus.SetValue(ENActiveStatus.asActiveOnly);

                IMsgSetResponse msgsetResponse = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestSet);
                ISalesTaxCodeRetList responseList = (ISalesTaxCodeRetList)msgsetResponse.ResponseList.GetAt(0).Detail;
                if (responseList != null)
                {
                    // There is no per-item guard here, so one bad entry discards the whole table
                    // through the outer catch.
                    for (int i = 0; i < responseList.Count; i++)
                    {
                        // The name is logged before it is stored. The "Loaded tax" lines therefore
                        // show which entries went in before a failure. An entry whose Name is null
                        // throws here and reaches the outer catch.
                        Log.Add("Loaded tax [" + responseList.GetAt(i).Name.GetValue() + "]");
                        // For example, a code named "G S T" gets the key "gst" and the value "G S
                        // T". A later code whose key collides overwrites the earlier value.
                        h[responseList.GetAt(i).Name.GetValue().Replace(" ", "").ToLower()] = responseList.GetAt(i).Name.GetValue();
                    }
                    return h;
                }
            }
            catch (Exception ex)
            {
                Log.Add(ex);
            }
            return null;
        }

        /// <summary>
        /// Names longer than three characters return null without setting msgErr, so callers see no
        /// reason for the failure.
        /// </summary>
        public static ISalesTaxCodeRet Add(ref string msgErr, string Name) 
        {
            try {
                // A four-character name such as "ABCD" returns null before any request is built. A
                // null Name throws here instead, so msgErr gets the exception text.
                if (Name.Length > 3) return null;

                IMsgSetRequest requestSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestSet.Attributes.OnError = ENRqOnError.roeContinue;
                ISalesTaxCodeAdd taxCode = requestSet.AppendSalesTaxCodeAddRq();
                // The name is sent exactly as given, with no trimming or case change.
                taxCode.Name.SetValue(Name);
                // New codes are always created as taxable.
                taxCode.IsTaxable.SetValue(true);                
                
                IMsgSetResponse msgsetResponse = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestSet);
                ISalesTaxCodeRet retValue = (ISalesTaxCodeRet)msgsetResponse.ResponseList.GetAt(0).Detail;
                if (retValue != null)
                {                    
                    return retValue;
                }                

                // On rejection, the request XML and the status are logged before msgErr is set,
                // which helps show which name was refused.
                Log.Add(requestSet.ToXMLString());
                Log.Add(msgsetResponse.ResponseList.GetAt(0).StatusMessage);
                msgErr = msgsetResponse.ResponseList.GetAt(0).StatusMessage;

            }
            catch(Exception ex)
            {
                msgErr = ex.Message;
                Log.Add(ex);
            }
            return null;
        }
    }
}
