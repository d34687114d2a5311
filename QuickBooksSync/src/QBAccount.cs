/*
 * Reads the company's account list, inactive accounts included, and turns account type enum names
 * into display labels. GetAllAccounts builds a one-request message set on the shared session
 * manager, sends it and hands back the raw returned list. Any exception is logged and ends in
 * null. GetAccountType is a pure string switch that does not touch the session.
 */
using Logs;
using QBFC13Lib;
using static QBHelpers.QBCommunication;
using System;

namespace QuickBooksSync
{
    public class QBAccount
    {
        /// <summary>
        /// All accounts are included, inactive ones too, unlike the other queries, which return
        /// active items only.
        /// </summary>
        public static IAccountRetList GetAllAccounts()
        {
            try
            {
                IMsgSetRequest requestSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestSet.Attributes.OnError = ENRqOnError.roeContinue;

                IAccountQuery p = requestSet.AppendAccountQueryRq();
                p.ORAccountListQuery.AccountListFilter.ActiveStatus.SetValue(ENActiveStatus.asAll);
                
                IMsgSetResponse msgsetResponse = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestSet);
                // With one request in the set, its reply sits at index 0. When Detail is null the
                // method falls through to the same null return as an exception, so callers cannot
                // tell an empty or rejected query from a failure.
                IAccountRetList retValue = (IAccountRetList)msgsetResponse.ResponseList.GetAt(0).Detail;
                if (retValue != null)
                {
                    return retValue;
                }
            }
            catch (Exception ex)
            {
                Log.Add(ex);
            }
            return null;
        }

        /// <summary>
        /// Maps the enum's text name to a display label; any unlisted type gives an empty string.
        /// "FixedAsset" is the only label without a space.
        /// </summary>
        public static string GetAccountType(string type)
        {
            // Matching is exact and case-sensitive: "atBank" gives "Bank", but "atbank" or "Bank"
            // give "". A null type also reaches the default case and gives "".
            switch (type)
            {
                case "atBank":
                    return "Bank";
                case "atCostOfGoodsSold":
                    return "Cost Of Goods Sold";
                case "atCreditCard":
                    return "Credit Card";
                case "atEquity":
                    return "Equity";
                case "atExpense":
                    return "Expense";
                case "atFixedAsset":
                    return "FixedAsset";
                case "atIncome":
                    return "Income";
                case "atLongTermLiability":
                    return "Long Term Liability";
                case "atOtherAsset":
                    return "Other Asset";
                case "atOtherCurrentLiability":
                    return "Other Current Liability";
                case "atOtherExpense":
                    return "Other Expense";
                case "atOtherIncome":
                    return "Other Income";
                case "atOtherCurrentAsset":
                    return "Other Current Asset";
                case "atAccountsReceivable": 
                    return "Accounts Receivable";
                default:
                    return "";
            }
        }
    }
}
