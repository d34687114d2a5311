/*
 * Reads and creates QuickBooks payment methods through the shared session manager.
 * GetPaymentMethods builds a Hashtable of active methods keyed by the same lower-cased, space-free
 * form that QBPayment.Add uses for lookups. Create adds one method by name and returns it,
 * reporting the outcome in msgResult.
 */
using System;
using System.Collections;
using Logs;
using QBFC13Lib;
using static QBHelpers.QBCommunication;

namespace QuickBooksSync
{
    public class QBPaymentMethod
    {
        
        /// <summary>
        /// Returns null when the query fails or returns no list, not an empty table.
        /// </summary>
        public static Hashtable GetPaymentMethods() 
        {
            try
            {
                IMsgSetRequest requestSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestSet.Attributes.OnError = ENRqOnError.roeContinue;
                IPaymentMethodQuery query = requestSet.AppendPaymentMethodQueryRq();
                query.ORPaymentMethodListQuery.PaymentMethodListFilter.ActiveStatus.SetValue(ENActiveStatus.asActiveOnly);

                IMsgSetResponse msgsetResponse = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestSet);
                IPaymentMethodRetList responseList = (IPaymentMethodRetList)msgsetResponse.ResponseList.GetAt(0).Detail;
                if (responseList != null)
                {
                    Hashtable h = new Hashtable();
                    for (int i = 0; i < responseList.Count; i++)
                    {
                        try
                        {
                            // Keys drop case and spaces, so "Credit Card" becomes "creditcard".
                            // Names that differ only in case or spacing share a key, and the last
                            // one read wins.
                            h[responseList.GetAt(i).Name.GetValue().ToLower().Replace(" ", "")] = 
                                responseList.GetAt(i).Name.GetValue();
                        }
                        catch (Exception ex)
                        {
                            // An entry that cannot be read is logged and skipped, and the rest of
                            // the list is kept.
                            Log.Add(ex);
                        }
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
        /// On success msgResult is cleared; on rejection it holds the QuickBooks status message; on
        /// exception it holds the exception text. A null return means failure.
        /// </summary>
        public static IPaymentMethodRet Create(ref string msgResult, string name)
        {
            try
            {
                IMsgSetRequest requestSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestSet.Attributes.OnError = ENRqOnError.roeContinue;
                IPaymentMethodAdd paymentMethod = requestSet.AppendPaymentMethodAddRq();
                 
                paymentMethod.Name.SetValue(name);
                // Every method created here gets the type pmtOther, whatever its name suggests.
                paymentMethod.PaymentMethodType.SetValue(ENPaymentMethodType.pmtOther);

                IMsgSetResponse msgsetResponse = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestSet);
                IPaymentMethodRet retValue = (IPaymentMethodRet)msgsetResponse.ResponseList.GetAt(0).Detail;
                if (retValue != null)
                {
                    msgResult = "";         
                    return retValue;
                }
                msgResult = msgsetResponse.ResponseList.GetAt(0).StatusMessage;
            }
            catch (Exception ex)
            {
                msgResult = ex.Message;
                Log.Add(ex);
            }
            return null;
        }
    }
}
