/*
 * Builds QBFC invoice add and modify requests from an invoice held in memory, and looks invoices
 * up by reference number. Add and Mod first resolve the customer, creating it when the lookup
 * finds none. They then fill the header fields, resolve or create the sales tax, terms, class and
 * line items, send one request and, on success, report the QuickBooks TxnID back through
 * ServiceSync. Both use the shared lookup tables in Constants, keyed by names lowercased with
 * spaces removed (class keys are only lowercased), and add each entry they create so later
 * invoices find it there. Failures come back as a null result with text in the ref message string,
 * not as exceptions.
 */
namespace QuickBooksSync
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using QBFC13Lib;

	/// <summary>
	/// Holds one invoice's header, addresses and lines. Mod also needs the TxnID and EditSequence
	/// of the invoice already in QuickBooks, which come back inside the IInvoiceRet returned by Add
	/// or Exist.
	/// </summary>
	public class QBInvoice
	{
		#region constructor

		/// <summary>
		/// Every string starts empty, both dates start at DateTime.MinValue and both addresses
		/// start as empty objects. Add and Mod treat these defaults as "not given" and leave those
		/// fields out of the request. They read address parts directly, so the addresses must stay
		/// non-null.
		/// </summary>
		public QBInvoice()
		{
			InvID = "";
			InvoiceNo = "";
			Terms = "";
			CustomerName = "";
			TxnDate = DateTime.MinValue;
			Memo = "";
			PONumber = "";
			listLine = new List<QBInvoiceLine>();
			EditSequence = "";
			TxnID = "";
			TotalAmount = 0;
			SalesTaxCodeName = "";
			DueDate = DateTime.MinValue;
			BillAddress = new QBAddress();
			ShipAddress = new QBAddress();
		}

		#endregion

		#region get, set
		/// <summary>
		/// get, set weborder Inv ID
		/// </summary>
		public string InvID { get; set; }
		/// <summary>
		/// set, get Txn ID
		/// </summary>
		public string TxnID { get; set; }
		/// <summary>
		/// set, get Inv No
		/// </summary>
		public string InvoiceNo { get; set; }
		/// <summary>
		/// set, get terms: 2/10N30
		/// </summary>
		public string Terms { get; set; }
		/// <summary>
		/// set, get customer name
		/// </summary>
		public string CustomerName { get; set; }
		/// <summary>
		/// set, get txn date of invoice
		/// </summary>
		public DateTime TxnDate { get; set; }
		/// <summary>
		/// set, get duedate of invoice
		/// </summary>
		public DateTime DueDate { get; set; }
		/// <summary>
		/// set, get PO number
		/// </summary>
		public string PONumber { get; set; }
		/// <summary>
		/// set, get Memo of invoice
		/// </summary>
		public string Memo { get; set; }
		/// <summary>
		/// set, get list of Invoice Lines of invoice
		/// </summary>
		public List<QBInvoiceLine> listLine;
		/// <summary>
		/// set, get Billing address
		/// </summary>
		public QBAddress BillAddress;
		/// <summary>
		/// set, get shipping address
		/// </summary>
		public QBAddress ShipAddress;
		/// <summary>
		/// set, get Edit sequence of Invoice in QB
		/// </summary>
		public string EditSequence { get; set; }
		/// <summary>
		/// set, get total amount of Invoice
		/// </summary>
		public double TotalAmount { get; set; }
		/// <summary>
		/// set, get Customer Sales Tax Code Name
		/// </summary>
		public string SalesTaxCodeName { get; set; }
		#endregion

        #region funcs

        #region Add
        /// <summary>
        /// Creates the invoice in QuickBooks and returns the IInvoiceRet from the response, or null
        /// with msgResult set. A sales tax, terms or class that cannot be found or created leaves a
        /// message but the invoice is still sent, so a non-null result can come with text in
        /// msgResult. A customer or item that cannot be resolved returns null before anything is
        /// sent. comp supplies the AR account ListID, the class import level, the default taxable
        /// and non-taxable tax code ListIDs, and the URL, Key and Token for the callback.
        /// </summary>
        public IInvoiceRet Add(ref string msgResult, QBCompany comp)
		{
			try
			{
				// Filled from QuickBooks' answer rather than from CustomerName, so the reference
				// uses the full name QuickBooks stores.
				string CustomerFullName = "";
				//Check exist customer
				QBCustomer cus = QBCustomer.Exist(ref msgResult, CustomerName, null, true);
				// A null customer with an empty msgResult is read as "not found", and a customer
				// is created from CustomerName with this invoice's addresses. A null customer with
				// a message ends the add and keeps that message.
				if (cus == null && msgResult == "")
				{
					QBCustomer newCustomer = new QBCustomer();
					newCustomer.FullyQualifiedName = CustomerName;
					if (this.BillAddress != null)
						newCustomer.BillAddress = this.BillAddress;
					if (this.ShipAddress != null)
						newCustomer.ShipAddress = this.ShipAddress;
					// If creating the customer fails, whatever the Add call left in msgResult is
					// returned with null and no invoice request is built.
					ICustomerRet cusRet = newCustomer.Add(ref msgResult);
					if (cusRet != null)
					{
						CustomerFullName = cusRet.FullName.GetValue();
					}
					else
						return null;
				}
				else
					if (cus == null && msgResult != "")
						return null;
					else
						CustomerFullName = cus.FullName;

				//-------------------------------------

				IMsgSetRequest requestMsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBHelpers.QBCommunication.QBXmlMajorVersion, QBHelpers.QBCommunication.QBXmlMinorVersion);
				// roeContinue tells QuickBooks to keep processing later requests after an error.
				// This set holds only the one InvoiceAdd, whose result is read back at index 0
				// below.
				requestMsgSet.Attributes.OnError = ENRqOnError.roeContinue;
				IInvoiceAdd InvoiceAdd = requestMsgSet.AppendInvoiceAddRq();

				//Customer
				InvoiceAdd.CustomerRef.FullName.SetValue(CustomerFullName);
				// MinValue is the "unset" marker from the constructor, so an unset date is left
				// out of the request entirely.
				if (TxnDate > DateTime.MinValue)
					InvoiceAdd.TxnDate.SetValue(TxnDate);
				if (DueDate > DateTime.MinValue)
					InvoiceAdd.DueDate.SetValue(DueDate);
				if (!String.IsNullOrEmpty(InvoiceNo))
					InvoiceAdd.RefNumber.SetValue(InvoiceNo);

				//used accountReference type
				if (!string.IsNullOrEmpty(comp.ARAccount))
					InvoiceAdd.ARAccountRef.ListID.SetValue(comp.ARAccount);
				// PONumber
				if (!String.IsNullOrEmpty(PONumber))
				{
					// PONumber keeps at most its first 25 characters. For example, a 30-character
					// value is sent as characters 0 through 24, and the last 5 are dropped.
					if (PONumber.Length <= 25)
						InvoiceAdd.PONumber.SetValue(PONumber);
					else
						InvoiceAdd.PONumber.SetValue(PONumber.Substring(0, 25));
				}
				//Sales tax
				if (!string.IsNullOrEmpty(SalesTaxCodeName))
				{
					// Holds the detail from a failed create. It is appended to a message that
					// replaces msgResult rather than adding to it.
					string msgErrCode = "";
					// For US company files the invoice-level tax is a sales tax item
					// (ItemSalesTaxRef). For other countries it is a customer sales tax code
					// (CustomerSalesTaxCodeRef). Lookup keys drop case and spaces, so "State Tax"
					// and "statetax" hit the same entry.
					if (Constants.cQBCountry == "US")
					{
						if (Constants.HashQBItemsSalesTax != null && Constants.HashQBItemsSalesTax[SalesTaxCodeName.ToLower().Replace(" ", "")] != null)
							InvoiceAdd.ItemSalesTaxRef.FullName.SetValue(Constants.HashQBItemsSalesTax[SalesTaxCodeName.ToLower().Replace(" ", "")].ToString());
						else
						{
							//Create new
							QBItem qbItem = new QBItem();
							qbItem.Name = SalesTaxCodeName;
							// A missing sales tax item is created under SalesTaxCodeName. The name
							// QuickBooks returns is then used and cached, so the next invoice with
							// this code takes the lookup path.
							IItemSalesTaxRet itemSalesTaxRet = qbItem.AddItemSalesTax(ref msgErrCode, comp);
                            if (itemSalesTaxRet != null)
                            {
                                InvoiceAdd.ItemSalesTaxRef.FullName.SetValue(itemSalesTaxRet.Name.GetValue());
                                Constants.HashQBItemsSalesTax[itemSalesTaxRet.Name.GetValue().ToLower().Replace(" ", "")] = itemSalesTaxRet.Name.GetValue();
                            }
                            else
                            {
                                msgResult = "Sales Tax Code Name \"" + SalesTaxCodeName + "\" cannot created in QuickBooks." + msgErrCode;
                            }
                        }
					}
					else
					{
						// Outside the US a missing code is only created when it is at most 3
						// characters long. For example, "GST" is tried, while "GST5" is not:
						// msgResult gets the message with an empty detail part, and the invoice
						// goes out with no customer tax code.
						if (Constants.HashQBSalesTaxCode != null && Constants.HashQBSalesTaxCode[SalesTaxCodeName.ToLower().Replace(" ", "")] != null)
							InvoiceAdd.CustomerSalesTaxCodeRef.FullName.SetValue(Constants.HashQBSalesTaxCode[SalesTaxCodeName.ToLower().Replace(" ", "")].ToString());
						else
						{
							//Create new
							if (SalesTaxCodeName.Length <= 3)
							{
								msgErrCode = "";
								ISalesTaxCodeRet salesTaxCodeRet = QBSalesTaxCode.Add(ref msgErrCode, SalesTaxCodeName);
								if (salesTaxCodeRet != null)
								{
									InvoiceAdd.CustomerSalesTaxCodeRef.FullName.SetValue(salesTaxCodeRet.Name.GetValue());
									// Caches the created code under its normalized name so later
									// invoices skip the create.
									Constants.HashQBSalesTaxCode[salesTaxCodeRet.Name.GetValue().ToLower().Replace(" ", "")] = salesTaxCodeRet.Name.GetValue();
								}
								else
								{
									msgResult = "Sales Tax Code Name \"" + SalesTaxCodeName + "\" cannot created in QuickBooks." + msgErrCode;
								}
							}
							else
							{
								msgResult = "Sales Tax Code Name \"" + SalesTaxCodeName + "\" cannot created in QuickBooks." + msgErrCode;
							}
						}
					}
				}
				//Terms
				if (!String.IsNullOrEmpty(Terms) && Constants.HashQBTerms != null && Constants.HashQBTerms[Terms.ToLower().Replace(" ", "")] != null)
				{
					InvoiceAdd.TermsRef.FullName.SetValue(Constants.HashQBTerms[Terms.ToLower().Replace(" ", "")].ToString());
				}
				else if (!String.IsNullOrEmpty(Terms))
				{
					// A terms name missing from the cache is passed to QBTerms.Add. On success it
					// is cached under the normalized key with the name as given and set on the
					// invoice. On failure a line is appended to msgResult and the invoice goes out
					// without terms.
					IStandardTermsRet standardTerms = QBTerms.Add(Terms);
					if (standardTerms == null)
					{
						if (msgResult != "") msgResult += "\n";
						msgResult += "Terms \"" + Terms + "\" not found in QuickBooks.";
					}
					else
					{
						Constants.HashQBTerms[Terms.ToLower().Replace(" ", "")] = Terms;
						InvoiceAdd.TermsRef.FullName.SetValue(Terms);
					}
				}
				//Class
				if (comp.ClassImportType == QBClassImportType.importLevelCompany)
				{
					string qbClassName = "";
					// At company-level class import the invoice gets one class: the Class of the
					// first line whose Class is non-blank. The classes on later lines are not used
					// at this level.
					QBInvoiceLine l = listLine.Find(p => p.Class != null && p.Class.Trim() != "");
					if (l != null)
					{
						qbClassName = l.Class;
						if (Constants.HashQBClass != null && Constants.HashQBClass[qbClassName.ToLower()] != null)
							InvoiceAdd.ClassRef.FullName.SetValue(Constants.HashQBClass[qbClassName.ToLower()].ToString());
						else
						{
							// Class creation has its own try, so an exception from QBClass.Add
							// becomes a line in msgResult instead of reaching the outer catch and
							// abandoning the invoice.
							try
							{
								IClassRet classRet = QBClass.Add(qbClassName);
								if (classRet != null)
								{
									InvoiceAdd.ClassRef.FullName.SetValue(qbClassName);
									Constants.HashQBClass[qbClassName.ToLower()] = qbClassName;
								}
								else
								{
									if (msgResult != "") msgResult += "\n";
									msgResult += "Cannot add new Class \"" + qbClassName + "\" into QuickBooks.";
								}
							}
							catch (Exception ex)
							{
								if (msgResult != "") msgResult += "\n";
								msgResult += "Cannot add new Class \"" + qbClassName + "\" into QuickBooks. " + ex.Message;
							}
						}
					}
				}
				///bill address
				string billAddr = BillAddress.Addr1 + "|" + BillAddress.Addr2 + "|" + BillAddress.Addr3 + "|" + BillAddress.Addr4;
				// The four address lines are joined with '|' and split again. Normally this gives
				// four entries, set in order on Addr1 to Addr4, and a null part becomes an empty
				// string. A '|' inside a part yields extra pieces: k counts the pieces, and pieces
				// past the fourth are not set. Empty lines are still written, unlike City, State,
				// PostalCode and Country below.
				string[] listBilladdr = billAddr.Split('|');
				if (listBilladdr != null && listBilladdr.Length > 0)
				{
					int k = 1;
					foreach (string str in listBilladdr)
					{
						if (k == 1)
							InvoiceAdd.BillAddress.Addr1.SetValue(str);
						else
							if (k == 2)
								InvoiceAdd.BillAddress.Addr2.SetValue(str);
							else
								if (k == 3)
									InvoiceAdd.BillAddress.Addr3.SetValue(str);
								else
									if (k == 4)
										InvoiceAdd.BillAddress.Addr4.SetValue(str);
						k++;

					}
				}
				// The remaining address fields are only sent when non-empty.
				if (!string.IsNullOrEmpty(BillAddress.City))
					InvoiceAdd.BillAddress.City.SetValue(BillAddress.City);
				if (!string.IsNullOrEmpty(BillAddress.State))
					InvoiceAdd.BillAddress.State.SetValue(BillAddress.State);
				if (!string.IsNullOrEmpty(BillAddress.PostalCode))
					InvoiceAdd.BillAddress.PostalCode.SetValue(BillAddress.PostalCode);
				if (!string.IsNullOrEmpty(BillAddress.Country))
					InvoiceAdd.BillAddress.Country.SetValue(BillAddress.Country);

				///ship address
				string shipAddr = ShipAddress.Addr1 + "|" + ShipAddress.Addr2 + "|" + ShipAddress.Addr3 + "|" + ShipAddress.Addr4;
				// The shipping address is mapped the same way as the billing address.
				string[] listShipaddr = shipAddr.Split('|');
				if (listShipaddr != null && listShipaddr.Length > 0)
				{
					int k = 1;
					foreach (string str in listShipaddr)
					{
						if (k == 1)
							InvoiceAdd.ShipAddress.Addr1.SetValue(str);
						else
							if (k == 2)
								InvoiceAdd.ShipAddress.Addr2.SetValue(str);
							else
								if (k == 3)
									InvoiceAdd.ShipAddress.Addr3.SetValue(str);
								else
									if (k == 4)
										InvoiceAdd.ShipAddress.Addr4.SetValue(str);
						k++;
					}
				}

				if (!string.IsNullOrEmpty(ShipAddress.City))
					InvoiceAdd.ShipAddress.City.SetValue(ShipAddress.City);
				if (!string.IsNullOrEmpty(ShipAddress.State))
					InvoiceAdd.ShipAddress.State.SetValue(ShipAddress.State);
				if (!string.IsNullOrEmpty(ShipAddress.PostalCode))
					InvoiceAdd.ShipAddress.PostalCode.SetValue(ShipAddress.PostalCode);
				if (!string.IsNullOrEmpty(ShipAddress.Country))
					InvoiceAdd.ShipAddress.Country.SetValue(ShipAddress.Country);

				//item & discount list 
				IORInvoiceLineAdd ortransaction = null;
				// Each entry of listLine becomes one InvoiceLineAdd, in list order. Its
				// description is set before the item check, so a line with an empty ItemFullName
				// carries only the description: no item, class, quantity, rate, amount or tax
				// code.
				for (int i = 0; i < listLine.Count; i++)
				{
					QBInvoiceLine invLine = listLine[i];
					ortransaction = InvoiceAdd.ORInvoiceLineAddList.Append();
					ortransaction.InvoiceLineAdd.Desc.SetValue(invLine.Description);
					#region labor
					// + item Full Name
					if (!string.IsNullOrEmpty(invLine.ItemFullName))
					{
						string itemFullName = "";
						// Item names are cut to 31 characters before the lookup. A 40-character
						// name is searched for and created as its first 31 characters, while the
						// error messages below still show the full name.
						if (invLine.ItemFullName.Length > 31)
						{
							itemFullName = invLine.ItemFullName.Substring(0, 31);
						}
						else
						{
							itemFullName = invLine.ItemFullName;
						}

						//check exist item
						string msg = "";
						IORItemRet ItemRet = QBItem.GetItem(ref msg, itemFullName);
						// GetItem is read the same way as the customer lookup: null with an empty
						// msg means "not found", and the item is then created according to the
						// line's kind.
						if (ItemRet == null && msg == "")
						{
							QBItem qbitem = new QBItem();
							qbitem.Name = itemFullName;
							// Discount lines create a discount item. If that fails, msgResult is
							// replaced and the method returns null, so no invoice request is sent.
							if (invLine.IsDiscount)
							{
								IItemDiscountRet itemDiscRet = qbitem.AddItemDiscount(ref msg, comp);
								if (itemDiscRet != null)
								{
									itemFullName = itemDiscRet.FullName.GetValue();
								}
								else
								{
									msgResult = "Cannot Add new item " + invLine.ItemFullName + " into QuickBooks" + "\n" + msg;
									return null;
								}
							}
							else
							{
                                // Other lines pick the item kind by ItemType, compared
                                // case-insensitively with "noninventory", "service" and
                                // "inventory". A failed create returns null as above.
                                if (invLine.ItemType.ToLower() == "noninventory")
                                {
                                    IItemNonInventoryRet itemNonInventoryRet = qbitem.AddItemNonInventory(ref msg, comp);
                                    if (itemNonInventoryRet != null)
                                    {
                                        itemFullName = itemNonInventoryRet.FullName.GetValue();
                                    }
                                    else
                                    {
                                        msgResult = "Cannot Add new item " + invLine.ItemFullName + " into QuickBooks" + "\n" + msg;
                                        return null;
                                    }
                                }
                                else if (invLine.ItemType.ToLower() == "service")
                                {
                                    IItemServiceRet itemServiceRet = qbitem.AddItemService(ref msg, comp);
                                    if (itemServiceRet != null)
                                    {
                                        itemFullName = itemServiceRet.FullName.GetValue();
                                    }
                                    else
                                    {
                                        msgResult = "Cannot Add new item " + invLine.ItemFullName + " into QuickBooks" + "\n" + msg;
                                        return null;
                                    }
                                }
                                else if (invLine.ItemType.ToLower() == "inventory")
                                {
                                    IItemInventoryRet itemInventoryRet = qbitem.AddItemInventory(ref msg, comp);
                                    if (itemInventoryRet != null)
                                    {
                                        itemFullName = itemInventoryRet.FullName.GetValue();
                                    }
                                    else
                                    {
                                        msgResult = "Cannot Add new item " + invLine.ItemFullName + " into QuickBooks" + "\n" + msg;
                                        return null;
                                    }
                                }
                                else
                                {
                                    // An ItemType outside those three cannot be created here, so
                                    // the whole invoice is dropped with this message.
                                    msgResult = "Cannot Add new item " + invLine.ItemFullName + " into QuickBooks" + "\n" + msg;
                                    return null;
                                }
							}
						}
						else
							if (ItemRet == null && msg != "")
							{
								// Here the whole invoice is abandoned with the lookup error.
								msgResult = msg;
								return null;
							}
							else
							{
								// An existing item is found in whichever typed result is set, and
								// its name is taken from it. Some types supply FullName and others
								// Name. If none is set, itemFullName keeps the truncated input
								// name.
								if (ItemRet != null)
								{
									if (ItemRet.ItemDiscountRet != null)
									{
										itemFullName = ItemRet.ItemDiscountRet.FullName.GetValue();
									}
									else if (ItemRet.ItemFixedAssetRet != null)
									{
										itemFullName = ItemRet.ItemFixedAssetRet.Name.GetValue();
									}
									else if (ItemRet.ItemGroupRet != null)
									{
										itemFullName = ItemRet.ItemGroupRet.Name.GetValue();
									}
									else if (ItemRet.ItemInventoryAssemblyRet != null)
									{
										itemFullName = ItemRet.ItemInventoryAssemblyRet.FullName.GetValue();
									}
									else if (ItemRet.ItemInventoryRet != null)
									{
										itemFullName = ItemRet.ItemInventoryRet.FullName.GetValue();
									}
									else if (ItemRet.ItemNonInventoryRet != null)
									{
										itemFullName = ItemRet.ItemNonInventoryRet.FullName.GetValue();
									}
									else if (ItemRet.ItemOtherChargeRet != null)
									{
										itemFullName = ItemRet.ItemOtherChargeRet.FullName.GetValue();
									}
									else if (ItemRet.ItemPaymentRet != null)
									{
										itemFullName = ItemRet.ItemPaymentRet.Name.GetValue();
									}
									else if (ItemRet.ItemSalesTaxGroupRet != null)
									{
										itemFullName = ItemRet.ItemSalesTaxGroupRet.Name.GetValue();
									}
									else if (ItemRet.ItemSalesTaxRet != null)
									{
										itemFullName = ItemRet.ItemSalesTaxRet.Name.GetValue();
									}
									else if (ItemRet.ItemServiceRet != null)
									{
										itemFullName = ItemRet.ItemServiceRet.FullName.GetValue();
									}
									else if (ItemRet.ItemSubtotalRet != null)
									{
										itemFullName = ItemRet.ItemSubtotalRet.Name.GetValue();
									}
								}
							}

						ortransaction.InvoiceLineAdd.ItemRef.FullName.SetValue(itemFullName);

						///Class
						if (!String.IsNullOrEmpty(invLine.Class) && comp.ClassImportType == QBClassImportType.importLevelItem)
						{
							// At item-level import, each line with a Class gets its own ClassRef,
							// resolved or created as at company level and cached under the
							// lowercased name. At company level this block is skipped.
							if (Constants.HashQBClass != null && Constants.HashQBClass[invLine.Class.ToLower()] != null)
								ortransaction.InvoiceLineAdd.ClassRef.FullName.SetValue(Constants.HashQBClass[invLine.Class.ToLower()].ToString());
							else
							{
								try
								{
									IClassRet classRet = QBClass.Add(invLine.Class);
									if (classRet != null)
									{
										ortransaction.InvoiceLineAdd.ClassRef.FullName.SetValue(invLine.Class);
										Constants.HashQBClass[invLine.Class.ToLower()] = invLine.Class;
									}
									else
									{
										if (msgResult != "") msgResult += "\n";
										msgResult += "Cannot add new Class \"" + invLine.Class + "\" into QuickBooks.";
									}
								}
								catch (Exception ex)
								{
									if (msgResult != "") msgResult += "\n";
									msgResult += "Cannot add new Class \"" + invLine.Class + "\" into QuickBooks. " + ex.Message;
								}
							}
						}

						// Discount lines send only an Amount. Other lines send Quantity, Rate and
						// IsTaxable.
						if (invLine.IsDiscount)
						{
							ortransaction.InvoiceLineAdd.Amount.SetValue(invLine.Amount);
						}
						else
						{

							ortransaction.InvoiceLineAdd.Quantity.SetValue(invLine.Quantity);
							ortransaction.InvoiceLineAdd.ORRatePriceLevel.Rate.SetValue(invLine.Rate);
							ortransaction.InvoiceLineAdd.IsTaxable.SetValue(invLine.IsTaxable);
							// A line's own SalesTaxCode is used when it is found in the cache.
							// Otherwise IsTaxable picks the company's default taxable or
							// non-taxable code ListID, and nothing is set when that default is
							// empty. A line code missing from the cache is never created here.
							if (invLine.SalesTaxCode != "" && Constants.HashQBSalesTaxCode != null && Constants.HashQBSalesTaxCode[invLine.SalesTaxCode.ToLower().Replace(" ", "")] != null)
								ortransaction.InvoiceLineAdd.SalesTaxCodeRef.FullName.SetValue(Constants.HashQBSalesTaxCode[invLine.SalesTaxCode.ToLower().Replace(" ", "")].ToString());
							else
							{
								if (invLine.IsTaxable)
								{
									if (comp.Taxable != "") ortransaction.InvoiceLineAdd.SalesTaxCodeRef.ListID.SetValue(comp.Taxable);
								}
								else
								{
									if (comp.NonTaxable != "") ortransaction.InvoiceLineAdd.SalesTaxCodeRef.ListID.SetValue(comp.NonTaxable);
								}
							}

						}
					}
					#endregion

				}

				// Sends the request set built above. With one request in the set, response 0 is
				// the InvoiceAdd result.
				IMsgSetResponse responseMsgSet = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestMsgSet);
				IResponse resp = responseMsgSet.ResponseList.GetAt(0);
				// Detail is null when QuickBooks rejects the add, and the else branch below then
				// reports the status.
				IInvoiceRet invRet = (IInvoiceRet)responseMsgSet.ResponseList.GetAt(0).Detail;
				if (invRet != null)
				{
					string mess = "";
					// On success the new TxnID is sent back with InvID and InvoiceNo using the
					// company's URL, Key and Token. A failure there is appended to msgResult, but
					// the invoice is still returned because it now exists in QuickBooks.
					ServiceSync.UpdateInvoiceQBID(ref mess, invRet.TxnID.GetValue(), InvID, InvoiceNo, comp.URL, comp.Key, comp.Token);
					if (mess != "")
						msgResult = msgResult + "\n" + mess;
					return invRet;
				}
				else
				{
					// Both XML documents are logged for diagnosis. msgResult is then replaced by
					// the status message, which drops any earlier notes.
					Logs.Log.Add(requestMsgSet.ToXMLString());
					Logs.Log.Add(responseMsgSet.ToXMLString());
					// Reading StatusMessage is guarded on its own: if it throws, the exception is
					// logged and a generic message is used instead.
					try
					{
						msgResult = resp.StatusMessage;
					}
					catch (Exception ex)
					{

						Logs.Log.Add(ex, "QBFC error");
						msgResult = "Unknown QB error";
					}
				}
			}
			catch (Exception err)
			{
				// Any exception thrown in the body replaces msgResult with its message and ends in
				// a null result.
				msgResult = err.Message;
				Logs.Log.Add(err);
			}

			return null;
		}
		#endregion

		#region Exist
		/// <summary>
		/// Looks an invoice up by reference number and returns the first match, or null. msg is
		/// cleared at the start, so text from an earlier call never remains.
		/// </summary>
		public static IInvoiceRet Exist(ref string msg, string InvoiceNo)
		{
			try
			{
				msg = "";
				IMsgSetRequest requestMsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBHelpers.QBCommunication.QBXmlMajorVersion, QBHelpers.QBCommunication.QBXmlMinorVersion);
				requestMsgSet.Attributes.OnError = ENRqOnError.roeContinue;
				IInvoiceQuery InvoiceQueryRq = requestMsgSet.AppendInvoiceQueryRq();
				// The number is trimmed first, so " 1001 " is queried as "1001".
				InvoiceQueryRq.ORInvoiceQuery.RefNumberList.Add(InvoiceNo.Trim());

				IMsgSetResponse responseMsgSet = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestMsgSet);
				IInvoiceRetList retList = (IInvoiceRetList)responseMsgSet.ResponseList.GetAt(0).Detail;
				if (retList != null)
				{
					// When several invoices share the reference number, only the first one
					// returned is used.
					return retList.GetAt(0);
				}
				else
				{
					// A status code of 500 returns null with msg empty. Any other failed status
					// returns null with QuickBooks' status message in msg.
					if (responseMsgSet.ResponseList.GetAt(0).StatusCode == 500)
						msg = "";
					else
						msg = responseMsgSet.ResponseList.GetAt(0).StatusMessage;
				}
			}
			catch (Exception err)
			{
				// An exception also returns null, with its message in msg, and is logged.
				msg = err.Message;
				Logs.Log.Add(err);
			}
			return null;
		}
		#endregion

		#region Mod
		/// <summary>
		/// Sends an InvoiceMod for the invoice identified by TxnID and EditSequence. It builds the
		/// same header, address and line data as Add and follows the same message and null-return
		/// rules. Every line is sent as a new line.
		/// </summary>
		public IInvoiceRet Mod(ref string msgResult, QBCompany comp)
		{
			try
			{


				string CustomerFullName = "";
				//Check exist customer
				QBCustomer cus = QBCustomer.Exist(ref msgResult, CustomerName, null, true);
				// As in Add, a null customer with an empty msgResult means "not found" and the
				// customer is created; a lookup error stops the modify.
				if (cus == null && msgResult == "")
				{
					QBCustomer newCustomer = new QBCustomer();
					newCustomer.FullyQualifiedName = CustomerName;
					if (this.BillAddress != null)
						newCustomer.BillAddress = this.BillAddress;
					if (this.ShipAddress != null)
						newCustomer.ShipAddress = this.ShipAddress;
					ICustomerRet cusRet = newCustomer.Add(ref msgResult);
					if (cusRet != null)
					{
						CustomerFullName = cusRet.FullName.GetValue();
					}
					else
						return null;
				}
				else if (cus == null)
					return null;
				else
					CustomerFullName = cus.FullName;
				//-------------------------------------

				IMsgSetRequest requestMsgSet = QBHelpers.QBCommunication.QBSessionManager.CreateMsgSetRequest(Constants.GetCountryCode(), QBHelpers.QBCommunication.QBXmlMajorVersion, QBHelpers.QBCommunication.QBXmlMinorVersion);
				requestMsgSet.Attributes.OnError = ENRqOnError.roeContinue;
				IInvoiceMod InvoiceMod = requestMsgSet.AppendInvoiceModRq();
				// QuickBooks rejects the modify unless EditSequence matches the invoice's current
				// one. A rejection shows up as a null Detail below, with its status message in
				// msgResult.
				InvoiceMod.TxnID.SetValue(TxnID);
				InvoiceMod.EditSequence.SetValue(EditSequence);

				//Customer
				InvoiceMod.CustomerRef.FullName.SetValue(CustomerFullName);
				//used accountReference type
				if (!String.IsNullOrEmpty(comp.ARAccount))
					InvoiceMod.ARAccountRef.ListID.SetValue(comp.ARAccount);

				// Unset dates, an empty InvoiceNo and an empty PONumber are left out, as in Add.
				if (TxnDate > DateTime.MinValue)
					InvoiceMod.TxnDate.SetValue(TxnDate);
				if (DueDate > DateTime.MinValue)
					InvoiceMod.DueDate.SetValue(DueDate);
				if (!String.IsNullOrEmpty(InvoiceNo))
					InvoiceMod.RefNumber.SetValue(InvoiceNo);

				// PONumber
				if (!String.IsNullOrEmpty(PONumber))
				{
					if (PONumber.Length <= 25)
						InvoiceMod.PONumber.SetValue(PONumber);
					else
						InvoiceMod.PONumber.SetValue(PONumber.Substring(0, 25));
				}
				//Sales tax
				if (!string.IsNullOrEmpty(SalesTaxCodeName))
				{
					// Sales tax is resolved or created by the same country split and the same
					// 3-character limit as in Add. Only the wording of the message differs.
					string msgErrCode = "";
					if (Constants.cQBCountry == "US")
					{
						if (Constants.HashQBItemsSalesTax != null && Constants.HashQBItemsSalesTax[SalesTaxCodeName.ToLower().Replace(" ", "")] != null)
							InvoiceMod.ItemSalesTaxRef.FullName.SetValue(Constants.HashQBItemsSalesTax[SalesTaxCodeName.ToLower().Replace(" ", "")].ToString());
						else
						{
							//Create new
							QBItem qbItem = new QBItem();
							qbItem.Name = SalesTaxCodeName;
							IItemSalesTaxRet itemSalesTaxRet = qbItem.AddItemSalesTax(ref msgErrCode, comp);
							// As in Add, a failed sales-tax item creation replaces msgResult but
							// does not stop the modify.
							if (itemSalesTaxRet != null)
							{
								InvoiceMod.ItemSalesTaxRef.FullName.SetValue(itemSalesTaxRet.Name.GetValue());
								Constants.HashQBItemsSalesTax[itemSalesTaxRet.Name.GetValue().ToLower().Replace(" ", "")] = itemSalesTaxRet.Name.GetValue();
							}
							else
							{
								msgResult = "Sales Tax Code Name \"" + SalesTaxCodeName + "\" can not created in QuickBooks.\n" + msgErrCode;
							}
						}
					}
					else
					{
						if (Constants.HashQBSalesTaxCode != null && Constants.HashQBSalesTaxCode[SalesTaxCodeName.ToLower().Replace(" ", "")] != null)
							InvoiceMod.CustomerSalesTaxCodeRef.FullName.SetValue(Constants.HashQBSalesTaxCode[SalesTaxCodeName.ToLower().Replace(" ", "")].ToString());
						else
						{
							//Create new
							if (SalesTaxCodeName.Length <= 3)
							{
								msgErrCode = "";
								ISalesTaxCodeRet salesTaxCodeRet = QBSalesTaxCode.Add(ref msgErrCode, SalesTaxCodeName);
								if (salesTaxCodeRet != null)
								{
									InvoiceMod.CustomerSalesTaxCodeRef.FullName.SetValue(salesTaxCodeRet.Name.GetValue());
									Constants.HashQBSalesTaxCode[salesTaxCodeRet.Name.GetValue().ToLower().Replace(" ", "")] = salesTaxCodeRet.Name.GetValue();
								}
								else
								{
									msgResult = "Sales Tax Code Name \"" + SalesTaxCodeName + "\" can not created in QuickBooks.\n" + msgErrCode;
								}
							}
							else
							{
								msgResult = "Sales Tax Code Name \"" + SalesTaxCodeName + "\" can not created in QuickBooks.\n" + msgErrCode;
							}
						}
					}
				}
				//Terms
				if (!String.IsNullOrEmpty(Terms) && Constants.HashQBTerms != null && Constants.HashQBTerms[Terms.ToLower().Replace(" ", "")] != null)
				{
					InvoiceMod.TermsRef.FullName.SetValue(Constants.HashQBTerms[Terms.ToLower().Replace(" ", "")].ToString());
				}
				else if (!String.IsNullOrEmpty(Terms))
				{
					// Missing terms are created and cached as in Add, and a failure appends a line
					// to msgResult.
					IStandardTermsRet standardTerms = QBTerms.Add(Terms);
					if (standardTerms == null)
					{
						if (msgResult != "") msgResult += "\n";
						msgResult += "Terms \"" + Terms + "\" not found in QuickBooks.";
					}
					else
					{
						Constants.HashQBTerms[Terms.ToLower().Replace(" ", "")] = Terms;
						InvoiceMod.TermsRef.FullName.SetValue(Terms);
					}
				}
				//Class
				if (comp.ClassImportType == QBClassImportType.importLevelCompany)
				{
					// The company-level class again comes from the first line with a non-blank
					// Class.
					QBInvoiceLine l = listLine.Find(p => p.Class != null && p.Class.Trim() != "");
					if (l != null)
					{
						if (Constants.HashQBClass != null && Constants.HashQBClass[l.Class.ToLower()] != null)
							InvoiceMod.ClassRef.FullName.SetValue(Constants.HashQBClass[l.Class.ToLower()].ToString());
						else
						{
							// Here an exception from QBClass.Add is not caught locally. It reaches
							// the outer catch, and the modify returns null with that message.
							IClassRet classRet = QBClass.Add(l.Class);
							if (classRet != null)
							{
								InvoiceMod.ClassRef.FullName.SetValue(l.Class);
								Constants.HashQBClass[l.Class.ToLower()] = l.Class;
							}
							else
							{
								if (msgResult != "") msgResult += "\n";
								msgResult += "Cannot add new Class \"" + l.Class + "\" into QuickBooks.";
							}
						}
					}
				}

				///bill address
				string billAddr = BillAddress.Addr1 + "|" + BillAddress.Addr2 + "|" + BillAddress.Addr3 + "|" + BillAddress.Addr4;
				// Address lines go through the same '|' join and split as in Add, and only the
				// first four pieces are set.
				string[] listBilladdr = billAddr.Split('|');
				if (listBilladdr != null && listBilladdr.Length > 0)
				{
					int k = 1;
					foreach (string str in listBilladdr)
					{
						if (k == 1)
							InvoiceMod.BillAddress.Addr1.SetValue(str);
						else
							if (k == 2)
								InvoiceMod.BillAddress.Addr2.SetValue(str);
							else
								if (k == 3)
									InvoiceMod.BillAddress.Addr3.SetValue(str);
								else
									if (k == 4)
										InvoiceMod.BillAddress.Addr4.SetValue(str);
						k++;

					}
				}
				if (!string.IsNullOrEmpty(BillAddress.City))
					InvoiceMod.BillAddress.City.SetValue(BillAddress.City);
				if (!string.IsNullOrEmpty(BillAddress.State))
					InvoiceMod.BillAddress.State.SetValue(BillAddress.State);
				if (!string.IsNullOrEmpty(BillAddress.PostalCode))
					InvoiceMod.BillAddress.PostalCode.SetValue(BillAddress.PostalCode);
				if (!string.IsNullOrEmpty(BillAddress.Country))
					InvoiceMod.BillAddress.Country.SetValue(BillAddress.Country);

				///ship address
				string shipAddr = ShipAddress.Addr1 + "|" + ShipAddress.Addr2 + "|" + ShipAddress.Addr3 + "|" + ShipAddress.Addr4;
				string[] listShipaddr = shipAddr.Split('|');
				if (listShipaddr != null && listShipaddr.Length > 0)
				{
					int k = 1;
					foreach (string str in listShipaddr)
					{
						if (k == 1)
							InvoiceMod.ShipAddress.Addr1.SetValue(str);
						else
							if (k == 2)
								InvoiceMod.ShipAddress.Addr2.SetValue(str);
							else
								if (k == 3)
									InvoiceMod.ShipAddress.Addr3.SetValue(str);
								else
									if (k == 4)
										InvoiceMod.ShipAddress.Addr4.SetValue(str);
						k++;
					}
				}

				if (!string.IsNullOrEmpty(ShipAddress.City))
					InvoiceMod.ShipAddress.City.SetValue(ShipAddress.City);
				if (!string.IsNullOrEmpty(ShipAddress.State))
					InvoiceMod.ShipAddress.State.SetValue(ShipAddress.State);
				if (!string.IsNullOrEmpty(ShipAddress.PostalCode))
					InvoiceMod.ShipAddress.PostalCode.SetValue(ShipAddress.PostalCode);
				if (!string.IsNullOrEmpty(ShipAddress.Country))
					InvoiceMod.ShipAddress.Country.SetValue(ShipAddress.Country);

				//item & discount list 
				IORInvoiceLineMod ortransaction = null;
				// Lines are built in listLine order, as in Add.
				for (int i = 0; i < listLine.Count; i++)
				{
					QBInvoiceLine invLine = listLine[i];
					ortransaction = InvoiceMod.ORInvoiceLineModList.Append();
					// TxnLineID "-1" is the value QuickBooks reads as a new line, so each entry in
					// listLine is added rather than matched to a line already on the invoice.
					ortransaction.InvoiceLineMod.TxnLineID.SetValue("-1");
					ortransaction.InvoiceLineMod.Desc.SetValue(invLine.Description);
					#region labor
					// + item Full Name
					if (!string.IsNullOrEmpty(invLine.ItemFullName))
					{
						string itemFullName = "";
						// The same 31-character cut and lookup-or-create as in Add. Any failure
						// returns null before the request is sent.
						if (invLine.ItemFullName.Length > 31)
						{
							itemFullName = invLine.ItemFullName.Substring(0, 31);
						}
						else
						{
							itemFullName = invLine.ItemFullName;
						}

						//check exist item
						string msg = "";
						IORItemRet ItemRet = QBItem.GetItem(ref msg, itemFullName);
						if (ItemRet == null && msg == "")
						{
							QBItem qbitem = new QBItem();
							qbitem.Name = itemFullName;
							if (invLine.IsDiscount)
							{
								IItemDiscountRet itemDiscRet = qbitem.AddItemDiscount(ref msg, comp);
								if (itemDiscRet != null)
								{
									itemFullName = itemDiscRet.FullName.GetValue();
								}
								else
								{
									msgResult = "Cannot Add new item " + invLine.ItemFullName + " into QuickBooks \n" + msg;
									return null;
								}
							}
							else
							{
                                if (invLine.ItemType.ToLower() == "noninventory")
                                {
                                    IItemNonInventoryRet itemNonInventoryRet = qbitem.AddItemNonInventory(ref msg, comp);
                                    if (itemNonInventoryRet != null)
                                    {
                                        itemFullName = itemNonInventoryRet.FullName.GetValue();
                                    }
                                    else
                                    {
                                        msgResult = "Cannot Add new item " + invLine.ItemFullName + " into QuickBooks \n" + msg;
                                        return null;
                                    }
                                }
                                else if (invLine.ItemType.ToLower() == "service")
                                {
                                    IItemServiceRet itemServiceRet = qbitem.AddItemService(ref msg, comp);
                                    if (itemServiceRet != null)
                                    {
                                        itemFullName = itemServiceRet.FullName.GetValue();
                                    }
                                    else
                                    {
                                        msgResult = "Cannot Add new item " + invLine.ItemFullName + " into QuickBooks \n" + msg;
                                        return null;
                                    }
                                }
                                else if (invLine.ItemType.ToLower() == "inventory")
                                {
                                    IItemInventoryRet itemInventoryRet = qbitem.AddItemInventory(ref msg, comp);
                                    if (itemInventoryRet != null)
                                    {
                                        itemFullName = itemInventoryRet.FullName.GetValue();
                                    }
                                    else
                                    {
                                        msgResult = "Cannot Add new item " + invLine.ItemFullName + " into QuickBooks \n" + msg;
                                        return null;
                                    }
                                }
                                else
                                {
                                    msgResult = "Cannot Add new item " + invLine.ItemFullName + " into QuickBooks \n" + msg;
                                    return null;
                                }
							}
						}
						else
							if (ItemRet == null && msg != "")
							{
								msgResult = msg;
								return null;
							}
							else
							{
								// The item name is taken from whichever typed result is set, as in
								// Add.
								if (ItemRet != null)
								{
									if (ItemRet.ItemDiscountRet != null)
									{
										itemFullName = ItemRet.ItemDiscountRet.FullName.GetValue();
									}
									else if (ItemRet.ItemFixedAssetRet != null)
									{
										itemFullName = ItemRet.ItemFixedAssetRet.Name.GetValue();
									}
									else if (ItemRet.ItemGroupRet != null)
									{
										itemFullName = ItemRet.ItemGroupRet.Name.GetValue();
									}
									else if (ItemRet.ItemInventoryAssemblyRet != null)
									{
										itemFullName = ItemRet.ItemInventoryAssemblyRet.FullName.GetValue();
									}
									else if (ItemRet.ItemInventoryRet != null)
									{
										itemFullName = ItemRet.ItemInventoryRet.FullName.GetValue();
									}
									else if (ItemRet.ItemNonInventoryRet != null)
									{
										itemFullName = ItemRet.ItemNonInventoryRet.FullName.GetValue();
									}
									else if (ItemRet.ItemOtherChargeRet != null)
									{
										itemFullName = ItemRet.ItemOtherChargeRet.FullName.GetValue();
									}
									else if (ItemRet.ItemPaymentRet != null)
									{
										itemFullName = ItemRet.ItemPaymentRet.Name.GetValue();
									}
									else if (ItemRet.ItemSalesTaxGroupRet != null)
									{
										itemFullName = ItemRet.ItemSalesTaxGroupRet.Name.GetValue();
									}
									else if (ItemRet.ItemSalesTaxRet != null)
									{
										itemFullName = ItemRet.ItemSalesTaxRet.Name.GetValue();
									}
									else if (ItemRet.ItemServiceRet != null)
									{
										itemFullName = ItemRet.ItemServiceRet.FullName.GetValue();
									}
									else if (ItemRet.ItemSubtotalRet != null)
									{
										itemFullName = ItemRet.ItemSubtotalRet.Name.GetValue();
									}
								}
							}

						ortransaction.InvoiceLineMod.ItemRef.FullName.SetValue(itemFullName);

						///Class
						if (!String.IsNullOrEmpty(invLine.Class) && comp.ClassImportType == QBClassImportType.importLevelItem)
						{
							// The item-level class on each line is resolved or created with its
							// own try, as in Add.
							if (Constants.HashQBClass != null && Constants.HashQBClass[invLine.Class.ToLower()] != null)
								ortransaction.InvoiceLineMod.ClassRef.FullName.SetValue(Constants.HashQBClass[invLine.Class.ToLower()].ToString());
							else
							{
								try
								{
									IClassRet classRet = QBClass.Add(invLine.Class);
									if (classRet != null)
									{
										ortransaction.InvoiceLineMod.ClassRef.FullName.SetValue(invLine.Class);
										Constants.HashQBClass[invLine.Class.ToLower()] = invLine.Class;
									}
									else
									{
										if (msgResult != "") msgResult += "\n";
										msgResult += "Cannot add new Class \"" + invLine.Class + "\" into QuickBooks.";
									}
								}
								catch (Exception ex)
								{
									if (msgResult != "") msgResult += "\n";
									msgResult += "Cannot add new Class \"" + invLine.Class + "\" into QuickBooks. " + ex.Message;
								}
							}
						}
						// Discount lines send only Amount. Other lines send Quantity and Rate but
						// no IsTaxable, and IsTaxable still chooses the default tax code below.
						if (invLine.IsDiscount)
						{
							ortransaction.InvoiceLineMod.Amount.SetValue(invLine.Amount);
						}
						else
						{

							ortransaction.InvoiceLineMod.Quantity.SetValue(invLine.Quantity);
							ortransaction.InvoiceLineMod.ORRatePriceLevel.Rate.SetValue(invLine.Rate);
							// The tax code choice matches Add: the cached line code first, then
							// the company default picked by IsTaxable.
							if (invLine.SalesTaxCode != "" && Constants.HashQBSalesTaxCode != null && Constants.HashQBSalesTaxCode[invLine.SalesTaxCode.ToLower().Replace(" ", "")] != null)
								ortransaction.InvoiceLineMod.SalesTaxCodeRef.FullName.SetValue(Constants.HashQBSalesTaxCode[invLine.SalesTaxCode.ToLower().Replace(" ", "")].ToString());
							else
							{
								if (invLine.IsTaxable)
								{
									if (comp.Taxable != "") ortransaction.InvoiceLineMod.SalesTaxCodeRef.ListID.SetValue(comp.Taxable);
								}
								else
								{
									if (comp.NonTaxable != "") ortransaction.InvoiceLineMod.SalesTaxCodeRef.ListID.SetValue(comp.NonTaxable);
								}
							}

						}
					}
					#endregion

				}

				// Sends the single InvoiceMod and reads response 0 as its result.
				IMsgSetResponse responseMsgSet = QBHelpers.QBCommunication.QBSessionManager.DoRequests(requestMsgSet);
				IResponse resp = responseMsgSet.ResponseList.GetAt(0);
				IInvoiceRet invRet = (IInvoiceRet)responseMsgSet.ResponseList.GetAt(0).Detail;
				if (invRet != null)
				{
					string mess = "";
					// The TxnID is reported back after a modify too, and a failure is appended to
					// msgResult.
					ServiceSync.UpdateInvoiceQBID(ref mess, invRet.TxnID.GetValue(), InvID, InvoiceNo, comp.URL, comp.Key, comp.Token);
					if (mess != "")
						msgResult = msgResult + "\n" + mess;
					return invRet;
				}
				else
				{
					Logs.Log.Add(requestMsgSet.ToXMLString());
					Logs.Log.Add(responseMsgSet.ToXMLString());
					// Unlike Add, StatusMessage is read without its own guard, so an exception
					// here goes to the outer catch.
					msgResult = resp.StatusMessage;
				}
			}
			catch (Exception err)
			{
				// Any exception replaces msgResult with its message, is logged, and ends in a null
				// result.
				msgResult = err.Message;
				Logs.Log.Add(err);
			}
			return null;
		}
		#endregion

		#endregion


	}
}
