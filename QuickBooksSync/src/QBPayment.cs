/*
 * Models a customer payment and records it in QuickBooks as a receive-payment transaction. Add
 * confirms the customer exists, checks each listed invoice against its QuickBooks copy and applies
 * the amounts. With no invoices it turns auto-apply off. It resolves the payment method through
 * the cached Constants.HashQBPaymentMethod table, creating a missing method, then sends one
 * request. On success it reports the new TxnID back through ServiceSync.UpdatePaymentQBID. Any
 * validation failure returns null with the reason in msg before anything is sent.
 */
using System;
using System.Collections.Generic;
using Logs;
using static QBHelpers.QBCommunication;
using QBFC13Lib;
using System.IO;
using System.Linq;
using QBHelpers;

namespace QuickBooksSync
{
    public class QBPayment
    {
        /// <summary>
        /// Passed with the new QuickBooks TxnID to ServiceSync.UpdatePaymentQBID once the payment
        /// is created.
        /// </summary>
        public string id { get; set; }
        public string RefNumber { get; set; }
        public DateTime Date { get; set; }
        public string PaymentMethod { get; set; }
        /// <summary>
        /// Not set by the constructor, so it stays null until assigned; Add only sends it when
        /// non-empty.
        /// </summary>
        public string Memo { get; set; }
        public string CustomerName { get; set; }
        public double TotalAmount { get; set; }
        /// <summary>
        /// Each entry's InvoiceNo names the QuickBooks invoice, and its TotalAmount is the share of
        /// this payment applied to that invoice.
        /// </summary>
        public List<QBInvoice> lstInvoice { get; set; } 
        
        public QBPayment()
        {
            this.id = "";
            this.RefNumber = "";
            // Add sends Date as given, so a payment left at this default carries DateTime.MinValue
            // as its transaction date.
            this.Date = DateTime.MinValue;
            this.PaymentMethod = "";
            this.CustomerName = "";
            this.TotalAmount = 0;
            this.lstInvoice = new List<QBInvoice>();
        }

        /// <summary>
        /// Returns the created payment or null. On success msg may still hold a non-fatal note,
        /// such as an empty payment method or an error appended from the sync callback.
        /// </summary>
        public IReceivePaymentRet Add(ref string msg, QBCompany comp)
        {
            try
            {
                IMsgSetRequest requestSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestSet.Attributes.OnError = ENRqOnError.roeContinue;
                IReceivePaymentAdd rp = requestSet.AppendReceivePaymentAddRq();
                string FullName = "";

                // Get Fully Name of Customer from QBD and check if it exists
                QBCustomer cClient = QBCustomer.Exist(ref msg, CustomerName, null, true);
                // A null customer with an empty msg means the customer was not found. A null
                // customer with msg set means the lookup itself failed, and its message is passed
                // on unchanged.
                if (cClient == null && msg == "")
                {
                    msg = "Cannot create payment. Customer \"" + this.CustomerName +  "\" does not exist in QuickBooks";
                    return null;
                }
                else if (cClient == null && msg != "")
                {
                    return null;
                }

                // The customer's FullName as QuickBooks holds it is used both for the request and
                // for matching invoice customers below.
                FullName = cClient.FullName;

                // 
                // Account Receivable used for Payment Deposit
                //
                string ARAccount = "";

                // Check if FullName is valid
                if (!string.IsNullOrEmpty(FullName))
                {
                    // Check if Payment belongs to any invoice
                    if (lstInvoice != null
                        && lstInvoice.Count > 0)
                    {
                        // The request is only sent after this loop, so a failure on any invoice
                        // aborts the whole payment and nothing is partly applied.
                        for (int z = 0; z < this.lstInvoice.Count; z++)
                        {
                            try
                            {
                                QBInvoice cQBInvoice = this.lstInvoice[z];
                                if (cQBInvoice != null)
                                {
                                    // Cleared per invoice so a message left by the customer lookup
                                    // or an earlier invoice does not persist.
                                    msg = "";

                                    // Check if invoice has a number
                                    if (!String.IsNullOrEmpty(cQBInvoice.InvoiceNo))
                                    {
                                        // Null means no invoice with this number exists in
                                        // QuickBooks.
                                        IInvoiceRet invoice = QBInvoice.Exist(ref msg, cQBInvoice.InvoiceNo);
                                        if (invoice != null)
                                        {
                                            // Chheck if invoice has remaining balance
                                            if (invoice.BalanceRemaining.GetValue() > 0)
                                            {
                                                // Accepts the customer itself or any job under it,
                                                // ignoring case and outer spaces. For example,
                                                // "Acme" matches "acme" and "Acme:Project 1", but
                                                // not "Acme Corp".
                                                if (invoice.CustomerRef.FullName.GetValue().ToLower().Trim() == FullName.ToLower().Trim() ||
                                                   invoice.CustomerRef.FullName.GetValue().ToLower().Trim().StartsWith(FullName.ToLower().Trim() + ":"))
                                                {
                                                    // The receivables account comes from the first
                                                    // matching invoice only; later invoices do not
                                                    // change it.
                                                    if (String.IsNullOrEmpty(ARAccount))
                                                        ARAccount = invoice.ARAccountRef.ListID.GetValue();
                                                    IAppliedToTxnAdd appliedToTxn = rp.ORApplyPayment.AppliedToTxnAddList.Append();
                                                    // The unrounded amount is compared with the balance,
                                                    // then rounded to two places when set. With a
                                                    // balance of 50.00, 49.999 passes and is applied as
                                                    // 50.00, while 50.001 is rejected.
                                                    if (cQBInvoice.TotalAmount <= invoice.BalanceRemaining.GetValue())
                                                    {
                                                        appliedToTxn.PaymentAmount.SetValue(Math.Round(cQBInvoice.TotalAmount, 2));
                                                    }
                                                    else
                                                    {
                                                        msg = "Cannot create payment. Payment amount greater than invoice #" + cQBInvoice.InvoiceNo + " balance.";
                                                        return null;
                                                    }
                                                    // The TxnID ties this applied amount to the invoice
                                                    // it pays.
                                                    appliedToTxn.TxnID.SetValue(invoice.TxnID.GetValue());
                                                }
                                                else
                                                {
                                                    msg = "Cannot create payment. Customer name from invoice #" + cQBInvoice.InvoiceNo + " is different.";
                                                    return null;
                                                }
                                            }
                                            else
                                            {
                                                msg = "Cannot create payment. Invoice #" + cQBInvoice.InvoiceNo + " is paid.";
                                                return null;
                                            }
                                        }
                                        else
                                        {
                                            msg = "Cannot create payment. Invoice #" + cQBInvoice.InvoiceNo + " does not exist in QuickBooks.";
                                            return null;
                                        }
                                    }
                                    else
                                    {
                                        // If there is not Invoice available then don't try to apply any payment.
                                        // Skip APPLY Payment, unless invoices are already applied: the two
                                        // are either/or, and setting auto-apply would drop them.
                                        if (rp.ORApplyPayment.AppliedToTxnAddList.Count == 0)
                                            rp.ORApplyPayment.IsAutoApply.SetValue(false);
                                    }
                                }
                            }
                            catch(Exception ex)
                            {
                                // Unlike the outer handler, an exception here is not logged; it
                                // only sets msg and stops.
                                msg = ex.Message;
                                return null;
                            }
                        }
                    }
                    else
                    {
                        // With no invoices the company's default receivables account is used if
                        // set; otherwise none is sent.
                        if (!String.IsNullOrEmpty(comp.ARAccount))
                            ARAccount = comp.ARAccount;
                        
                        // If there is not Invoice available then don't try to apply any payment.
                        // Skip APPLY Payment
                        rp.ORApplyPayment.IsAutoApply.SetValue(false);
                    }
                }
                else
                {
                    msg = "Cannot create payment. Customer is empty.";
                    return null;
                }

                // Set Customer
                rp.CustomerRef.FullName.SetValue(FullName);
                // Set Payment Date
                rp.TxnDate.SetValue(this.Date);
                // Set Payment Total Amount
                rp.TotalAmount.SetValue(this.TotalAmount);

                // Check if Payment has Ref Number
                if(!String.IsNullOrEmpty(RefNumber))
                    rp.RefNumber.SetValue(this.RefNumber);
                // Check if payment contains a memo
                if (!String.IsNullOrEmpty(Memo))
                    rp.Memo.SetValue(this.Memo);

                // Check if Payment has a Payment Method
                if (!string.IsNullOrEmpty(PaymentMethod) &&
                        Constants.HashQBPaymentMethod != null &&
                        Constants.HashQBPaymentMethod[this.PaymentMethod.ToLower().Replace(" ", "")] != null)
                {
                    // Keys are lower-cased with spaces removed, so "Credit Card" looks up
                    // "creditcard"; the stored value is the name QuickBooks uses.
                    rp.PaymentMethodRef.FullName.SetValue(
                        Constants.HashQBPaymentMethod[this.PaymentMethod.ToLower().Replace(" ", "")].ToString());
                }
                else if (!string.IsNullOrEmpty(PaymentMethod))
                {
                    // A method missing from the cached table is created on the fly and added to
                    // the table, so later payments that use it refer to it.
                    IPaymentMethodRet paymentMethodRet = QBPaymentMethod.Create(ref msg, PaymentMethod);
                    // If creation fails, msg keeps Create's status message and the payment is
                    // still sent without a method.
                    if (paymentMethodRet != null)
                    {
                        rp.PaymentMethodRef.FullName.SetValue(paymentMethodRet.Name.GetValue());
                        // Caching the new name under the normalized key lets later payments with
                        // this method skip creation.
                        Constants.HashQBPaymentMethod[this.PaymentMethod.ToLower().Replace(" ", "")] = paymentMethodRet.Name.GetValue();
                    }
                }
                else
                {
                    // An empty method is not fatal: the payment is still sent, and this message
                    // remains in msg even on success.
                    msg = "Payment Method is empty.";
                }
               
                // The receivables account is only set when one was found, leaving QuickBooks to
                // choose otherwise.
                if (!String.IsNullOrEmpty(ARAccount))
                    rp.ARAccountRef.ListID.SetValue(ARAccount);

                // Send Receive Payment Request
                IMsgSetResponse msgsetResponse = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestSet);

                // Get Response of Receive Payment
                IReceivePaymentRet retValue = (IReceivePaymentRet)msgsetResponse.ResponseList.GetAt(0).Detail;
                // A null Detail means QuickBooks rejected the payment; the rejection is logged and
                // returned in msg below.
                if (retValue != null)
                {
                    string error = "";
                    // The callback reports into its own error string, so a failed callback does
                    // not turn a created payment into a null result; the error is appended to msg
                    // on a new line.
                    ServiceSync.UpdatePaymentQBID(ref error, retValue.TxnID.GetValue(), this.id, this.RefNumber, 
                        comp.URL, comp.Key, comp.Token);
                    if (error != "") msg = msg + "\n" + error;

                    return retValue;
                }
                // The full request and response XML are logged together with the status message to
                // make the rejection traceable.
                Log.Add(requestSet.ToXMLString());
                Log.Add(msgsetResponse.ToXMLString());
                Log.Add(msgsetResponse.ResponseList.GetAt(0).StatusMessage);
                msg = msgsetResponse.ResponseList.GetAt(0).StatusMessage;
            }
            catch (Exception ex)
            {
                //Return Error Message
                msg = ex.Message;
                // Any exception, including one from the session manager or the callback, ends with
                // a null result and the exception text in msg.
                Log.Add(ex);
            }
            return null;
        }
    }
}
