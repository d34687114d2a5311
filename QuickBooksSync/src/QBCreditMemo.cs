/*
 * Reads and creates QuickBooks credit memos through QBFC message sets. GetCreditMemo queries
 * credit memos dated on or after a given day and stores each one's ship address in the caller's
 * hashtable, keyed by transaction ID. Add turns a payment record into a one-line credit memo for
 * an existing customer and reports the new transaction ID through ServiceSync. The credit memo
 * that Add returns is what Refund expects: Refund books a credit card refund for that memo's full
 * amount. Each method builds its own request set, sends it through the shared QBSessionManager and
 * reads only the first response; on failure it returns null, puts text in msg and logs the error.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using static QBHelpers.QBCommunication;
using QuickBooksSync;
using QBFC13Lib;
using System.Data.SqlClient;
using System.Net.Http;
using Newtonsoft.Json;

namespace QuickBooksSync
{
    public class QBCreditMemo
    {
        /// <summary>
        /// Errors are only logged, so after a failure hashTrans keeps whatever entries were written
        /// before it.
        /// </summary>
        public static void GetCreditMemo(DateTime fromDate, ref Hashtable hashTrans)
        {
            try
            {
                var requestMsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBHelpers.QBCommunication.QBXmlMajorVersion, QBHelpers.QBCommunication.QBXmlMinorVersion);
                requestMsgSet.Attributes.OnError = ENRqOnError.roeContinue;
                ICreditMemoQuery creditMemoRq = requestMsgSet.AppendCreditMemoQueryRq();
                // Only a start date is set, so every credit memo from fromDate onward is returned.
                creditMemoRq.ORTxnQuery.TxnFilter.ORDateRangeFilter.TxnDateRangeFilter.ORTxnDateRangeFilter.TxnDateFilter.FromTxnDate.SetValue(fromDate);
                IMsgSetResponse responseMsgSet = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestMsgSet);
                // Detail is null when the query found nothing or failed, which the next check
                // handles.
                ICreditMemoRetList CMResultRet = (ICreditMemoRetList)responseMsgSet.ResponseList.GetAt(0).Detail;
                if (CMResultRet != null && CMResultRet.Count > 0)
                {
                    for (int i = 0; i < CMResultRet.Count; i++)
                    {
                        // Credit memos without a ship address are skipped. The indexer overwrites
                        // an existing key instead of throwing, so a TxnID already in the table
                        // gets the newer address.
                        if (CMResultRet.GetAt(i).ShipAddress != null)
                            hashTrans[CMResultRet.GetAt(i).TxnID.GetValue()] = CMResultRet.GetAt(i).ShipAddress;
                    }
                }
            }
            catch (Exception ex)
            {
                Logs.Log.Add(ex);
            }
        }



        /// <summary>
        /// msg is both input and output: the customer check depends on it being empty unless an
        /// error was actually reported.
        /// </summary>
        public static ICreditMemoRet Add(ref string msg, QBCompany comp, QBPayment payment)
        {
            try
            {
                var requestMsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBHelpers.QBCommunication.QBXmlMajorVersion, QBHelpers.QBCommunication.QBXmlMinorVersion);
                requestMsgSet.Attributes.OnError = ENRqOnError.roeContinue;

                ICreditMemoAdd CreditMemoAddRq = requestMsgSet.AppendCreditMemoAddRq();

                string nameCustomer = "";
                // A null customer with msg still empty means the customer was not found. A null
                // customer with msg set means the lookup itself failed and msg already explains
                // why.
                var customer = QBCustomer.Exist(ref msg, payment.CustomerName, null, true);
                if (customer == null && msg == "")
                {
                    msg = "Cannot create payment. Customer \"" + payment.CustomerName + "\" does not exist in QuickBooks";
                    return null;
                }
                else if (customer == null && msg != "")
                {
                    return null;
                }
                else
                {
                    nameCustomer = customer.FullName;
                }
                
                // Uses the FullName stored in QuickBooks, not the name typed on the payment.
                CreditMemoAddRq.CustomerRef.FullName.SetValue(nameCustomer);
                CreditMemoAddRq.TxnDate.SetValue(payment.Date);
                if (!string.IsNullOrEmpty(payment.RefNumber)) CreditMemoAddRq.RefNumber.SetValue(payment.RefNumber);
                if (!string.IsNullOrEmpty(payment.Memo)) CreditMemoAddRq.Memo.SetValue(payment.Memo);

                var itemAdd = CreditMemoAddRq.ORCreditMemoLineAddList.Append();
                itemAdd.CreditMemoLineAdd.ItemRef.ListID.SetValue(comp.ItemDefaultLine);
                // The line amount is the absolute value of the total, so a payment of -25.50 gives
                // a 25.50 line.
                itemAdd.CreditMemoLineAdd.Amount.SetValue(Math.Abs(payment.TotalAmount));
                // NonTaxable holds a sales tax code ListID. When it is empty, the tax code is
                // referenced by the name "Non" instead.
                if (comp.NonTaxable != "")
                {
                    itemAdd.CreditMemoLineAdd.SalesTaxCodeRef.ListID.SetValue(comp.NonTaxable);
                }
                else 
                {
                    itemAdd.CreditMemoLineAdd.SalesTaxCodeRef.FullName.SetValue("Non");
                }

                IMsgSetResponse responseMsgSet = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestMsgSet);

                ICreditMemoRet cmRet = (ICreditMemoRet)responseMsgSet.ResponseList.GetAt(0).Detail;
                if (cmRet != null)
                {
                    // The credit memo is returned even if this sync call writes an error into msg.
                    ServiceSync.UpdatePaymentQBID(ref msg, cmRet.TxnID.GetValue(), payment.id, payment.RefNumber, comp.URL, comp.Key, comp.Token);
                    return cmRet;
                }
                else
                {
                    msg = responseMsgSet.ResponseList.GetAt(0).StatusMessage;
                }

            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Logs.Log.Add(ex);
            }

            return null;
        }

        /// <summary>
        /// Copies the AR account, customer, date, reference and memo from the credit memo.
        /// paymentMethod must be a payment method FullName.
        /// </summary>
        public static IARRefundCreditCardRet Refund(ref string msg, QBCompany comp, ICreditMemoRet creditMemoRet, string paymentMethod)
        {
            try
            {
                var requestMsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBHelpers.QBCommunication.QBXmlMajorVersion, QBHelpers.QBCommunication.QBXmlMinorVersion);
                requestMsgSet.Attributes.OnError = ENRqOnError.roeContinue;

                IARRefundCreditCardAdd ARRefundCreditCardAddRq = requestMsgSet.AppendARRefundCreditCardAddRq();

                ARRefundCreditCardAddRq.ARAccountRef.FullName.SetValue(creditMemoRet.ARAccountRef.FullName.GetValue());
                ARRefundCreditCardAddRq.CustomerRef.FullName.SetValue(creditMemoRet.CustomerRef.FullName.GetValue());
                ARRefundCreditCardAddRq.TxnDate.SetValue(creditMemoRet.TxnDate.GetValue());
                ARRefundCreditCardAddRq.PaymentMethodRef.FullName.SetValue(paymentMethod);
                  

                // RefNumber and Memo are optional on the returned credit memo, so they are checked
                // for null before GetValue is called.
                if (creditMemoRet.RefNumber != null && !string.IsNullOrEmpty(creditMemoRet.RefNumber.GetValue())) ARRefundCreditCardAddRq.RefNumber.SetValue(creditMemoRet.RefNumber.GetValue());
                if (creditMemoRet.Memo != null && !string.IsNullOrEmpty(creditMemoRet.Memo.GetValue())) ARRefundCreditCardAddRq.Memo.SetValue(creditMemoRet.Memo.GetValue());

                IRefundAppliedToTxnAdd RefundAppliedToTxnAdd = ARRefundCreditCardAddRq.RefundAppliedToTxnAddList.Append();

                // Refunds the whole credit memo. A memo totaling 40.00 gives a 40.00 refund
                // applied to its TxnID.
                RefundAppliedToTxnAdd.RefundAmount.SetValue(Math.Abs(creditMemoRet.TotalAmount.GetValue()));
                RefundAppliedToTxnAdd.TxnID.SetValue(creditMemoRet.TxnID.GetValue());

                IMsgSetResponse responseMsgSet = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestMsgSet);

                // A null Detail means the add failed, and the response status message is passed
                // back in msg.
                IARRefundCreditCardRet refundRet = (IARRefundCreditCardRet)responseMsgSet.ResponseList.GetAt(0).Detail;
                if (refundRet != null)
                {
                    return refundRet;
                }
                else
                {
                    msg = responseMsgSet.ResponseList.GetAt(0).StatusMessage;
                }

            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Logs.Log.Add(ex);
            }

            return null;
        }

    }
}
