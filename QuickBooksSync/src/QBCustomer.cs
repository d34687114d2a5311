/*
 * Models one QuickBooks customer and moves it between the program and the company file over two
 * channels. Adds, modifies, note reads and the preference check use QBFC request sets sent through
 * QBSessionManager. Lookups and bulk loads use raw qbXML through QbXml.Api. Add and Update first
 * resolve any parent customer: they look it up with Exist, create it with AddParent when absent,
 * then send one request built from the properties. Failures are caught and logged, and reach the
 * caller as a null return plus a message in the ref string, except in UpdateAddress and the bulk
 * loaders, which only log.
 */
using System;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using QBFC13Lib;
using Logs;
using static QBHelpers.QBCommunication;
using QbXml;
using QuickBooksSync;
using System.Globalization;

namespace QuickBooksSync
{
    /// <summary>
    /// Callers fill the properties and call Add or Update, or get instances back from Load, Exist
    /// and GetQBCustomers, which fill them from CustomerRet XML.
    /// </summary>
    public class QBCustomer
    {
        public string ID { get; set; }

        /// <summary>
        /// Set by deserializeCustomer to true when the record carries a SalesTaxCodeRef ListID. Add
        /// and Update never read it.
        /// </summary>
        public bool Taxable { get; set; }

        /// <summary>
        /// Add and Update skip it when it is empty or equals "false" in any letter case. Otherwise
        /// it goes to ItemSalesTaxRef when Constants.cQBCountry is "US" and to SalesTaxCodeRef
        /// elsewhere. deserializeCustomer fills it from SalesTaxCodeRef only.
        /// </summary>
        public string SalesTaxName { get; set; }

        /// <summary>
        /// When true and ParentCustomerName is non-empty, Add and Update look up that parent and
        /// create it if it is missing, before building their request.
        /// </summary>
        public bool BillWithParent { get; set; }

        public string ParentCustomerName { get; set; }

        /// <summary>
        /// Used as the ParentRef ListID when FullyQualifiedName has no "Parent:" prefix. Add and
        /// Update overwrite it once they resolve the parent named by ParentCustomerName.
        /// </summary>
        public string ParentListID { get; set; }

        public string GivenName { get; set; }

        public string FamilyName { get; set; }

        /// <summary>
        /// Not set by the constructor, so it stays null unless assigned. Add and Update split it on
        /// ':' into a parent prefix and the name to send. Add sends no Name when it is null.
        /// </summary>
        public string FullyQualifiedName { get; set; }

        public string PreferredPaymentMethod { get; set; }

        /// <summary>
        /// Used only when Constants.IsMultiCurrency is true, as a key into
        /// Constants.HashQBCurrencies after lowercasing and removing spaces.
        /// </summary>
        public string Currency { get; set; }

        /// <summary>
        /// Update sends it to choose the record to modify, so it must come from a loaded customer.
        /// </summary>
        public string ListID { get; set; }

        /// <summary>
        /// Update sends this as the customer name. Add ignores it and takes the name from
        /// FullyQualifiedName instead.
        /// </summary>
        public string Name { get; set; }

        public string CompanyName { get; set; }

        public string Phone { get; set; }

        public string AltPhone { get; set; }

        public string Email { get; set; }

        public QBAddress BillAddress { get; set; }

        public QBAddress ShipAddress { get; set; }

        /// <summary>
        /// Sent with ListID by Update. QuickBooks rejects a modify whose EditSequence no longer
        /// matches the stored record, so it must come from a recent load.
        /// </summary>
        public string EditSequence { get; set; }

        public string FullName { get; set; }

        public string MiddleName { get; set; }

        /// <summary>
        /// Stays DateTime.MinValue unless the XML has TimeModified. GetQBCustomers compares it with
        /// the last sync date.
        /// </summary>
        public DateTime TimeModified { get; set; }

        public int Sublevel { get; set; }

        /// <summary>
        /// Defaults to true, and deserializeCustomer sets it false only when an IsActive element is
        /// present and parses as false.
        /// </summary>
        public bool IsActive { get; set; }

        public bool IsJob { get; set; }

        /// <summary>
        /// Strings start as "" because Add and Update test many of them with != "". The addresses
        /// start non-null because Add and Update concatenate their lines. FullyQualifiedName is
        /// left null.
        /// </summary>
        public QBCustomer()
        {
            ID = "";
            Taxable = false;
            SalesTaxName = "";
            BillWithParent = false;
            ParentCustomerName = "";
            ParentListID = "";
            GivenName = "";
            FamilyName = "";
            PreferredPaymentMethod = "";
            Currency = "";
            ListID = "";
            Name = "";
            CompanyName = "";
            Phone = "";
            AltPhone = "";
            Email = "";
            EditSequence = "";
            BillAddress = new QBAddress();
            ShipAddress = new QBAddress();
            FullName = "";
            MiddleName = "";
            TimeModified = DateTime.MinValue;
            Sublevel = 0;
            IsActive = true;
            IsJob = false;
        }

        /// <summary>
        /// Creates a customer holding only a name and an optional parent full name, and returns the
        /// new record or null. msgResult is set only when an exception is thrown, not when
        /// QuickBooks reports a failure status.
        /// </summary>
        private ICustomerRet AddParent(ref string msgResult, string parentName, string cusName)
        {
            try
            {
                IMsgSetRequest requestMsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                // roeContinue keeps processing after an error, so a failure comes back as a status
                // on the first response instead of stopping the set.
                requestMsgSet.Attributes.OnError = ENRqOnError.roeContinue;

                ICustomerAdd requestAdd = requestMsgSet.AppendCustomerAddRq();
                // An empty parentName leaves ParentRef unset, which creates a top-level customer.
                if (!string.IsNullOrEmpty(parentName)) requestAdd.ParentRef.FullName.SetValue(parentName);
                requestAdd.Name.SetValue(cusName);

                IMsgSetResponse responseMsgSet = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestMsgSet);

                // The set holds one request, so entry 0 is its response. Detail is null when the
                // add failed.
                ICustomerRet retObj = (ICustomerRet)responseMsgSet.ResponseList.GetAt(0).Detail;
                if (retObj != null)
                {
                    return retObj;
                }
                else
                {
                    // On failure the request XML and status message are logged, but msgResult is
                    // left as the caller passed it.
                    Log.Add(requestMsgSet.ToXMLString());
                    Log.Add(responseMsgSet.ResponseList.GetAt(0).StatusMessage);
                }
            }
            catch (Exception ex)
            {
                msgResult = ex.Message;
                Log.Add(ex);
            }

            return null;
        }

        /// <summary>
        /// Creates a top-level customer from a name alone. On a failed status, unlike AddParent,
        /// the status message is copied to msgResult. A null or empty name leaves Name unset in the
        /// request.
        /// </summary>
        public static ICustomerRet Add(ref string msgResult, string customerName)
        {
            try
            {
                IMsgSetRequest requestMsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestMsgSet.Attributes.OnError = ENRqOnError.roeContinue;

                ICustomerAdd requestAdd = requestMsgSet.AppendCustomerAddRq();

                if (!string.IsNullOrEmpty(customerName)) requestAdd.Name.SetValue(customerName);

                IMsgSetResponse responseMsgSet = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestMsgSet);

                ICustomerRet retObj = (ICustomerRet)responseMsgSet.ResponseList.GetAt(0).Detail;
                if (retObj != null)
                {
                    return retObj;
                }
                else
                {
                    Log.Add(requestMsgSet.ToXMLString());
                    Log.Add(responseMsgSet.ResponseList.GetAt(0).StatusMessage);

                    msgResult = responseMsgSet.ResponseList.GetAt(0).StatusMessage;
                }
            }
            catch (Exception ex)
            {
                msgResult = ex.Message;
                Log.Add(ex);
            }

            return null;
        }

        /// <summary>
        /// Creates this customer in QuickBooks and returns the stored record, or null with
        /// msgResult explaining why. It resolves up to two parents first: the explicit
        /// ParentCustomerName when BillWithParent is set, then any prefix in FullyQualifiedName.
        /// Only non-empty properties are copied into the CustomerAdd.
        /// </summary>
        public ICustomerRet Add(ref string msgResult)
        {
            try
            {
                // loadIdOnly true makes Exist return only ListID, Name, FullName and EditSequence,
                // which is all that is needed to reference the parent.
                if (BillWithParent && ParentCustomerName != "")
                {
                    QBCustomer parent = QBCustomer.Exist(ref msgResult, ParentCustomerName, null, true);
                    // Exist clears msg before its name query, so an empty msgResult with a null
                    // result means "not found". A non-empty one means an exception inside Exist.
                    if (parent == null && msgResult == "")
                    {
                        // The parent is created at top level. Its returned FullName and ListID
                        // replace the local values so the later ParentRef uses what QuickBooks
                        // stored.
                        ICustomerRet parentRet = AddParent(ref msgResult, "", ParentCustomerName);
                        if (parentRet == null)
                        {
                            return null;
                        }
                        else
                        {
                            ParentListID = parentRet.ListID.GetValue();
                            ParentCustomerName = parentRet.FullName.GetValue();
                        }
                    }
                    else
                    {
                        // This branch runs both when the parent was found and when the lookup
                        // failed. The message check separates the two before parent is
                        // dereferenced.
                        if (msgResult != "")
                        {
                            msgResult = "Cannot create new Customer by \n." + msgResult;
                            return null;
                        }
                        ParentListID = parent.ListID;
                        ParentCustomerName = parent.FullName;
                    }
                }

                //sub
                string parentName = "";
                // Example: "Acme:Job1" gives parentName "Acme" and subName "Job1". Only the first
                // two segments are read, so "A:B:C" gives parentName "A" and subName "B". Without
                // a colon the whole value is the name and no prefix parent is used.
                string parentListID = "";
                string subName = "";
                if (FullyQualifiedName != null && FullyQualifiedName.Contains(":"))
                {
                    string[] ar = FullyQualifiedName.Split(':');
                    parentName = ar[0];
                    subName = ar[1];
                }
                else subName = FullyQualifiedName;

                IMsgSetRequest requestMsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestMsgSet.Attributes.OnError = ENRqOnError.roeContinue;

                // The prefix parent is created under ParentCustomerName, so with BillWithParent
                // true, ParentCustomerName "Holding" and FullyQualifiedName "Acme:Job1", a missing
                // Acme is created as a child of Holding. Here msgResult is not checked, so a
                // lookup exception also leads to a create attempt.
                if (parentName != "")
                {
                    //check if this parent is existing
                    QBCustomer parent = QBCustomer.Exist(ref msgResult, parentName, null, true);
                    if (parent == null)
                    {
                        ICustomerRet parentRet = AddParent(ref msgResult, ParentCustomerName, parentName);
                        if (parentRet == null)
                        {
                            return null;
                        }
                        else
                        {
                            parentListID = parentRet.ListID.GetValue();
                            parentName = parentRet.FullName.GetValue();
                        }
                    }
                    else
                    {
                        parentListID = parent.ListID;
                        parentName = parent.FullName;
                    }
                }

                ICustomerAdd requestAdd = requestMsgSet.AppendCustomerAddRq();
                // A parent taken from the name prefix wins over ParentListID. With neither, the
                // customer is created at top level.
                if (parentListID != "") requestAdd.ParentRef.ListID.SetValue(parentListID);
                else if (ParentListID != "") requestAdd.ParentRef.ListID.SetValue(ParentListID);

                // Empty or null properties are skipped, so QuickBooks keeps its own defaults for
                // them.
                if (!string.IsNullOrEmpty(subName)) requestAdd.Name.SetValue(subName);
                if (!string.IsNullOrEmpty(GivenName)) requestAdd.FirstName.SetValue(GivenName);
                if (!string.IsNullOrEmpty(FamilyName)) requestAdd.LastName.SetValue(FamilyName);
                if (!string.IsNullOrEmpty(AltPhone)) requestAdd.AltPhone.SetValue(AltPhone);
                if (!string.IsNullOrEmpty(Phone)) requestAdd.Phone.SetValue(Phone);
                if (!string.IsNullOrEmpty(Email)) requestAdd.Email.SetValue(Email);
                if (!String.IsNullOrEmpty(Currency) && Constants.IsMultiCurrency)
                {
                    // Example: Currency "Canadian Dollar" is looked up as "canadiandollar". A
                    // Hashtable gives null for a missing key, so an unknown currency or a null
                    // table leaves CurrencyRef unset without error.
                    if (Constants.HashQBCurrencies != null && Constants.HashQBCurrencies[Currency.ToLower().Replace(" ", "")] != null)
                    {
                        requestAdd.CurrencyRef.FullName.SetValue(Constants.HashQBCurrencies[Currency.ToLower().Replace(" ", "")].ToString());
                    }
                }
                if (!string.IsNullOrEmpty(CompanyName)) requestAdd.CompanyName.SetValue(CompanyName);
                // Unlike Update, the tax name is not checked against the cached sales tax tables
                // here. An unknown name surfaces as a failed status from QuickBooks.
                if (!string.IsNullOrEmpty(SalesTaxName) && SalesTaxName.ToLower() != "false")
                {
                    if (Constants.cQBCountry == "US")
                    {
                        Log.Add("Country is US");
                        requestAdd.ItemSalesTaxRef.FullName.SetValue(SalesTaxName);
                    }
                    else
                    {
                        Log.Add("Set sales tax name [" + SalesTaxName + "]");
                        requestAdd.SalesTaxCodeRef.FullName.SetValue(SalesTaxName);
                    }
                }
                else
                {
                    Log.Add("No customer tax code");
                }

                // The four lines are joined with '|' and split again so empty lines are skipped
                // and the later lines move up, since k advances only on a non-empty piece.
                // Example: Addr1 "", Addr2 "12 Main St", Addr3 "", Addr4 "Suite 4" sends Addr1 "12
                // Main St" and Addr2 "Suite 4". A '|' inside a line splits it into two lines, and
                // pieces past the fourth are not sent. BillAddress must be non-null, and
                // deserializeCustomer can leave it null.
                string Addr = (BillAddress.Addr1 + "|" + BillAddress.Addr2 + "|" + BillAddress.Addr3 + "|" + BillAddress.Addr4);
                string[] ss = Addr.Split('|');

                // Split always returns at least one element, so this test is always true and the
                // loop decides what is sent.
                if (ss != null && ss.Length > 0)
                {
                    int k = 1;
                    foreach (string s in ss)
                    {
                        if (s != "")
                        {
                            if (k == 1) requestAdd.BillAddress.Addr1.SetValue(s);
                            else if (k == 2) requestAdd.BillAddress.Addr2.SetValue(s);
                            else if (k == 3) requestAdd.BillAddress.Addr3.SetValue(s);
                            else if (k == 4) requestAdd.BillAddress.Addr4.SetValue(s);
                            k++;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(BillAddress.City)) requestAdd.BillAddress.City.SetValue(BillAddress.City);
                if (!string.IsNullOrEmpty(BillAddress.State)) requestAdd.BillAddress.State.SetValue(BillAddress.State);
                // IsNullOrWhiteSpace also skips a null or blank postal code, and the value is
                // trimmed before it is sent.
                if (!string.IsNullOrWhiteSpace(BillAddress.PostalCode)) requestAdd.BillAddress.PostalCode.SetValue(BillAddress.PostalCode.Trim());

                // Same compaction as the bill address, applied to ShipAddress, which must also be
                // non-null.
                Addr = (ShipAddress.Addr1 + "|" + ShipAddress.Addr2 + "|" + ShipAddress.Addr3 + "|" + ShipAddress.Addr4);
                ss = Addr.Split('|');

                if (ss != null && ss.Length > 0)
                {
                    int k = 1;
                    foreach (string s in ss)
                    {
                        if (s != "")
                        {
                            if (k == 1) requestAdd.ShipAddress.Addr1.SetValue(s);
                            else if (k == 2) requestAdd.ShipAddress.Addr2.SetValue(s);
                            else if (k == 3) requestAdd.ShipAddress.Addr3.SetValue(s);
                            else if (k == 4) requestAdd.ShipAddress.Addr4.SetValue(s);
                            k++;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(ShipAddress.City)) requestAdd.ShipAddress.City.SetValue(ShipAddress.City);
                if (!string.IsNullOrEmpty(ShipAddress.State)) requestAdd.ShipAddress.State.SetValue(ShipAddress.State);
                if (!string.IsNullOrWhiteSpace(ShipAddress.PostalCode)) requestAdd.ShipAddress.PostalCode.SetValue(ShipAddress.PostalCode.Trim());

                IMsgSetResponse responseMsgSet = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestMsgSet);

                // Detail is null when QuickBooks rejected the add. The status is then read below.
                ICustomerRet retObj = (ICustomerRet)responseMsgSet.ResponseList.GetAt(0).Detail;
                if (retObj != null)
                {
                    try
                    {
                        // When the stored ship postal code equals "00000" or "A0A0A0",
                        // UpdateAddress clears that address's State. The ship check runs first and
                        // returns, so at most one address is adjusted per add. If the follow-up
                        // modify fails, the record from the add is returned.
                        if (retObj.ShipAddress != null && retObj.ShipAddress.PostalCode != null &&
                            (retObj.ShipAddress.PostalCode.GetValue() == "00000" || retObj.ShipAddress.PostalCode.GetValue() == "A0A0A0"))
                        {
                            ICustomerRet modRet = UpdateAddress(retObj, true);
                            if (modRet != null) return modRet;
                            return retObj;
                        }
                        if (retObj.BillAddress != null && retObj.BillAddress.PostalCode != null &&
                            (retObj.BillAddress.PostalCode.GetValue() == "00000" || retObj.BillAddress.PostalCode.GetValue() == "A0A0A0"))
                        {
                            ICustomerRet modRet = UpdateAddress(retObj, false);
                            if (modRet != null) return modRet;
                            return retObj;
                        }
                    }
                    catch
                    {
                    }
                    return retObj;
                }
                else
                {
                    // The status code is kept as text so it can be compared with "3100" below.
                    string sCode = responseMsgSet.ResponseList.GetAt(0).StatusCode.ToString();

                    Log.Add(requestMsgSet.ToXMLString());
                    Log.Add(responseMsgSet.ResponseList.GetAt(0).StatusMessage);

                    // Status code 3100 triggers an entity query on the sub name, which sets a
                    // message saying which list (vendor, other name or employee) already holds the
                    // name. If no such entity is found, msgResult keeps the status message.
                    if (sCode == "3100") // try get if name in use as an ....
                    {
                        // Set first so the plain status message remains if the entity query finds
                        // nothing or only a matching customer.
                        msgResult = responseMsgSet.ResponseList.GetAt(0).StatusMessage;
                        try
                        {
                            IMsgSetRequest request2MsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                            requestMsgSet.Attributes.OnError = ENRqOnError.roeContinue;
                            IEntityQuery ePickList = request2MsgSet.AppendEntityQueryRq();
                            ePickList.ORListQuery.ListFilter.ORNameFilter.NameFilter.Name.SetValue(subName);
                            // Contains matching can return several entities of mixed types. Only
                            // the first one is inspected.
                            ePickList.ORListQuery.ListFilter.ORNameFilter.NameFilter.MatchCriterion.SetValue(ENMatchCriterion.mcContains);

                            IMsgSetResponse response = QBHelpers.QBCommunication.QBSessionManager.DoRequests(request2MsgSet);
                            IOREntityRetList eleList = (IOREntityRetList)response.ResponseList.GetAt(0).Detail;
                            if (eleList != null && eleList.Count > 0)
                            {
                                if (eleList.GetAt(0).VendorRet != null) // vendor
                                {
                                    msgResult = "This name is already in use in the Vendor List";
                                }
                                else if (eleList.GetAt(0).OtherNameRet != null) // other name
                                {
                                    msgResult = "This name is already in use in the Other Name List";
                                }
                                else if (eleList.GetAt(0).EmployeeRet != null) // employee
                                {
                                    msgResult = "This name is already in use in the Employee List";
                                }
                            }
                        }
                        catch
                        {
                            // If the entity query throws, the message falls back to the original
                            // add status.
                            msgResult = responseMsgSet.ResponseList.GetAt(0).StatusMessage;
                        }
                    }
                    else
                    {
                        // Any other failure status is passed through unchanged.
                        msgResult = responseMsgSet.ResponseList.GetAt(0).StatusMessage;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown while building or sending, including a null address or a
                // failed parent lookup, end here with null returned.
                msgResult = ex.Message;
                Log.Add(ex);
            }

            return null;
        }

        /// <summary>
        /// Sends a CustomerMod that sets the State of the ship address (true) or bill address
        /// (false) to an empty string. It returns the modified record, or null on any failure.
        /// Errors are only logged, never reported to the caller.
        /// </summary>
        private ICustomerRet UpdateAddress(ICustomerRet ret, bool updateShipAddress)
        {
            try
            {
                IMsgSetRequest requestMsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestMsgSet.Attributes.OnError = ENRqOnError.roeContinue;

                ICustomerMod requestMod = requestMsgSet.AppendCustomerModRq();

                // ListID and EditSequence come from the record just returned by the add, so the
                // sequence is current and the modify is not rejected as stale.
                requestMod.ListID.SetValue(ret.ListID.GetValue());
                requestMod.EditSequence.SetValue(ret.EditSequence.GetValue());

                if (updateShipAddress)
                {
                    requestMod.ShipAddress.State.SetValue(string.Empty);
                }
                else
                {
                    requestMod.BillAddress.State.SetValue(string.Empty);
                }

                IMsgSetResponse responseMsgSet = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestMsgSet);

                ICustomerRet retObj = (ICustomerRet)responseMsgSet.ResponseList.GetAt(0).Detail;
                if (retObj != null)
                {
                    return retObj;
                }
                else
                {
                    string sCode = responseMsgSet.ResponseList.GetAt(0).StatusCode.ToString();
                }
            }
            catch (Exception ex)
            {
                Log.Add(ex);
            }

            return null;
        }

        /// <summary>
        /// Modifies the existing customer identified by ListID and EditSequence and returns the
        /// updated record, or null with msgResult set. Parents are resolved as in Add, with logging
        /// and a named error when the explicit parent cannot be created. Unlike Add, most fields
        /// are sent even when empty.
        /// </summary>
        public ICustomerRet Update(ref string msgResult)
        {
            try
            {
                if (BillWithParent && ParentCustomerName != "")
                {
                    QBCustomer parent = QBCustomer.Exist(ref msgResult, ParentCustomerName, null, true);
                    // Exist resets msg before searching by name, so only an exception inside Exist
                    // leaves text here.
                    if (parent == null && msgResult == "")
                    {
                        ICustomerRet parentRet = AddParent(ref msgResult, "", ParentCustomerName);
                        if (parentRet == null)
                        {
                            // AddParent fills msgResult only when it throws, so the appended part
                            // is often empty.
                            msgResult = "Cannot add Parent '" + ParentCustomerName  + "' by \n." + msgResult;
                            return null;
                        }
                        else
                        {
                            ParentListID = parentRet.ListID.GetValue();
                            ParentCustomerName = parentRet.FullName.GetValue();
                            Log.Add("Created parent [" + ParentCustomerName + "] id [" + ParentListID + "]");
                        }
                    }
                    else
                    {
                        if (msgResult != "")
                        {
                            msgResult = "Cannot create new Customer by \n." + msgResult;
                            return null;
                        }
                        ParentListID = parent.ListID;
                        ParentCustomerName = parent.FullName;
                        Log.Add("Found parent [" + ParentCustomerName + "] id [" + ParentListID + "]");
                    }
                }

                //sub
                string parentName = "";
                // FullyQualifiedName is split exactly as in Add: only the first two
                // colon-separated segments are used.
                string parentListID = "";
                string subName = "";
                if (FullyQualifiedName != null && FullyQualifiedName.Contains(":"))
                {
                    string[] ar = FullyQualifiedName.Split(':');
                    parentName = ar[0];
                    subName = ar[1];
                }
                else subName = FullyQualifiedName;

                if (parentName != "")
                {
                    Log.Add("Extracted parent from name: " + parentName);
                    //check if this parent is existing
                    QBCustomer parent = QBCustomer.Exist(ref msgResult, parentName, null, true);
                    // If the prefix parent cannot be created, Update returns null after logging.
                    // msgResult then holds only what Exist or AddParent set, which may be empty.
                    if (parent == null)
                    {
                        ICustomerRet parentRet = AddParent(ref msgResult, ParentCustomerName, parentName);
                        if (parentRet == null)
                        {
                            Log.Add("Can't create parent '" + parentName + "' in '" + ParentCustomerName + "'");
                            return null;
                        }
                        else
                        {
                            parentListID = parentRet.ListID.GetValue();
                            parentName = parentRet.FullName.GetValue();
                            Log.Add("Created sub parent [" + parentName + "] id [" + parentListID + "] in " + ParentCustomerName);
                        }
                    }
                    else
                    {
                        parentListID = parent.ListID;
                        parentName = parent.FullName;
                        Log.Add("Found sub parent [" + parentName + "] id [" + parentListID + "] in " + ParentCustomerName);
                    }
                }

                IMsgSetRequest requestMsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestMsgSet.Attributes.OnError = ENRqOnError.roeContinue;

                ICustomerMod requestMod = requestMsgSet.AppendCustomerModRq();
                // Both values must come from a current load of this customer. A stale EditSequence
                // makes QuickBooks reject the modify.
                requestMod.ListID.SetValue(ListID);
                requestMod.EditSequence.SetValue(EditSequence);

                // Precedence is the name prefix parent, then ParentListID, and otherwise the
                // parent reference is sent with an empty full name.
                if (parentListID != "")
                {
                    Log.Add("Set sub parent id " + parentListID);
                    requestMod.ParentRef.ListID.SetValue(parentListID);
                }
                else if (ParentListID != "")
                {
                    Log.Add("Set parent list id " + ParentListID);
                    requestMod.ParentRef.ListID.SetValue(ParentListID);
                }
                else
                {
                    Log.Add("Clear parent");
                    requestMod.ParentRef.FullName.IsSet();
                    requestMod.ParentRef.FullName.SetValue("");
                }

                // These are sent even when empty, so blank properties are sent as empty values
                // rather than skipped. Name is used here, not the segment taken from
                // FullyQualifiedName.
                requestMod.Name.SetValue(Name);
                requestMod.FirstName.SetValue(GivenName);
                requestMod.LastName.SetValue(FamilyName);
                if (!String.IsNullOrEmpty(Currency) && Constants.IsMultiCurrency)
                {
                    if (Constants.HashQBCurrencies != null && Constants.HashQBCurrencies[Currency.ToLower().Replace(" ", "")] != null)
                    {
                        requestMod.CurrencyRef.FullName.SetValue(Constants.HashQBCurrencies[Currency.ToLower().Replace(" ", "")].ToString());
                    }
                }
                requestMod.AltPhone.SetValue(AltPhone);
                requestMod.Phone.SetValue(Phone);
                requestMod.Email.SetValue(Email);
                requestMod.CompanyName.SetValue(CompanyName);
                // Before sending, the tax name is checked against a cached table using the same
                // key form as currencies, so "State Tax" is looked up as "statetax". When the
                // table itself is null the check is skipped and the name is sent unchecked.
                if (!string.IsNullOrEmpty(SalesTaxName) && SalesTaxName.ToLower() != "false")
                {
                    if (Constants.cQBCountry == "US")
                    {
                        if (Constants.HashQBItemsSalesTax != null && Constants.HashQBItemsSalesTax[SalesTaxName.ToLower().Replace(" ", "")] == null)
                        {
                            msgResult = "Cannot find Item Sales Tax \"" + SalesTaxName + "\" in QuickBooks.";
                            Log.Add(msgResult);
                            return null;
                        }
                        else requestMod.ItemSalesTaxRef.FullName.SetValue(SalesTaxName);
                    }
                    else
                    {
                        if (Constants.HashQBSalesTaxCode != null && Constants.HashQBSalesTaxCode[SalesTaxName.ToLower().Replace(" ", "")] == null)
                        {
                            msgResult = "Cannot find Sales Tax Code \"" + SalesTaxName + "\" in QuickBooks.";
                            Log.Add(msgResult);
                            return null;
                        }
                        requestMod.SalesTaxCodeRef.FullName.SetValue(SalesTaxName);
                    }
                }

                // Bill address lines are compacted exactly as in Add, so empty lines are dropped
                // and later lines move up.
                string Addr = (BillAddress.Addr1 + "|" + BillAddress.Addr2 + "|" + BillAddress.Addr3 + "|" + BillAddress.Addr4);
                string[] ss = Addr.Split('|');
                if (ss != null && ss.Length > 0)
                {
                    int k = 1;
                    foreach (string s in ss)
                    {
                        if (s != "")
                        {
                            if (k == 1) requestMod.BillAddress.Addr1.SetValue(s);
                            else if (k == 2) requestMod.BillAddress.Addr2.SetValue(s);
                            else if (k == 3) requestMod.BillAddress.Addr3.SetValue(s);
                            else if (k == 4) requestMod.BillAddress.Addr4.SetValue(s);
                            k++;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(BillAddress.City)) requestMod.BillAddress.City.SetValue(BillAddress.City);
                if (!string.IsNullOrEmpty(BillAddress.State)) requestMod.BillAddress.State.SetValue(BillAddress.State);
                // Trim is called before the empty check, so PostalCode must be non-null here.
                // deserializeAddress always gives "" rather than null.
                if (!string.IsNullOrEmpty(BillAddress.PostalCode.Trim())) requestMod.BillAddress.PostalCode.SetValue(BillAddress.PostalCode.Trim());

                // Ship address lines get the same compaction as the bill address.
                Addr = (ShipAddress.Addr1 + "|" + ShipAddress.Addr2 + "|" + ShipAddress.Addr3 + "|" + ShipAddress.Addr4);
                ss = Addr.Split('|');

                if (ss != null && ss.Length > 0)
                {
                    int k = 1;
                    foreach (string s in ss)
                    {
                        if (s != "")
                        {
                            if (k == 1) requestMod.ShipAddress.Addr1.SetValue(s);
                            else if (k == 2) requestMod.ShipAddress.Addr2.SetValue(s);
                            else if (k == 3) requestMod.ShipAddress.Addr3.SetValue(s);
                            else if (k == 4) requestMod.ShipAddress.Addr4.SetValue(s);
                            k++;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(ShipAddress.City)) requestMod.ShipAddress.City.SetValue(ShipAddress.City);
                if (!string.IsNullOrEmpty(ShipAddress.State)) requestMod.ShipAddress.State.SetValue(ShipAddress.State);
                if (!string.IsNullOrEmpty(ShipAddress.PostalCode.Trim())) requestMod.ShipAddress.PostalCode.SetValue(ShipAddress.PostalCode.Trim());

                // The full request XML is logged before sending, which records every value the
                // modify will write.
                Log.Add("Customer to update:");
                Log.Add(requestMsgSet.ToXMLString());

                IMsgSetResponse responseMsgSet = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestMsgSet);

                // On a failed status the message is both logged and returned through msgResult.
                // The request XML was already logged above.
                ICustomerRet retObj = (ICustomerRet)responseMsgSet.ResponseList.GetAt(0).Detail;
                if (retObj != null)
                {
                  return retObj;
                    }
                else
                {
                  Log.Add(responseMsgSet.ResponseList.GetAt(0).StatusMessage);
                  msgResult = responseMsgSet.ResponseList.GetAt(0).StatusMessage;
                }
            }
            catch (Exception ex)
            {
                msgResult = ex.Message;
                Log.Add(ex);
            }

            return null;
        }


        /// <summary>
        /// Queries one customer by ListID through qbXML and returns the first CustomerRet that
        /// deserializes, or null. With loadIdOnly only ListID, Name, FullName and EditSequence come
        /// back, so other properties keep deserializeCustomer's defaults, and addresses stay null.
        /// </summary>
        public static QBCustomer Load(ref string msg, string id, bool loadIdOnly)
        {
            try
            {
                Log.Add("Load customer by id [" + id + "]");

                // msg is cleared at the start, so a non-empty value after the call comes only from
                // a deserialization or request exception.
                msg = "";
                System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();
                XmlElement request = QbXml.Api.CreateDataRequestXml("CustomerQueryRq");
                QbXml.XmlUtils.SetElementValue(request, "ListID", id, false);
                if (loadIdOnly)
                {
                    QbXml.XmlUtils.AddElementValue(request, "IncludeRetElement", "ListID");
                    QbXml.XmlUtils.AddElementValue(request, "IncludeRetElement", "Name");
                    QbXml.XmlUtils.AddElementValue(request, "IncludeRetElement", "FullName");
                    QbXml.XmlUtils.AddElementValue(request, "IncludeRetElement", "EditSequence");
                }
                XmlElement response = QbXml.Api.ExecRequest(request, "CustomerQueryRs", cts.Token);
                if (response != null)
                {
                    // If one CustomerRet fails to deserialize, its error goes to msg and the next
                    // element is tried.
                    foreach (XmlElement resp in response.GetElementsByTagName("CustomerRet"))
                    {
                        try
                        {
                            return deserializeCustomer(resp);
                        }
                        catch (Exception e)
                        {
                            Log.Add(e, "GetQBCustomers() batch load failed");
                            msg = e.Message;
                        }
                    }
                }
                // Reached both when no CustomerRet came back and when every one failed to
                // deserialize.
                Log.Add("Customer with id [" + id + "] not found");
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log.Add(ex);
            }
            return null;
        }


        /// <summary>
        /// Finds a customer in three steps: by listid when given, then by exact FullName, then by a
        /// paged "Contains" name search that keeps only a case-insensitive exact match on Name or
        /// FullName. A match from the last step is reloaded with Load. It returns null when nothing
        /// matches, and msg is set only by exceptions.
        /// </summary>
        public static QBCustomer Exist(ref string msg, string customername, string listid, bool loadIdOnly)
        {
            Log.Add("Exist? [" + customername + "] id [" + listid + "]");
            try
            {
                QBCustomer cus = null;
                if (!string.IsNullOrEmpty(listid))
                {
                    cus = Load(ref msg, listid, loadIdOnly);
                    if (cus != null)
                    {
                        Log.Add("Found by id");
                        return cus;
                    }
                }

                // Query by FullName
                msg = "";
                System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();
                XmlElement request = QbXml.Api.CreateDataRequestXml("CustomerQueryRq");
                // The FullName filter matches the full colon path, so a child customer such as
                // "Holding:Acme" is not found by "Acme" here. That case falls to the substring
                // search.
                QbXml.XmlUtils.SetElementValue(request, "FullName", customername, false);
                if (loadIdOnly)
                {
                    QbXml.XmlUtils.AddElementValue(request, "IncludeRetElement", "ListID");
                    QbXml.XmlUtils.AddElementValue(request, "IncludeRetElement", "Name");
                    QbXml.XmlUtils.AddElementValue(request, "IncludeRetElement", "FullName");
                    QbXml.XmlUtils.AddElementValue(request, "IncludeRetElement", "EditSequence");
                }
                XmlElement response = QbXml.Api.ExecRequest(request, "CustomerQueryRs", cts.Token);
                if (response != null)
                {
                    foreach (XmlElement resp in response.GetElementsByTagName("CustomerRet"))
                    {
                        try
                        {
                            QBCustomer c = deserializeCustomer(resp);
                            Log.Add("Customer found by FullName: " + c.FullName + " " + c.ListID);
                            return c;
                        }
                        catch (Exception e)
                        {
                            Log.Add(e, "GetQBCustomers() batch load failed");
                            msg = e.Message;
                        }
                    }
                }
                Log.Add("Customer not found by FullName. Search by name substring ...");

                // Search for name in batch:
                request = QbXml.Api.CreateDataRequestXml("CustomerQueryRq");
                QbXml.XmlUtils.SetElementValue(request, "MaxReturned", "",              true);
                // Contains matching returns every customer whose name includes the text.
                // Candidates are filtered to exact matches in the delegate below.
                QbXml.XmlUtils.SetElementValue(request, "NameFilter/MatchCriterion", "Contains", false);
                QbXml.XmlUtils.SetElementValue(request, "NameFilter/Name", customername, false);
                QbXml.XmlUtils.AddElementValue(request, "IncludeRetElement", "ListID");
                QbXml.XmlUtils.AddElementValue(request, "IncludeRetElement", "Name");
                QbXml.XmlUtils.AddElementValue(request, "IncludeRetElement", "FullName");
                QbXml.XmlUtils.AddElementValue(request, "IncludeRetElement", "EditSequence");

                Log.Add("Request: " + request.OwnerDocument.OuterXml);

                string foundListId = null;
                // customername must be non-null at this step, since ToLower is called on it.
                // Surrounding spaces are ignored in the comparison.
                string lcname = customername.ToLower().Trim();
                // The delegate receives the query responses, and once foundListId is set later
                // responses are skipped. Example: searching "Acme" may return "Acme Corp" and
                // "Holding:Acme". The first fails both tests, and the second matches on Name
                // "acme".
                QbXml.Api.ResponseProcessor resproc = delegate (XmlElement response2)
                {
                    if(foundListId == null) {
                        Log.Add("Found " + response2.GetElementsByTagName("CustomerRet").Count + " candidates");
                        foreach (XmlElement resp in response2.GetElementsByTagName("CustomerRet"))
                        {
                            try
                            {
                                QBCustomer c = deserializeCustomer(resp);
                                if (c.Name.ToLower().Trim()     == lcname ||
                                    c.FullName.ToLower().Trim() == lcname)
                                {
                                    foundListId = c.ListID;
                                    Log.Add("Customer found by Name substring: " + c.FullName + " " + c.ListID);
                                    break;
                                }
                            }
                            catch (Exception e)
                            {
                                Log.Add(e, "Exist() batch 1 load failed");
                            }
                        }
                    }
                };
                // Results are requested 50 at a time.
                QbXml.Api.ExecQueryRequest(request, "CustomerQueryRs", 50, resproc, cts.Token);
                // The candidate query returned only four elements, so the match is loaded again by
                // ID, and loadIdOnly decides how much comes back.
                if(foundListId != null)
                    return Load(ref msg, foundListId, loadIdOnly);

                Log.Add("Customer does not exist");
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log.Add(ex);
            }

            return null;
        }


        /// <summary>
        /// Builds a QBCustomer from one CustomerRet element, with "" for each missing text element.
        /// Exceptions, such as from an unparsable TimeModified, propagate to the caller's
        /// per-record catch.
        /// </summary>
        private static QBCustomer deserializeCustomer(XmlElement elem)
        {
            QBCustomer cus = new QBCustomer();

            cus.ListID                  = QbXml.XmlUtils.GetElementValue(elem, "ListID", "");
            // Taxable reflects only the presence of a SalesTaxCodeRef ListID. The item sales tax
            // reference used by Add and Update for US files is not read back.
            cus.Taxable                 = (!string.IsNullOrEmpty(QbXml.XmlUtils.GetElementValue(elem, "SalesTaxCodeRef/ListID", "")));
            cus.SalesTaxName            = QbXml.XmlUtils.GetElementValue(elem, "SalesTaxCodeRef/FullName", "");
            cus.ParentCustomerName      = QbXml.XmlUtils.GetElementValue(elem, "ParentRef/FullName", "");
            cus.ParentListID            = QbXml.XmlUtils.GetElementValue(elem, "ParentRef/ListID", "");
            cus.GivenName               = QbXml.XmlUtils.GetElementValue(elem, "FirstName", "");
            cus.FamilyName              = QbXml.XmlUtils.GetElementValue(elem, "LastName", "");
            cus.MiddleName              = QbXml.XmlUtils.GetElementValue(elem, "MiddleName", "");
            cus.PreferredPaymentMethod  = QbXml.XmlUtils.GetElementValue(elem, "PreferredPaymentMethodRef/FullName", "");
            cus.Currency                = QbXml.XmlUtils.GetElementValue(elem, "CurrencyRef/FullName", "");
            cus.Name                    = QbXml.XmlUtils.GetElementValue(elem, "Name", "");
            cus.FullName                = QbXml.XmlUtils.GetElementValue(elem, "FullName", "");
            cus.CompanyName             = QbXml.XmlUtils.GetElementValue(elem, "CompanyName", "");
            cus.Phone                   = QbXml.XmlUtils.GetElementValue(elem, "Phone", "");
            cus.AltPhone                = QbXml.XmlUtils.GetElementValue(elem, "AltPhone", "");
            cus.Email                   = QbXml.XmlUtils.GetElementValue(elem, "Email", "");
            cus.EditSequence            = QbXml.XmlUtils.GetElementValue(elem, "EditSequence", "");

            string timestr = QbXml.XmlUtils.GetElementValue(elem, "TimeModified", "");
            if (!string.IsNullOrEmpty(timestr))
            {
                // The pattern accepts an optional fraction (FFF) and requires a UTC offset. The
                // parsed value is converted to local time, and any other layout throws.
                cus.TimeModified = DateTime.ParseExact(timestr, "yyyy-MM-ddTHH:mm:ss.FFFzzz", CultureInfo.InvariantCulture);
            }

            cus.Sublevel                = QbXml.XmlUtils.GetElementValue<Int16>(elem, "Sublevel", 0);
            // The typed read defaults to false when the element is absent. The next branch then
            // keeps false only when the element is actually present, so a missing IsActive, as in
            // loadIdOnly queries, leaves the customer active.
            cus.IsActive                = QbXml.XmlUtils.GetElementValue<Boolean>(elem, "IsActive", false);
            if(!cus.IsActive && QbXml.XmlUtils.GetElementValue(elem, "IsActive", "") != "") {
                Log.Add("Customer " + cus.Name + " is not active: [" + QbXml.XmlUtils.GetElementValue(elem, "IsActive", "") + "]");
            }
            else {
                cus.IsActive            = true;
            }
            // A missing ShipAddress or BillAddress element gives null here, not an empty
            // QBAddress.
            cus.ShipAddress             = deserializeAddress(QbXml.XmlUtils.GetFirstElement(elem, "ShipAddress"));
            cus.BillAddress             = deserializeAddress(QbXml.XmlUtils.GetFirstElement(elem, "BillAddress"));

            return cus;
        }


        /// <summary>
        /// Returns null when the address element is absent. Otherwise all nine fields are filled,
        /// including Addr5 and Country, which Add and Update never send.
        /// </summary>
        private static QBAddress deserializeAddress(XmlElement elem)
        {
            QBAddress addr = null;
            if (elem != null)
            {
                addr = new QBAddress();

                addr.Addr1                  = QbXml.XmlUtils.GetElementValue(elem, "Addr1", "");
                addr.Addr2                  = QbXml.XmlUtils.GetElementValue(elem, "Addr2", "");
                addr.Addr3                  = QbXml.XmlUtils.GetElementValue(elem, "Addr3", "");
                addr.Addr4                  = QbXml.XmlUtils.GetElementValue(elem, "Addr4", "");
                addr.Addr5                  = QbXml.XmlUtils.GetElementValue(elem, "Addr5", "");
                addr.City                   = QbXml.XmlUtils.GetElementValue(elem, "City", "");
                addr.Country                = QbXml.XmlUtils.GetElementValue(elem, "Country", "");
                addr.PostalCode             = QbXml.XmlUtils.GetElementValue(elem, "PostalCode", "");
                addr.State                  = QbXml.XmlUtils.GetElementValue(elem, "State", "");
            }
            return addr;
        }



        /// <summary>
        /// Loads all customers in pages of 50 into a Hashtable keyed by ListID, leaving out those
        /// not modified since they were last synced. It returns null only if the setup or query
        /// throws. Per-record failures are logged and skipped.
        /// </summary>
        public static Hashtable GetQBCustomers()
        {
            try
            {
                Log.Add("Begin QB all customers loading");

                // Keyed by QuickBooks ListID with QBCustomerSynced values. A customer with no
                // entry is always included.
                Hashtable hashQBIDSynced = QBCustomerSynced.GetQBCustomersSynced();
                Hashtable hash = new Hashtable();

                System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();
                XmlElement request = QbXml.Api.CreateDataRequestXml("CustomerQueryRq");


                QbXml.Api.ResponseProcessor resproc = delegate (XmlElement response)
                {
                    foreach (XmlElement resp in response.GetElementsByTagName("CustomerRet"))
                        {
                            try
                            {
                                QBCustomer cus = deserializeCustomer(resp);
                                                               if(hashQBIDSynced!=null && hashQBIDSynced[cus.ListID]!=null) {
                                    QBCustomerSynced s = hashQBIDSynced[cus.ListID] as QBCustomerSynced;
                                    // SyncedDate is a string parsed with the current culture. A
                                    // customer modified strictly before that time is skipped,
                                    // while one modified at or after it is reloaded. A parse
                                    // failure drops only this customer, through the catch below.
                                    if (s.SyncedDate != null)
                                    {
                                        DateTime t = DateTime.Parse(s.SyncedDate);
                                        if (cus.TimeModified < t)
                                        {
                                            // this customer doesn't need to update
                                            continue;
                                        }
                                    }
                                }
                                // A repeated ListID replaces the earlier entry.
                                hash[cus.ListID] = cus;
                            }
                            catch (Exception e)
                            {
                                Log.Add(e, "GetQBCustomers() batch load failed");
                            }
                        }
                    };
                QbXml.Api.ExecQueryRequest(request, "CustomerQueryRs", 50, resproc, cts.Token);

                Log.Add("There are " + hash.Count + " QB customer(s) totally loaded");
                return hash;
            }
            catch (Exception ex)
            {
                Log.Add(ex);
            }

            return null;
        }

        // load all customer notes not yet synced
        public static List<CustomerNote> GetQBCustomerNotes()
        {
            try
            {
                //load all synced customers notes first
                Hashtable hashQBNotesSynced = CustomerNoteSynced.GetQBCustomerNotesSynced();

                // The same request set is reused for every page, and ClearRequests empties it
                // before each new query is appended.
                List<CustomerNote> notes = new List<CustomerNote>();

                IMsgSetRequest requestMsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestMsgSet.Attributes.OnError = ENRqOnError.roeContinue;

                bool morePages = true;
                bool bFirst = true;
                string iteratorID = "";

                while (morePages)
                {
                    requestMsgSet.ClearRequests();
                    ICustomerQuery requestCus = requestMsgSet.AppendCustomerQueryRq();
                    // The query asks for active customers modified after a fixed early lower
                    // bound.
                    requestCus.ORCustomerListQuery.CustomerListFilter.FromModifiedDate.SetValue(DateTime.Parse("01-01-2000"), false);
                    requestCus.ORCustomerListQuery.CustomerListFilter.ActiveStatus.SetValue(ENActiveStatus.asActiveOnly);

                    requestCus.ORCustomerListQuery.CustomerListFilter.MaxReturned.SetValue(50);
                    // The first page starts a QuickBooks iterator, and each later page continues
                    // it with the iteratorID from the previous response.
                    if (bFirst){
                        bFirst = false;
                        requestCus.iterator.SetValue(ENiterator.itStart);
                    }
                    else
                    {
                        requestCus.iterator.SetValue(ENiterator.itContinue);
                        requestCus.iteratorID.SetValue(iteratorID);
                    }

                    IMsgSetResponse responseMsgSet = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestMsgSet);

                    // The loop ends only when a response carries no customer list. An exception
                    // leaves through the outer catch instead.
                    ICustomerRetList retObj = (ICustomerRetList)responseMsgSet.ResponseList.GetAt(0).Detail;

                    if (retObj != null)
                    {
                        iteratorID = responseMsgSet.ResponseList.GetAt(0).iteratorID;

                        for (int i = 0; i < retObj.Count; i++)
                        {
                            try
                            {
                                ICustomerRet cus = retObj.GetAt(i);

                                if (cus.AdditionalNotesRetList != null && cus.AdditionalNotesRetList.Count > 0)
                                {
                                    for (int k = 0; k < cus.AdditionalNotesRetList.Count; k++)
                                    {
                                        try
                                        {
                                            CustomerNote note = new CustomerNote();
                                            // The ID combines the note ID and the customer's
                                            // ListID, so note 3 on a customer with ListID X
                                            // becomes "3|X". This is the key used in the
                                            // synced-notes table.
                                            note.QBDID = cus.AdditionalNotesRetList.GetAt(k).NoteID.GetValue().ToString() + "|" + cus.ListID.GetValue();
                                            note.FullyQualifiedName = cus.FullName.GetValue();

                                            if (cus.AdditionalNotesRetList.GetAt(k).Note != null) note.Note = cus.AdditionalNotesRetList.GetAt(k).Note.GetValue();
                                            note.Timestamp = cus.AdditionalNotesRetList.GetAt(k).Date.GetValue().ToString("yyyy-MM-dd HH:mm:ss");

                                            // A note is dropped only when the synced entry exists,
                                            // has non-null Notes and the text matches exactly.
                                            // Edited text, or a null stored text, sends it again.
                                            if(hashQBNotesSynced!=null && hashQBNotesSynced[note.QBDID] !=null){

                                                CustomerNoteSynced s = hashQBNotesSynced[note.QBDID] as CustomerNoteSynced;

                                                if(s.Notes!=null){
                                                   if(s.Notes == note.Note){
                                                        // continue moves to the next note of the same
                                                        // customer.
                                                        continue;
                                                    }
                                                }
                                            }
                                            notes.Add(note);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    else
                    {
                        morePages = false;
                    }
                }
                return notes;
            }
            catch (Exception ex)
            {
               Log.Add(ex);
            }
            return null;
        }


        /// <summary>
        /// Asks QuickBooks whether sales tax is set per customer tax code. The result is false when
        /// the response, the preference or the value is missing, or when the query throws.
        /// </summary>
        public static bool CheckUsingCustomerTaxCode()
        {
            try
            {
                IMsgSetRequest requestMsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestMsgSet.Attributes.OnError = ENRqOnError.roeContinue;

                IPreferencesQuery preference = requestMsgSet.AppendPreferencesQueryRq();

                IMsgSetResponse responseMsgSet = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestMsgSet);

                // Null-conditional access turns a missing response or detail into null instead of
                // an exception, and the cast of null gives null.
                IPreferencesRet preferenceRet = (IPreferencesRet)responseMsgSet?.ResponseList?.GetAt(0)?.Detail;

                if (preferenceRet != null)
                {
                    return preferenceRet.SalesTaxPreferences?.IsUsingCustomerTaxCode?.GetValue() ?? false;
                }
            }
            catch (Exception ex)
            {
                Log.Add(ex);
            }

            return false;
        }
    }
}
