/*
 * Records a check in QuickBooks that refunds a credit memo. One check-add request is built from
 * the credit memo's customer, date, reference, memo, amount and receivables account. It is sent
 * through the shared session manager, and the first response's detail is returned as the new
 * check.
 */
using System;
using Logs;
using static QBHelpers.QBCommunication;
using QBFC13Lib;
using System.Linq;
using QBHelpers;


namespace QuickBooksSync {
    public class QBCheck {
        /// <summary>
        /// Returns the created check, or null with msg set to either the QuickBooks status message
        /// or the exception text. Exceptions are also logged.
        /// </summary>
        public static ICheckRet Add(ref string msg, QBCompany comp, ICreditMemoRet creditMemoRet) {
            try {
                IMsgSetRequest requestSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                // With roeContinue, a rejected request comes back as a response whose Detail is
                // null instead of throwing, which the null check below relies on.
                requestSet.Attributes.OnError = ENRqOnError.roeContinue;
                ICheckAdd p = requestSet.AppendCheckAddRq();
                // The check is drawn on the company's AccountDefaultLine, given as a ListID, while
                // the payee is matched by the credit memo's customer full name.
                p.AccountRef.ListID.SetValue(comp.AccountDefaultLine);
                p.PayeeEntityRef.FullName.SetValue(creditMemoRet.CustomerRef.FullName.GetValue());
                p.TxnDate.SetValue(creditMemoRet.TxnDate.GetValue());
                if (creditMemoRet.RefNumber != null && !string.IsNullOrEmpty(creditMemoRet.RefNumber.GetValue())) p.RefNumber.SetValue(creditMemoRet.RefNumber.GetValue());
                if (creditMemoRet.Memo != null && !string.IsNullOrEmpty(creditMemoRet.Memo.GetValue())) p.Memo.SetValue(creditMemoRet.Memo.GetValue());                
                IApplyCheckToTxnAdd apply = p.ApplyCheckToTxnAddList.Append();
                // Credit memo totals are made positive, so a total of -25.00 applies 25.00 to the
                // credit memo's TxnID.
                apply.Amount.SetValue(Math.Abs(creditMemoRet.TotalAmount.GetValue()));
                apply.TxnID.SetValue(creditMemoRet.TxnID.GetValue());
                IExpenseLineAdd line = p.ExpenseLineAddList.Append();
                // The expense line posts the same absolute amount to the credit memo's own
                // receivables account, so the check's lines equal what it applies.
                line.AccountRef.FullName.SetValue(creditMemoRet.ARAccountRef.FullName.GetValue());
                line.Amount.SetValue(Math.Abs(creditMemoRet.TotalAmount.GetValue()));
                IMsgSetResponse msgsetResponse = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestSet);
                // Only one request is in the set, so the response is at index 0; its Detail is
                // null when QuickBooks refused the check.
                ICheckRet retValue = (ICheckRet)msgsetResponse.ResponseList.GetAt(0).Detail;
                if (retValue != null) {
                    return retValue;
                } else {
                    msg = msgsetResponse.ResponseList.GetAt(0).StatusMessage;
                }
            } catch (Exception ex) {
                msg = ex.Message;
                Log.Add(ex);
            }
            return null;
        }
    }
}
