/*
 * Sends item add, modify and query requests to QuickBooks through the QBFC library and converts
 * item records between QuickBooks and one in-memory item shape. Each instance method builds a
 * single add or mod request from the object's own properties and from account and tax-code list
 * IDs held by a QBCompany. It sends that request through the static QBSessionManager imported from
 * QBHelpers.QBCommunication and returns the record QuickBooks sends back, or null with the reason
 * placed in the ref msgErr string. The static methods query items, either page by page through a
 * QBFC iterator or in a single message set, and return the results as a list or a Hashtable. Every
 * method goes through that one shared session manager, so a usable session has to exist before any
 * call.
 */
using Logs;
using static QBHelpers.QBCommunication;
using QBFC13Lib;
using System;
using System.Collections;

namespace QuickBooksSync
{
    /// <summary>
    /// Carries one item's data as plain properties. The request builders read the properties, and
    /// GetListQBItem and GetQBItems fill new instances. An empty string or a value of zero or less
    /// means "not set": the builders leave such a field out of the request instead of sending it.
    /// </summary>
    public class QBItem
    {
        /// <summary>
        /// Filled with the QuickBooks ListID by GetListQBItem and GetQBItems. The Update methods
        /// send ListID instead of this property, and nothing shown here copies one into the other.
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// The add methods cut a name longer than 31 characters to its first 31 and store the
        /// shortened text back here, so the object keeps the cut name after the call.
        /// </summary>
        public string Name { get; set; }
        public string Description { get; set; }
        public string PartNumber { get; set; }
        /// <summary>
        /// Has a different meaning for each item kind: the sales price for inventory, non-inventory
        /// and service items, the discount rate for discount items and the tax rate for sales-tax
        /// items. Only a value above zero is sent.
        /// </summary>
        public double Price { get; set; }
        /// <summary>
        /// For service and non-inventory items, a value above zero selects the sales-and-purchase
        /// form, which has separate income and expense accounts. Zero selects the single-account
        /// sales-or-purchase form.
        /// </summary>
        public double Cost { get; set; }
        /// <summary>
        /// Set only by GetQBItems, to "service", "inventory" or "noninventory". None of the request
        /// builders reads it.
        /// </summary>
        public string ItemType { get; set; }
        /// <summary>
        /// Sent only by AddItemInventory, and only when above zero. Read back only for inventory
        /// items; the other kinds report zero.
        /// </summary>
        public double QuantityOnHand { get; set; }
        public bool IsInventory { get; set; }
        /// <summary>
        /// Names the QuickBooks record that the Update methods modify. It stays null after
        /// construction, so until a caller sets it, updates leave the ListID out of the request.
        /// </summary>
        public string ListID { get; set; }
        /// <summary>
        /// Sent together with ListID by every Update method. QuickBooks uses the edit sequence to
        /// refuse a change made against an older copy of the record, so the value has to come from
        /// a recent read.
        /// </summary>
        public string Editsequence { get; set; }


        /// <summary>
        /// Sets every text field to empty and every number to zero, so the IsNullOrEmpty and
        /// greater-than-zero checks in the builders leave each field the caller did not set out of
        /// the request. ListID and Editsequence stay null, and IsNullOrEmpty treats null the same
        /// as empty.
        /// </summary>
        public QBItem()
        {
            this.Id = "";
            this.Name = "";
            this.Description = "";
            this.PartNumber = "";
            this.Price = 0;
            this.Cost = 0;
            this.ItemType = "";
            this.QuantityOnHand = 0;
            this.IsInventory = false;
        }

        /// <summary>
        /// Creates a discount item. Name, description and rate are sent only when present, and the
        /// account only when comp.DiscountAccount has a value. The sales tax code is always taken
        /// from comp.Taxable. Returns the new record, or null with msgErr holding either the
        /// QuickBooks status message or the exception text.
        /// </summary>
        public IItemDiscountRet AddItemDiscount(ref string msgErr, QBCompany comp)
        {
            try
            {
                // Each call builds its own message set from the helper's country code and qbXML
                // version, so requests made by different methods never travel in the same round
                // trip.
                IMsgSetRequest requestMsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                // With roeStop, QuickBooks stops at the first request in the set that fails. This
                // set holds one request, so a failure shows up below as a missing Detail.
                requestMsgSet.Attributes.OnError = ENRqOnError.roeStop;
                IItemDiscountAdd itemDiscountAdd = requestMsgSet.AppendItemDiscountAddRq();
                if (!String.IsNullOrEmpty(Name))
                {
                    // For a 40-character name, characters 0 to 30 are kept and 9 are dropped.
                    // Because the result is written back to Name, a later GetItem search with the
                    // same text matches the stored name.
                    if (Name.Length > 31) Name = Name.Substring(0, 31);
                    itemDiscountAdd.Name.SetValue(Name);
                }
                if (!String.IsNullOrEmpty(Description)) itemDiscountAdd.ItemDesc.SetValue(Description);
                if (!String.IsNullOrEmpty(comp.DiscountAccount)) itemDiscountAdd.AccountRef.ListID.SetValue(comp.DiscountAccount);
                // Price is used as the discount rate and rounded to two decimals, so 7.126 is sent
                // as 7.13. A Price of zero or less sends no rate at all.
                if (Price > 0) itemDiscountAdd.ORDiscountRate.DiscountRate.SetValue(Math.Round(Price, 2));
                // Unlike the account just above, the tax code reference is set without checking
                // for an empty value.
                itemDiscountAdd.SalesTaxCodeRef.ListID.SetValue(comp.Taxable);
                IMsgSetResponse responseMsgSet = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestMsgSet);
                // The response holds one entry for the one request. Its Detail is null when the
                // add failed, and the cast then also gives null, so only a non-null result means
                // the item was created.
                IItemDiscountRet ret = (IItemDiscountRet)responseMsgSet.ResponseList.GetAt(0).Detail;
                if (ret != null)
                {
                    return ret;
                }
                // On failure both the request XML and the status message are logged, so the field
                // that was refused can be traced in the log. msgErr receives only the message.
                Log.Add(requestMsgSet.ToXMLString());
                Log.Add(responseMsgSet.ResponseList.GetAt(0).StatusMessage);
                msgErr = responseMsgSet.ResponseList.GetAt(0).StatusMessage;
            }
            catch (Exception e)
            {
                // Exceptions from the COM calls or the cast, and the one a null comp causes, all
                // end here: the caller gets null and the exception text.
                msgErr = e.Message;
                Log.Add(e);
            }
            return null;
        }

        /// <summary>
        /// Changes an existing discount item identified by ListID and Editsequence. It sends the
        /// same optional fields as AddItemDiscount and cuts and writes back Name in the same way.
        /// Fields that are left out of a qbXML mod keep their stored values.
        /// </summary>
        public IItemDiscountRet UpdateItemDiscount(ref string msgErr, QBCompany comp)
        {
            try
            {
                IMsgSetRequest requestMsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestMsgSet.Attributes.OnError = ENRqOnError.roeStop;
                IItemDiscountMod itemDiscountMod = requestMsgSet.AppendItemDiscountModRq();
                if (!String.IsNullOrEmpty(Name))
                {
                    if (Name.Length > 31) Name = Name.Substring(0, 31);
                    itemDiscountMod.Name.SetValue(Name);
                }
                // Each of EditSequence and ListID is left out when empty. A mod missing either one
                // is refused by QuickBooks, and the refusal reaches the caller as the status
                // message in msgErr.
                if (!String.IsNullOrEmpty(Editsequence)) itemDiscountMod.EditSequence.SetValue(Editsequence);
                if (!String.IsNullOrEmpty(ListID)) itemDiscountMod.ListID.SetValue(ListID);
                if (!String.IsNullOrEmpty(Description)) itemDiscountMod.ItemDesc.SetValue(Description);
                if (!String.IsNullOrEmpty(comp.DiscountAccount)) itemDiscountMod.AccountRef.ListID.SetValue(comp.DiscountAccount);
                // Rounded to two decimals in the same way as in AddItemDiscount; a rate of zero
                // keeps the stored rate, because the field is not sent.
                if (Price > 0) itemDiscountMod.ORDiscountRate.DiscountRate.SetValue(Math.Round(Price, 2));
                itemDiscountMod.SalesTaxCodeRef.ListID.SetValue(comp.Taxable);

                IMsgSetResponse responseMsgSet = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestMsgSet);
                // The response carries the modified record, including its new edit sequence, which
                // a later update of the same item would need.
                IItemDiscountRet ret = (IItemDiscountRet)responseMsgSet.ResponseList.GetAt(0).Detail;
                if (ret != null)
                {
                    return ret;
                }
                Log.Add(requestMsgSet.ToXMLString());
                Log.Add(responseMsgSet.ResponseList.GetAt(0).StatusMessage);
                msgErr = responseMsgSet.ResponseList.GetAt(0).StatusMessage;
            }
            catch (Exception e)
            {
                msgErr = e.Message;
                Log.Add(e);
            }
            return null;
        }

        /// <summary>
        /// Creates a non-inventory item. Cost selects the form of the sales and purchase block.
        /// Above zero, it uses the sales-and-purchase form with comp's non-inventory income and
        /// expense accounts. Otherwise it uses the sales-or-purchase form with the income account
        /// alone. Part number and name are sent in both cases.
        /// </summary>
        public IItemNonInventoryRet AddItemNonInventory(ref string msgErr, QBCompany comp)
        {
            try
            {
                IMsgSetRequest requestMsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestMsgSet.Attributes.OnError = ENRqOnError.roeStop;
                IItemNonInventoryAdd itemNonInventoryAdd = requestMsgSet.AppendItemNonInventoryAddRq();
                if (!String.IsNullOrEmpty(Name))
                {
                    if (Name.Length > 31) Name = Name.Substring(0, 31);
                    itemNonInventoryAdd.Name.SetValue(Name);
                }
                if (!String.IsNullOrEmpty(PartNumber)) itemNonInventoryAdd.ManufacturerPartNumber.SetValue(PartNumber);
                // With Cost 4.5 and Price 10, the request carries PurchaseCost 4.5, SalesPrice 10
                // and SalesDesc under the two-account form. With Cost 0 and Price 10, it carries
                // Price 10 and Desc under the single-account form. A QBFC OR block takes only one
                // of its branches, which is why the description goes to a different field in each
                // case.
                if (Cost > 0)
                {
                    itemNonInventoryAdd.ORSalesPurchase.SalesAndPurchase.IncomeAccountRef.ListID.SetValue(comp.NonInventoryIncomeAccount);
                    itemNonInventoryAdd.ORSalesPurchase.SalesAndPurchase.ExpenseAccountRef.ListID.SetValue(comp.NonInventoryExpAccount);
                    itemNonInventoryAdd.ORSalesPurchase.SalesAndPurchase.PurchaseCost.SetValue(Math.Round(Cost, 2));
                    if (Price > 0) itemNonInventoryAdd.ORSalesPurchase.SalesAndPurchase.SalesPrice.SetValue(Math.Round(Price, 2));
                    if (!String.IsNullOrEmpty(Description)) itemNonInventoryAdd.ORSalesPurchase.SalesAndPurchase.SalesDesc.SetValue(Description);
                }
                else
                {
                    // The single-account form has no separate sales description, so the
                    // description goes into its general Desc field.
                    if (!String.IsNullOrEmpty(Description)) itemNonInventoryAdd.ORSalesPurchase.SalesOrPurchase.Desc.SetValue(Description);
                    if (Price > 0) itemNonInventoryAdd.ORSalesPurchase.SalesOrPurchase.ORPrice.Price.SetValue(Math.Round(Price, 2));
                    else msgErr = "Can not update Price equals 0.";
                    // The one account reference in this form is the non-inventory income account;
                    // the expense account is not used.
                    itemNonInventoryAdd.ORSalesPurchase.SalesOrPurchase.AccountRef.ListID.SetValue(comp.NonInventoryIncomeAccount);
                }
                // The success and failure handling from here on is the same as in the other
                // builders: the record is returned, or the request and status are logged and the
                // status message goes to msgErr.
                IMsgSetResponse responseMsgSet = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestMsgSet);
                IItemNonInventoryRet ret = (IItemNonInventoryRet)responseMsgSet.ResponseList.GetAt(0).Detail;
                if (ret != null)
                {
                    return ret;
                }
                Log.Add(requestMsgSet.ToXMLString());
                Log.Add(responseMsgSet.ResponseList.GetAt(0).StatusMessage);
                msgErr = responseMsgSet.ResponseList.GetAt(0).StatusMessage;
            }
            catch (Exception e)
            {
                msgErr = e.Message;
                Log.Add(e);
            }
            return null;
        }

        /// <summary>
        /// Changes a non-inventory item found by ListID and Editsequence. Unlike the add, it sends
        /// no name and no account references: only the part number, and the cost, price and
        /// description in the form that Cost selects.
        /// </summary>
        public IItemNonInventoryRet UpdateItemNonInventory(ref string msgErr, QBCompany comp)
        {
            try
            {
                IMsgSetRequest requestMsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestMsgSet.Attributes.OnError = ENRqOnError.roeStop;
                IItemNonInventoryMod itemNonInventoryMod = requestMsgSet.AppendItemNonInventoryModRq();
                if (!String.IsNullOrEmpty(ListID))
                {
                    itemNonInventoryMod.ListID.SetValue(ListID);
                }
                if (!String.IsNullOrEmpty(Editsequence))
                {
                    itemNonInventoryMod.EditSequence.SetValue(Editsequence);
                }
                if (!String.IsNullOrEmpty(PartNumber)) itemNonInventoryMod.ManufacturerPartNumber.SetValue(PartNumber);
                // Uses the same Cost test as the add. Above zero, it fills SalesAndPurchaseMod
                // with cost, price and description; otherwise it fills SalesOrPurchaseMod with
                // description and price only.
                if (Cost > 0)
                {
                    itemNonInventoryMod.ORSalesPurchaseMod.SalesAndPurchaseMod.PurchaseCost.SetValue(Math.Round(Cost, 2));
                    if (Price > 0) itemNonInventoryMod.ORSalesPurchaseMod.SalesAndPurchaseMod.SalesPrice.SetValue(Math.Round(Price, 2));
                    if (!String.IsNullOrEmpty(Description)) itemNonInventoryMod.ORSalesPurchaseMod.SalesAndPurchaseMod.SalesDesc.SetValue(Description);
                }
                else
                {
                    if (!String.IsNullOrEmpty(Description)) itemNonInventoryMod.ORSalesPurchaseMod.SalesOrPurchaseMod.Desc.SetValue(Description);
                    if (Price > 0)
                    {
                        itemNonInventoryMod.ORSalesPurchaseMod.SalesOrPurchaseMod.ORPrice.Price.SetValue(Math.Round(Price, 2));
                    }
                    else
                    {
                        msgErr = "Can not update Price equals 0.";
                    }
                }
                // The response entry's Detail holds the modified record on success and is null on
                // failure.
                IMsgSetResponse responseMsgSet = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestMsgSet);
                IItemNonInventoryRet ret = (IItemNonInventoryRet)responseMsgSet.ResponseList.GetAt(0).Detail;
                if (ret != null)
                {
                    return ret;
                }
                Log.Add(requestMsgSet.ToXMLString());
                Log.Add(responseMsgSet.ResponseList.GetAt(0).StatusMessage);
                msgErr = responseMsgSet.ResponseList.GetAt(0).StatusMessage;
            }
            catch (Exception e)
            {
                msgErr = e.Message;
                Log.Add(e);
            }
            return null;
        }

        /// <summary>
        /// Creates a service item. It follows the same two forms as AddItemNonInventory but uses
        /// comp's service income and expense accounts, and it sends no part number.
        /// </summary>
        public IItemServiceRet AddItemService(ref string msgErr, QBCompany comp)
        {
            try
            {
                IMsgSetRequest requestMsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestMsgSet.Attributes.OnError = ENRqOnError.roeStop;
                IItemServiceAdd itemServiceAdd = requestMsgSet.AppendItemServiceAddRq();
                if (!String.IsNullOrEmpty(Name))
                {
                    if (Name.Length > 31) Name = Name.Substring(0, 31);
                    itemServiceAdd.Name.SetValue(Name);
                }
                // With Cost 25 and Price 40, the request carries PurchaseCost 25, SalesPrice 40
                // and both service accounts. With Cost 0, only a price and one account are sent.
                if (Cost > 0)
                {
                    itemServiceAdd.ORSalesPurchase.SalesAndPurchase.IncomeAccountRef.ListID.SetValue(comp.ServiceIncomeAccount);
                    itemServiceAdd.ORSalesPurchase.SalesAndPurchase.ExpenseAccountRef.ListID.SetValue(comp.ServiceExpenseAccount);
                    itemServiceAdd.ORSalesPurchase.SalesAndPurchase.PurchaseCost.SetValue(Math.Round(Cost, 2));
                    if (Price > 0) itemServiceAdd.ORSalesPurchase.SalesAndPurchase.SalesPrice.SetValue(Math.Round(Price, 2));
                    else msgErr = "Can not update Price equals 0.";
                    if (!String.IsNullOrEmpty(Description)) itemServiceAdd.ORSalesPurchase.SalesAndPurchase.SalesDesc.SetValue(Description);
                }
                else
                {
                    if (!String.IsNullOrEmpty(Description)) itemServiceAdd.ORSalesPurchase.SalesOrPurchase.Desc.SetValue(Description);
                    if (Price > 0) itemServiceAdd.ORSalesPurchase.SalesOrPurchase.ORPrice.Price.SetValue(Math.Round(Price, 2));
                    else msgErr = "Can not update Price equals 0.";
                    // In the single-account form, the one account reference is the service income
                    // account.
                    itemServiceAdd.ORSalesPurchase.SalesOrPurchase.AccountRef.ListID.SetValue(comp.ServiceIncomeAccount);
                }
                // Sent as a single request. The returned IItemServiceRet is the created service
                // item; it is null when the add was refused.
                IMsgSetResponse responseMsgSet = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestMsgSet);
                IItemServiceRet ret = (IItemServiceRet)responseMsgSet.ResponseList.GetAt(0).Detail;
                if (ret != null)
                {
                    return ret;
                }
                Log.Add(requestMsgSet.ToXMLString());
                Log.Add(responseMsgSet.ResponseList.GetAt(0).StatusMessage);
                msgErr = responseMsgSet.ResponseList.GetAt(0).StatusMessage;
            }
            catch (Exception e)
            {
                msgErr = e.Message;
                Log.Add(e);
            }
            return null;
        }

        /// <summary>
        /// Changes a service item found by ListID and Editsequence. It sends no name, part number
        /// or accounts, only cost, price and description in the branch that Cost selects.
        /// </summary>
        public IItemServiceRet UpdateItemService(ref string msgErr, QBCompany comp)
        {
            try
            {
                IMsgSetRequest requestMsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestMsgSet.Attributes.OnError = ENRqOnError.roeStop;
                IItemServiceMod itemServiceMod = requestMsgSet.AppendItemServiceModRq();
                if (!String.IsNullOrEmpty(ListID))
                {
                    itemServiceMod.ListID.SetValue(ListID);
                }
                if (!String.IsNullOrEmpty(Editsequence))
                {
                    itemServiceMod.EditSequence.SetValue(Editsequence);
                }
                // With Cost above zero, PurchaseCost, SalesPrice and SalesDesc go into the
                // two-account mod branch. Otherwise Desc and Price go into the single-account
                // branch.
                if (Cost > 0)
                {
                    itemServiceMod.ORSalesPurchaseMod.SalesAndPurchaseMod.PurchaseCost.SetValue(Math.Round(Cost, 2));
                    if (Price > 0) itemServiceMod.ORSalesPurchaseMod.SalesAndPurchaseMod.SalesPrice.SetValue(Math.Round(Price, 2));
                    else msgErr = "Can not update Price equals 0.";
                    if (!String.IsNullOrEmpty(Description)) itemServiceMod.ORSalesPurchaseMod.SalesAndPurchaseMod.SalesDesc.SetValue(Description);
                }
                else
                {
                    if (!String.IsNullOrEmpty(Description)) itemServiceMod.ORSalesPurchaseMod.SalesOrPurchaseMod.Desc.SetValue(Description);
                    if (Price > 0) itemServiceMod.ORSalesPurchaseMod.SalesOrPurchaseMod.ORPrice.Price.SetValue(Math.Round(Price, 2));
                    else msgErr = "Can not update Price equals 0.";
                }
                // Success returns the modified service record; a refusal falls through to the
                // logging and msgErr lines below.
                IMsgSetResponse responseMsgSet = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestMsgSet);
                IItemServiceRet ret = (IItemServiceRet)responseMsgSet.ResponseList.GetAt(0).Detail;
                if (ret != null)
                {
                    return ret;
                }
                Log.Add(requestMsgSet.ToXMLString());
                Log.Add(responseMsgSet.ResponseList.GetAt(0).StatusMessage);
                msgErr = responseMsgSet.ResponseList.GetAt(0).StatusMessage;
            }
            catch (Exception e)
            {
                msgErr = e.Message;
                Log.Add(e);
            }
            return null;
        }

        /// <summary>
        /// Creates an inventory item. Unlike the other add methods, it requires a name: when Name
        /// is blank it returns null before anything is sent. The asset, cost-of-goods-sold and
        /// income accounts always come from comp.
        /// </summary>
        public IItemInventoryRet AddItemInventory(ref string msgErr, QBCompany comp)
        {
            try
            {
                IMsgSetRequest requestMsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestMsgSet.Attributes.OnError = ENRqOnError.roeStop;
                IItemInventoryAdd itemInventoryAdd = requestMsgSet.AppendItemInventoryAddRq();
                // All three account references are filled before the name check, so they are part
                // of the request whenever a request is sent.
                itemInventoryAdd.AssetAccountRef.ListID.SetValue(comp.AssetAccount);
                itemInventoryAdd.COGSAccountRef.ListID.SetValue(comp.COGSAccount);
                itemInventoryAdd.IncomeAccountRef.ListID.SetValue(comp.IncomeAccount);
                if (!String.IsNullOrEmpty(Name))
                {
                    // Cut to 31 characters and written back to Name, as in the other add methods.
                    if (Name.Length > 31) Name = Name.Substring(0, 31);
                    itemInventoryAdd.Name.SetValue(Name);
                }
                else
                {
                    // Early return: msgErr is set and the request that was being built is
                    // discarded without being sent.
                    msgErr = "Cannot import item name is blank.";
                    return null;
                }
                if (!String.IsNullOrEmpty(Description)) itemInventoryAdd.SalesDesc.SetValue(Description);
                if (!String.IsNullOrEmpty(PartNumber)) itemInventoryAdd.ManufacturerPartNumber.SetValue(PartNumber);
                // Quantity, price and cost are each sent only when above zero, rounded to two
                // decimals. For example, a quantity of 3.456 is sent as 3.46 and a cost of 0 is
                // left out.
                if (QuantityOnHand > 0) itemInventoryAdd.QuantityOnHand.SetValue(Math.Round(QuantityOnHand, 2));
                if (Price > 0) itemInventoryAdd.SalesPrice.SetValue(Math.Round(Price, 2));
                if (Cost > 0) itemInventoryAdd.PurchaseCost.SetValue(Math.Round(Cost, 2));
                // Sent as a single request. On success the returned IItemInventoryRet carries the
                // new ListID and edit sequence.
                IMsgSetResponse responseMsgSet = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestMsgSet);
                IItemInventoryRet ret = (IItemInventoryRet)responseMsgSet.ResponseList.GetAt(0).Detail;
                if (ret != null)
                {
                    return ret;
                }
                Log.Add(requestMsgSet.ToXMLString());
                Log.Add(responseMsgSet.ResponseList.GetAt(0).StatusMessage);
                msgErr = responseMsgSet.ResponseList.GetAt(0).StatusMessage;
            }
            catch (Exception e)
            {
                msgErr = e.Message;
                Log.Add(e);
            }
            return null;
        }

        /// <summary>
        /// Changes an inventory item found by ListID and Editsequence. It sends description, part
        /// number, price and cost; name, accounts and quantity on hand are not part of this mod.
        /// </summary>
        public IItemInventoryRet UpdateItemInventory(ref string msgErr, QBCompany comp)
        {
            try
            {
                IMsgSetRequest requestMsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestMsgSet.Attributes.OnError = ENRqOnError.roeStop;
                IItemInventoryMod itemInventoryMod = requestMsgSet.AppendItemInventoryModRq();
                if (!String.IsNullOrEmpty(ListID))
                {
                    itemInventoryMod.ListID.SetValue(ListID);
                }
                if (!String.IsNullOrEmpty(Editsequence))
                {
                    itemInventoryMod.EditSequence.SetValue(Editsequence);
                }
                // Description goes to SalesDesc and part number to ManufacturerPartNumber, the
                // same fields the add uses. Each is sent only when not empty.
                if (!String.IsNullOrEmpty(Description)) itemInventoryMod.SalesDesc.SetValue(Description);
                if (!String.IsNullOrEmpty(PartNumber)) itemInventoryMod.ManufacturerPartNumber.SetValue(PartNumber);
                if (Price > 0) itemInventoryMod.SalesPrice.SetValue(Math.Round(Price, 2)); else msgErr = "Cannot update Price equals 0.";
                if (Cost > 0) itemInventoryMod.PurchaseCost.SetValue(Math.Round(Cost, 2)); else msgErr = "Cannot update Cost equals 0.";
                // The returned record reflects the values after the change; a null Detail means
                // QuickBooks refused the mod.
                IMsgSetResponse responseMsgSet = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestMsgSet);
                IItemInventoryRet ret = (IItemInventoryRet)responseMsgSet.ResponseList.GetAt(0).Detail;
                if (ret != null)
                {
                    return ret;
                }
                Log.Add(requestMsgSet.ToXMLString());
                Log.Add(responseMsgSet.ResponseList.GetAt(0).StatusMessage);
                msgErr = responseMsgSet.ResponseList.GetAt(0).StatusMessage;
            }
            catch (Exception e)
            {
                msgErr = e.Message;
                Log.Add(e);
            }
            return null;
        }

        /// <summary>
        /// Creates a sales-tax item from Name, Description and Price. Price is sent as the tax
        /// rate, without rounding, and only when above zero. Name is cut and written back as in the
        /// other add methods.
        /// </summary>
        public IItemSalesTaxRet AddItemSalesTax(ref string msgErr, QBCompany comp)
        {
            try
            {
                IMsgSetRequest requestMsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestMsgSet.Attributes.OnError = ENRqOnError.roeStop;
                IItemSalesTaxAdd itemSalesTaxAdd = requestMsgSet.AppendItemSalesTaxAddRq();
                if (!String.IsNullOrEmpty(Name))
                {
                    if (Name.Length > 31) Name = Name.Substring(0, 31);
                    itemSalesTaxAdd.Name.SetValue(Name);
                }
                if (!String.IsNullOrEmpty(Description)) itemSalesTaxAdd.ItemDesc.SetValue(Description);
                // Price goes straight into TaxRate, so a Price of 8.25 is sent as the rate 8.25.
                if (Price > 0) itemSalesTaxAdd.TaxRate.SetValue(Price);
                IMsgSetResponse responseMsgSet = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestMsgSet);
                // Returns the created sales-tax record, or falls through to the logging and msgErr
                // lines below when Detail is null.
                IItemSalesTaxRet ret = (IItemSalesTaxRet)responseMsgSet.ResponseList.GetAt(0).Detail;
                if (ret != null)
                {
                    return ret;
                }
                Log.Add(requestMsgSet.ToXMLString());
                Log.Add(responseMsgSet.ResponseList.GetAt(0).StatusMessage);
                msgErr = responseMsgSet.ResponseList.GetAt(0).StatusMessage;
            }
            catch (Exception e)
            {
                msgErr = e.Message;
                Log.Add(e);
            }
            return null;
        }

        /// <summary>
        /// Changes a sales-tax item found by ListID and Editsequence, sending only the description
        /// and the rate taken from Price. The comp parameter is not read.
        /// </summary>
        public IItemSalesTaxRet UpdateItemSalesTax(ref string msgErr, QBCompany comp)
        {
            try
            {
                IMsgSetRequest requestMsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestMsgSet.Attributes.OnError = ENRqOnError.roeStop;
                IItemSalesTaxMod itemSalesTaxMod = requestMsgSet.AppendItemSalesTaxModRq();
                if (!String.IsNullOrEmpty(ListID))
                {
                    itemSalesTaxMod.ListID.SetValue(ListID);
                }
                if (!String.IsNullOrEmpty(Editsequence))
                {
                    itemSalesTaxMod.EditSequence.SetValue(Editsequence);
                }
                if (!String.IsNullOrEmpty(Description)) itemSalesTaxMod.ItemDesc.SetValue(Description);
                // The rate is sent only when above zero, so a Price of zero keeps the stored rate.
                if (Price > 0) itemSalesTaxMod.TaxRate.SetValue(Price);
                IMsgSetResponse responseMsgSet = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestMsgSet);
                IItemSalesTaxRet ret = (IItemSalesTaxRet)responseMsgSet.ResponseList.GetAt(0).Detail;
                if (ret != null)
                {
                    return ret;
                }
                Log.Add(requestMsgSet.ToXMLString());
                Log.Add(responseMsgSet.ResponseList.GetAt(0).StatusMessage);
                msgErr = responseMsgSet.ResponseList.GetAt(0).StatusMessage;
            }
            catch (Exception e)
            {
                msgErr = e.Message;
                Log.Add(e);
            }
            return null;
        }

        /// <summary>
        /// Lists the active service, inventory and non-inventory items as QBItems that carry only
        /// Id and Name; all other item kinds are skipped. It fetches pages of up to 50 items
        /// through a QBFC iterator until a response arrives without an item list. Returns null when
        /// anything outside the per-item handling throws.
        /// </summary>
        public static System.Collections.Generic.List<QBItem> GetListQBItem()
        {
            try
            {
                // Built up across all pages and returned whole at the end. An exception outside
                // the per-item handling discards it, and null is returned instead.
                System.Collections.Generic.List<QBItem> list = new System.Collections.Generic.List<QBItem>();
                IMsgSetRequest requestMsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestMsgSet.Attributes.OnError = ENRqOnError.roeStop;
                // morePages ends the loop. firstTime selects itStart for the first page and
                // itContinue with the saved iterator ID for each page after it.
                Boolean morePages = true;
                Boolean firstTime = true;
                string iteratorID = "";
                while (morePages)
                {
                    // The same message set is reused for every page, so the old request is cleared
                    // first; otherwise each round trip would also carry every earlier page's
                    // query.
                    requestMsgSet.ClearRequests();
                    IItemQuery itemQuery = requestMsgSet.AppendItemQueryRq();
                    // Each page asks for at most 50 items. With 120 active items, for example, the
                    // pages would hold 50, 50 and 20 entries.
                    itemQuery.ORListQuery.ListFilter.MaxReturned.SetValue(50);
                    itemQuery.ORListQuery.ListFilter.ActiveStatus.SetValue(ENActiveStatus.asActiveOnly);
                    if (firstTime)
                    {
                        firstTime = false;
                        itemQuery.iterator.SetValue(ENiterator.itStart);
                    }
                    else
                    {
                        // Later pages continue the same walk by passing back the iterator ID saved
                        // from the previous response.
                        itemQuery.iterator.SetValue(ENiterator.itContinue);
                        itemQuery.iteratorID.SetValue(iteratorID);
                    }
                    IMsgSetResponse responseMsgSet = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestMsgSet);
                    // The loop stops only when this cast gives null, which is how the end of the
                    // iteration, or a failed page, appears here.
                    IORItemRetList detail = (IORItemRetList)responseMsgSet.ResponseList.GetAt(0).Detail;
                    if (detail != null)
                    {
                        // Saved before the entries are read, so the next pass continues from this
                        // page.
                        iteratorID = responseMsgSet.ResponseList.GetAt(0).iteratorID;
                        for (int i = 0; i < detail.Count; i++)
                        {
                            // One bad entry is caught and logged inside this try, so it does not
                            // stop the rest of the page or the remaining pages.
                            try
                            {
                                // Only service, inventory and non-inventory entries get past this
                                // test; discount, tax, group and other kinds go straight to the
                                // next entry.
                                if (detail.GetAt(i).ItemServiceRet != null
                                    || detail.GetAt(i).ItemInventoryRet != null
                                    || detail.GetAt(i).ItemNonInventoryRet != null)
                                { }
                                else continue;
                                IORItemRet iORItemRet = detail.GetAt(i);
                                if (iORItemRet != null)
                                {
                                    // The checks follow the same order as the filter above, and
                                    // each entry holds a single kind, so each entry produces at
                                    // most one QBItem.
                                    if (detail.GetAt(i).ItemServiceRet != null)
                                    {
                                        QBItem item = new QBItem();
                                        item.Id = iORItemRet.ItemServiceRet.ListID.GetValue();
                                        item.Name = iORItemRet.ItemServiceRet.Name.GetValue();
                                        list.Add(item);
                                    }
                                    else if (detail.GetAt(i).ItemInventoryRet != null)
                                    {
                                        QBItem item = new QBItem();
                                        item.Id = iORItemRet.ItemInventoryRet.ListID.GetValue();
                                        item.Name = iORItemRet.ItemInventoryRet.Name.GetValue();
                                        list.Add(item);
                                    }
                                    else if (detail.GetAt(i).ItemNonInventoryRet != null)
                                    {
                                        QBItem item = new QBItem();
                                        item.Id = iORItemRet.ItemNonInventoryRet.ListID.GetValue();
                                        item.Name = iORItemRet.ItemNonInventoryRet.Name.GetValue();
                                        list.Add(item);
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                Log.Add(e);
                            }
                        }
                    }
                    else
                    {
                        morePages = false;
                    }
                }
                // Only the final page without a list ends the loop, so at this point every page
                // has been read.
                return list;
            }
            catch (Exception e)
            {
                Log.Add(e);
                return null;
            }
        }

        /// <summary>
        /// Looks up one item by name, of any kind and whether active or inactive. On a match it
        /// returns the QBFC entry and reuses msgErr to pass the kind as a lowercase word such as
        /// "service" or "discount". Two queries go out together: a name-contains search and an
        /// exact full-name lookup. The second is read only when the first gives no list.
        /// </summary>
        public static IORItemRet GetItem(ref string msgErr, string ItemName)
        {
            try
            {
                // The name is cut to 31 characters before the search, the same cut the add methods
                // apply before saving. A null ItemName throws here, and the catch puts the
                // exception text into msgErr.
                if (ItemName.Length > 31)
                {
                    ItemName = ItemName.Substring(0, 31);
                }
                IMsgSetRequest requestMsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestMsgSet.Attributes.OnError = ENRqOnError.roeStop;

                // First request: a contains match on the name over active and inactive items. It
                // can return several items whose names include the text, so the names are checked
                // one by one below.
                IItemQuery itemQuery = requestMsgSet.AppendItemQueryRq();
                itemQuery.ORListQuery.ListFilter.ORNameFilter.NameFilter.Name.SetValue(ItemName);
                itemQuery.ORListQuery.ListFilter.ORNameFilter.NameFilter.MatchCriterion.SetValue(ENMatchCriterion.mcContains);
                itemQuery.ORListQuery.ListFilter.ActiveStatus.SetValue(ENActiveStatus.asAll);
                // Second request in the same set: an exact lookup by full name. It is read only
                // when the first request gives no list.
                IItemQuery itemQuery1 = requestMsgSet.AppendItemQueryRq();
                itemQuery1.ORListQuery.FullNameList.Add(ItemName);
                IMsgSetResponse responseMsgSet = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestMsgSet);

                IORItemRetList detail = (IORItemRetList)responseMsgSet.ResponseList.GetAt(0).Detail;
                if (detail != null)
                {
                    // Each candidate name is compared with its spaces removed and in lower case,
                    // so "Labor Hours" matches the search text "laborhours" and also "LABOR
                    // HOURS". The first entry that matches is returned.
                    for (int i = 0; i < detail.Count; i++)
                    {
                        // An entry holds only one kind, so this else-if chain compares exactly one
                        // name for each entry and sets msgErr to the word for that kind.
                        if (detail.GetAt(i).ItemServiceRet != null)
                        {
                            if (detail.GetAt(i).ItemServiceRet.Name.GetValue().Replace(" ", "").ToLower() == ItemName.Replace(" ", "").ToLower())
                            {
                                msgErr = "service";
                                return detail.GetAt(i);
                            }
                        }
                        else if (detail.GetAt(i).ItemInventoryRet != null)
                        {
                            if (detail.GetAt(i).ItemInventoryRet.Name.GetValue().Replace(" ", "").ToLower() == ItemName.Replace(" ", "").ToLower())
                            {
                                msgErr = "inventory";
                                return detail.GetAt(i);
                            }
                        }
                        else if (detail.GetAt(i).ItemNonInventoryRet != null)
                        {
                            if (detail.GetAt(i).ItemNonInventoryRet.Name.GetValue().Replace(" ", "").ToLower() == ItemName.Replace(" ", "").ToLower())
                            {
                                msgErr = "noninventory";
                                return detail.GetAt(i);
                            }
                        }
                        else if (detail.GetAt(i).ItemDiscountRet != null)
                        {
                            if (detail.GetAt(i).ItemDiscountRet.Name.GetValue().Replace(" ", "").ToLower() == ItemName.Replace(" ", "").ToLower())
                            {
                                msgErr = "discount";
                                return detail.GetAt(i);
                            }
                        }
                        else if (detail.GetAt(i).ItemSalesTaxRet != null)
                        {
                            if (detail.GetAt(i).ItemSalesTaxRet.Name.GetValue().Replace(" ", "").ToLower() == ItemName.Replace(" ", "").ToLower())
                            {
                                msgErr = "salestax";
                                return detail.GetAt(i);
                            }
                        }
                        else if (detail.GetAt(i).ItemSalesTaxGroupRet != null)
                        {
                            if (detail.GetAt(i).ItemSalesTaxGroupRet.Name.GetValue().Replace(" ", "").ToLower() == ItemName.Replace(" ", "").ToLower())
                            {
                                msgErr = "salestaxgroup";
                                return detail.GetAt(i);
                            }
                        }
                        else if (detail.GetAt(i).ItemSubtotalRet != null)
                        {
                            if (detail.GetAt(i).ItemSubtotalRet.Name.GetValue().Replace(" ", "").ToLower() == ItemName.Replace(" ", "").ToLower())
                            {
                                msgErr = "subtotal";
                                return detail.GetAt(i);
                            }
                        }
                        else if (detail.GetAt(i).ItemPaymentRet != null)
                        {
                            if (detail.GetAt(i).ItemPaymentRet.Name.GetValue().Replace(" ", "").ToLower() == ItemName.Replace(" ", "").ToLower())
                            {
                                msgErr = "payment";
                                return detail.GetAt(i);
                            }
                        }
                        else if (detail.GetAt(i).ItemOtherChargeRet != null)
                        {
                            if (detail.GetAt(i).ItemOtherChargeRet.Name.GetValue().Replace(" ", "").ToLower() == ItemName.Replace(" ", "").ToLower())
                            {
                                msgErr = "othercharge";
                                return detail.GetAt(i);
                            }
                        }
                        else if (detail.GetAt(i).ItemInventoryAssemblyRet != null)
                        {
                            if (detail.GetAt(i).ItemInventoryAssemblyRet.Name.GetValue().Replace(" ", "").ToLower() == ItemName.Replace(" ", "").ToLower())
                            {
                                msgErr = "inventoryassembly";
                                return detail.GetAt(i);
                            }
                        }
                        else if (detail.GetAt(i).ItemGroupRet != null)
                        {
                            if (detail.GetAt(i).ItemGroupRet.Name.GetValue().Replace(" ", "").ToLower() == ItemName.Replace(" ", "").ToLower())
                            {
                                msgErr = "group";
                                return detail.GetAt(i);
                            }
                        }
                        else if (detail.GetAt(i).ItemFixedAssetRet != null)
                        {
                            if (detail.GetAt(i).ItemFixedAssetRet.Name.GetValue().Replace(" ", "").ToLower() == ItemName.Replace(" ", "").ToLower())
                            {
                                msgErr = "fixedasset";
                                return detail.GetAt(i);
                            }
                        }
                    }
                }
                else
                {
                    // Fallback when the contains search returned no list. Only the first entry of
                    // the exact lookup is examined.
                    detail = (IORItemRetList)responseMsgSet.ResponseList.GetAt(1).Detail;
                    if (detail != null)
                    {
                        // Service, inventory, non-inventory and discount entries still need the
                        // space- and case-insensitive name check before they are returned.
                        if (detail.GetAt(0).ItemServiceRet != null)
                        {
                            if (detail.GetAt(0).ItemServiceRet.Name.GetValue().Replace(" ", "").ToLower() == ItemName.Replace(" ", "").ToLower())
                            {
                                msgErr = "service";
                                return detail.GetAt(0);
                            }
                        }
                        else if (detail.GetAt(0).ItemInventoryRet != null)
                        {
                            if (detail.GetAt(0).ItemInventoryRet.Name.GetValue().Replace(" ", "").ToLower() == ItemName.Replace(" ", "").ToLower())
                            {
                                msgErr = "inventory";
                                return detail.GetAt(0);
                            }
                        }
                        else if (detail.GetAt(0).ItemNonInventoryRet != null)
                        {
                            if (detail.GetAt(0).ItemNonInventoryRet.Name.GetValue().Replace(" ", "").ToLower() == ItemName.Replace(" ", "").ToLower())
                            {
                                msgErr = "noninventory";
                                return detail.GetAt(0);
                            }
                        }
                        else if (detail.GetAt(0).ItemDiscountRet != null)
                        {
                            if (detail.GetAt(0).ItemDiscountRet.Name.GetValue().Replace(" ", "").ToLower() == ItemName.Replace(" ", "").ToLower())
                            {
                                msgErr = "discount";
                                return detail.GetAt(0);
                            }
                        }
                        else
                        {
                            // Any other kind is returned without comparing its name, and msgErr is
                            // set to "Other".
                            msgErr = "Other";
                            return detail.GetAt(0);
                        }
                    }
                    // Neither request matched. Status codes 500 and 1 clear msgErr, so the caller
                    // gets null with an empty message; any other code passes its status message
                    // through to msgErr.
                    if (responseMsgSet.ResponseList.GetAt(0).StatusCode == 500)
                    {
                        msgErr = "";
                    }
                    else if (responseMsgSet.ResponseList.GetAt(0).StatusCode == 1)
                    {
                        msgErr = "";
                    }
                    else
                    {
                        msgErr = responseMsgSet.ResponseList.GetAt(0).StatusMessage;
                    }
                }
            }
            catch (Exception e)
            {
                msgErr = e.Message;
                Log.Add(e);
            }
            // Reached when nothing matches, after a handled status or after an exception. When the
            // first search has entries but none of them matches, msgErr is left as the caller
            // passed it.
            return null;
        }

        /// <summary>
        /// Collects the active service, inventory and non-inventory items that changed since their
        /// last recorded sync, as full QBItems keyed by ListID. Paging works as in GetListQBItem.
        /// Each entry is compared with the sync records before it is converted, and price, cost and
        /// description are read from whichever sales block the item uses.
        /// </summary>
        public static Hashtable GetQBItems()
        {
            try
            {
                // Loads the sync records, keyed by ListID, once before paging. When this table is
                // null, no item is skipped.
                Hashtable QBItemSyncedList = QBItemSynced.GetQBItemSynced();

                // Keyed by ListID; if the same ListID arrived twice, the later QBItem would
                // replace the earlier one.
                Hashtable ItemList = new Hashtable();
                IMsgSetRequest requestMsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestMsgSet.Attributes.OnError = ENRqOnError.roeStop;
                Boolean morePages = true;
                Boolean firstTime = true;
                string iteratorID = "";
                while (morePages)
                {
                    // The reused message set is cleared for each page, as in GetListQBItem.
                    requestMsgSet.ClearRequests();
                    IItemQuery itemQuery = requestMsgSet.AppendItemQueryRq();
                    itemQuery.ORListQuery.ListFilter.MaxReturned.SetValue(50);
                    itemQuery.ORListQuery.ListFilter.ActiveStatus.SetValue(ENActiveStatus.asActiveOnly);
                    if (firstTime)
                    {
                        firstTime = false;
                        itemQuery.iterator.SetValue(ENiterator.itStart);
                    }
                    else
                    {
                        itemQuery.iterator.SetValue(ENiterator.itContinue);
                        itemQuery.iteratorID.SetValue(iteratorID);
                    }
                    IMsgSetResponse responseMsgSet = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestMsgSet);
                    IORItemRetList detail = (IORItemRetList)responseMsgSet.ResponseList.GetAt(0).Detail;
                    if (detail != null)
                    {
                        iteratorID = responseMsgSet.ResponseList.GetAt(0).iteratorID;
                        for (int i = 0; i < detail.Count; i++)
                        {
                            try
                            {
                                if (detail.GetAt(i).ItemServiceRet != null
                                    || detail.GetAt(i).ItemInventoryRet != null
                                    || detail.GetAt(i).ItemNonInventoryRet != null)
                                { }
                                else continue;

                                IORItemRet iORItemRet = detail.GetAt(i);
                                if (iORItemRet != null)
                                {
                                    if (detail.GetAt(i).ItemServiceRet != null)
                                    {
                                        // An item is left out when its TimeModified is earlier
                                        // than its recorded SyncedDate. An item modified at or
                                        // after that moment, or one with no sync record, is
                                        // returned.
                                        if (QBItemSyncedList != null && QBItemSyncedList[iORItemRet.ItemServiceRet.ListID.GetValue()] != null)
                                        {
                                            QBItemSynced qbItemSynced = QBItemSyncedList[iORItemRet.ItemServiceRet.ListID.GetValue()] as QBItemSynced;
                                            if (qbItemSynced.SyncedDate != null)
                                            {
                                                // DateTime.Parse throws on text that is not a date.
                                                // The per-item catch then logs the error and the
                                                // item is left out of the result.
                                                DateTime SyncedDate = DateTime.Parse(qbItemSynced.SyncedDate);
                                                DateTime TimeModified = iORItemRet.ItemServiceRet.TimeModified.GetValue();
                                                if (TimeModified < SyncedDate)
                                                {
                                                    continue;
                                                }
                                            }
                                        }
                                        QBItem item = new QBItem();
                                        item.Id = iORItemRet.ItemServiceRet.ListID.GetValue();
                                        item.Name = iORItemRet.ItemServiceRet.Name.GetValue();
                                        item.PartNumber = "";
                                        // Only one of the two forms is present. The single-account
                                        // form has no purchase cost, so Cost is set to zero there.
                                        if (iORItemRet.ItemServiceRet.ORSalesPurchase.SalesOrPurchase != null)
                                        {
                                            if (iORItemRet.ItemServiceRet.ORSalesPurchase.SalesOrPurchase.ORPrice != null
                                                && iORItemRet.ItemServiceRet.ORSalesPurchase.SalesOrPurchase.ORPrice.Price != null)
                                                item.Price = iORItemRet.ItemServiceRet.ORSalesPurchase.SalesOrPurchase.ORPrice.Price.GetValue();
                                            item.Cost = 0;
                                            if (iORItemRet.ItemServiceRet.ORSalesPurchase.SalesOrPurchase.Desc != null)
                                                item.Description = iORItemRet.ItemServiceRet.ORSalesPurchase.SalesOrPurchase.Desc.GetValue();
                                        }
                                        else if (iORItemRet.ItemServiceRet.ORSalesPurchase.SalesAndPurchase != null)
                                        {
                                            // In the two-account form, sales price, purchase cost
                                            // and sales description are each read only when
                                            // QuickBooks returned them; absent ones keep the
                                            // constructor values.
                                            if (iORItemRet.ItemServiceRet.ORSalesPurchase.SalesAndPurchase.SalesPrice != null)
                                                item.Price = iORItemRet.ItemServiceRet.ORSalesPurchase.SalesAndPurchase.SalesPrice.GetValue();
                                            if (iORItemRet.ItemServiceRet.ORSalesPurchase.SalesAndPurchase.PurchaseCost != null)
                                                item.Cost = iORItemRet.ItemServiceRet.ORSalesPurchase.SalesAndPurchase.PurchaseCost.GetValue();
                                            if (iORItemRet.ItemServiceRet.ORSalesPurchase.SalesAndPurchase.SalesDesc != null)
                                                item.Description = iORItemRet.ItemServiceRet.ORSalesPurchase.SalesAndPurchase.SalesDesc.GetValue();
                                        }
                                        // Services have no stock, so the quantity is fixed at
                                        // zero.
                                        item.QuantityOnHand = 0;
                                        item.ItemType = "service";
                                        item.IsInventory = false;
                                        ItemList[item.Id] = item;
                                    }
                                    else if (detail.GetAt(i).ItemInventoryRet != null)
                                    {
                                        // The same sync-date skip as for services, looked up by
                                        // this inventory item's ListID.
                                        if (QBItemSyncedList != null && QBItemSyncedList[iORItemRet.ItemInventoryRet.ListID.GetValue()] != null)
                                        {
                                            QBItemSynced qbItemSynced = QBItemSyncedList[iORItemRet.ItemInventoryRet.ListID.GetValue()] as QBItemSynced;
                                            if (qbItemSynced.SyncedDate != null)
                                            {
                                                DateTime SyncedDate = DateTime.Parse(qbItemSynced.SyncedDate);
                                                DateTime TimeModified = iORItemRet.ItemInventoryRet.TimeModified.GetValue();
                                                if (TimeModified < SyncedDate)
                                                {
                                                    continue;
                                                }
                                            }
                                        }
                                        QBItem item = new QBItem();
                                        item.Id = iORItemRet.ItemInventoryRet.ListID.GetValue();
                                        item.Name = iORItemRet.ItemInventoryRet.Name.GetValue();
                                        // Inventory items keep price, cost and description as
                                        // direct fields rather than in an OR block, and each is
                                        // copied only when present.
                                        if (iORItemRet.ItemInventoryRet.ManufacturerPartNumber != null)
                                            item.PartNumber = iORItemRet.ItemInventoryRet.ManufacturerPartNumber.GetValue();
                                        if (iORItemRet.ItemInventoryRet.SalesPrice != null)
                                            item.Price = iORItemRet.ItemInventoryRet.SalesPrice.GetValue();
                                        if (iORItemRet.ItemInventoryRet.PurchaseCost != null)
                                            item.Cost = iORItemRet.ItemInventoryRet.PurchaseCost.GetValue();
                                        if (iORItemRet.ItemInventoryRet.SalesDesc != null)
                                            item.Description = iORItemRet.ItemInventoryRet.SalesDesc.GetValue();
                                        // Quantity on hand is read only for this kind and only
                                        // when returned; otherwise it stays at zero.
                                        if (iORItemRet.ItemInventoryRet.QuantityOnHand != null)
                                            item.QuantityOnHand = iORItemRet.ItemInventoryRet.QuantityOnHand.GetValue();
                                        item.ItemType = "inventory";
                                        item.IsInventory = true;
                                        ItemList[item.Id] = item;
                                    }
                                    else if (detail.GetAt(i).ItemNonInventoryRet != null)
                                    {
                                        // The same sync-date skip, applied to non-inventory items.
                                        if (QBItemSyncedList != null && QBItemSyncedList[iORItemRet.ItemNonInventoryRet.ListID.GetValue()] != null)
                                        {
                                            QBItemSynced qbItemSynced = QBItemSyncedList[iORItemRet.ItemNonInventoryRet.ListID.GetValue()] as QBItemSynced;
                                            if (qbItemSynced.SyncedDate != null)
                                            {
                                                DateTime SyncedDate = DateTime.Parse(qbItemSynced.SyncedDate);
                                                DateTime TimeModified = iORItemRet.ItemNonInventoryRet.TimeModified.GetValue();
                                                if (TimeModified < SyncedDate)
                                                {
                                                    continue;
                                                }
                                            }
                                        }
                                        QBItem item = new QBItem();
                                        item.Id = iORItemRet.ItemNonInventoryRet.ListID.GetValue();
                                        item.Name = iORItemRet.ItemNonInventoryRet.Name.GetValue();
                                        if (iORItemRet.ItemNonInventoryRet.ManufacturerPartNumber != null)
                                            item.PartNumber = iORItemRet.ItemNonInventoryRet.ManufacturerPartNumber.GetValue();
                                        // Read with the same two-form logic as the service branch
                                        // above, with Cost set to zero in the single-account form.
                                        if (iORItemRet.ItemNonInventoryRet.ORSalesPurchase.SalesOrPurchase != null)
                                        {
                                            if (iORItemRet.ItemNonInventoryRet.ORSalesPurchase.SalesOrPurchase.ORPrice != null
                                                && iORItemRet.ItemNonInventoryRet.ORSalesPurchase.SalesOrPurchase.ORPrice.Price != null)
                                                item.Price = iORItemRet.ItemNonInventoryRet.ORSalesPurchase.SalesOrPurchase.ORPrice.Price.GetValue();
                                            item.Cost = 0;
                                            if (iORItemRet.ItemNonInventoryRet.ORSalesPurchase.SalesOrPurchase.Desc != null)
                                                item.Description = iORItemRet.ItemNonInventoryRet.ORSalesPurchase.SalesOrPurchase.Desc.GetValue();
                                        }
                                        else if (iORItemRet.ItemNonInventoryRet.ORSalesPurchase.SalesAndPurchase != null)
                                        {
                                            if (iORItemRet.ItemNonInventoryRet.ORSalesPurchase.SalesAndPurchase.SalesPrice != null)
                                                item.Price = iORItemRet.ItemNonInventoryRet.ORSalesPurchase.SalesAndPurchase.SalesPrice.GetValue();
                                            if (iORItemRet.ItemNonInventoryRet.ORSalesPurchase.SalesAndPurchase.PurchaseCost != null)
                                                item.Cost = iORItemRet.ItemNonInventoryRet.ORSalesPurchase.SalesAndPurchase.PurchaseCost.GetValue();
                                            if (iORItemRet.ItemNonInventoryRet.ORSalesPurchase.SalesAndPurchase.SalesDesc != null)
                                                item.Description = iORItemRet.ItemNonInventoryRet.ORSalesPurchase.SalesAndPurchase.SalesDesc.GetValue();
                                        }
                                        item.QuantityOnHand = 0;
                                        item.IsInventory = true;
                                        item.ItemType = "noninventory";
                                        ItemList[item.Id] = item;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // A failure on one entry, including a bad sync date, is logged and
                                // only that item is lost.
                                Log.Add(e);
                            }
                        }
                    }
                    else
                    {
                        morePages = false;
                    }
                }
                // Every page has been read; items that were skipped or failed are simply missing
                // from the table.
                return ItemList;
            }
            catch (Exception e)
            {
                Log.Add(e);
            }
            return null;
        }

        /// <summary>
        /// Builds a lookup of active sales-tax items and sales-tax groups, mapping each name with
        /// spaces removed and in lower case to the name as stored. Both queries go out in one
        /// message set, and the tax items are read before the groups.
        /// </summary>
        public static Hashtable GetItemSalesTaxs()
        {
            try
            {
                Log.Add("GetItemSalesTaxs()");
                Hashtable ListName = new Hashtable();

                IMsgSetRequest requestMsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestMsgSet.Attributes.OnError = ENRqOnError.roeStop;

                // Two requests in one set: entry 0 of the response list holds the tax items and
                // entry 1 the tax groups.
                IItemSalesTaxQuery itemSalesTaxQuery = requestMsgSet.AppendItemSalesTaxQueryRq();
                itemSalesTaxQuery.ORListQueryWithOwnerIDAndClass.ListWithClassFilter.ActiveStatus.SetValue(ENActiveStatus.asActiveOnly);
                IItemSalesTaxGroupQuery itemSalesTaxGroupQuery = requestMsgSet.AppendItemSalesTaxGroupQueryRq();
                itemSalesTaxGroupQuery.ORListQuery.ListFilter.ActiveStatus.SetValue(ENActiveStatus.asActiveOnly);

                IMsgSetResponse responseMsgSet = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestMsgSet);
                // A null list here only means there are no tax items or the request failed; the
                // groups are still read below.
                IItemSalesTaxRetList detail = (IItemSalesTaxRetList)responseMsgSet.ResponseList.GetAt(0).Detail;
                if (detail != null)
                {
                    for (int i = 0; i < detail.Count; i++)
                    {
                        try
                        {
                            // The key is the normalised name and the value the original, so "State
                            // Tax" is stored under "statetax". Callers can then look up a name
                            // typed with different spaces or case.
                            ListName[detail.GetAt(i).Name.GetValue().ToLower().Replace(" ", "")] = detail.GetAt(i).Name.GetValue();
                        }
                        catch (Exception e)
                        {
                            Log.Add(e);
                        }
                    }
                }
                try
                {
                    // Read inside its own try, so a failed group response is logged without losing
                    // the tax items already collected.
                    IItemSalesTaxGroupRetList detail1 = (IItemSalesTaxGroupRetList)responseMsgSet.ResponseList.GetAt(1).Detail;
                    if (detail1 != null)
                    {
                        for (int i = 0; i < detail1.Count; i++)
                        {
                            try
                            {
                                // A group whose key equals a tax item's key replaces that entry,
                                // because groups are added second. Errors on single group entries
                                // are dropped without logging.
                                ListName[detail1.GetAt(i).Name.GetValue().ToLower().Replace(" ", "")] = detail1.GetAt(i).Name.GetValue();
                            }
                            catch
                            {

                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Add(e);
                }

                // Returned even when both lists were empty or missing, in which case the table is
                // empty rather than null.
                return ListName;
            }
            catch (Exception e)
            {
                Log.Add(e);
            }
            return null;
        }

        /// <summary>
        /// Builds a lookup from each active discount item's normalised name to its FullName. It
        /// returns null, not an empty table, when the query yields no list.
        /// </summary>
        public static Hashtable GetItemDiscounts()
        {
            try
            {
                Hashtable ListName = new Hashtable();
                IMsgSetRequest requestMsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBXmlMajorVersion, QBXmlMinorVersion);
                requestMsgSet.Attributes.OnError = ENRqOnError.roeStop;

                // A single query restricted to active discount items; the other filters are left
                // unset.
                IItemDiscountQuery itemQuery = requestMsgSet.AppendItemDiscountQueryRq();
                itemQuery.ORListQueryWithOwnerIDAndClass.ListWithClassFilter.ActiveStatus.SetValue(ENActiveStatus.asActiveOnly);
                IMsgSetResponse responseMsgSet = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestMsgSet);

                IItemDiscountRetList detail = (IItemDiscountRetList)responseMsgSet.ResponseList.GetAt(0).Detail;
                if (detail != null)
                {
                    for (int i = 0; i < detail.Count; i++)
                    {
                        try
                        {
                            // The key comes from Name and the value from FullName, which differ
                            // for sub-items: a sub-item named "Promo" under "Discounts" is stored
                            // as key "promo" with value "Discounts:Promo".
                            ListName[detail.GetAt(i).Name.GetValue().ToLower().Replace(" ", "")] = detail.GetAt(i).FullName.GetValue();
                        }
                        catch
                        {

                        }
                    }
                    // Returned only when the query produced a list; no list, a failed query or an
                    // exception all lead to null.
                    return ListName;
                }
            }
            catch (Exception e)
            {
                Log.Add(e);
            }
            return null;
        }
    }
}
