// Stand-in for the QuickBooks Desktop host's QBFC13Lib object model: the types and members that the
// project calls, written from its calls. A request set is a qbXML document that its objects fill
// in; DoRequests has the host answer it (QuickBooksHost.Requests) from the company file it has open,
// the same file the QBXMLRP2Lib side works on. The code names most types as interfaces
// (ICustomerRet, IMsgSetRequest ...); here each is a plain class over its XML element, and the types
// it reaches only through property chains have plain names of their own.
using QuickBooksHost;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml;

namespace QBFC13Lib {
	/// <summary>
	/// These enums hold only the members named here, while QBFC's own enums have further values.
	/// </summary>
	public enum ENConnectionType { ctLocalQBD }
	public enum ENOpenMode { omDontCare }
	public enum ENRqOnError { roeContinue, roeStop }
	public enum ENActiveStatus { asActiveOnly, asAll }
	public enum ENiterator { itStart, itContinue }
	public enum ENMatchCriterion { mcContains }
	public enum ENPaymentMethodType { pmtOther }
	public enum ENAccountType {
		atAccountsPayable, atAccountsReceivable, atBank, atCostOfGoodsSold, atCreditCard, atEquity, atExpense, atFixedAsset,
		atIncome, atLongTermLiability, atNonPosting, atOtherAsset, atOtherCurrentAsset, atOtherCurrentLiability, atOtherExpense, atOtherIncome
	}

	public interface IQBSessionManager {
		Array QBXMLVersionsForSession { get; }
		void OpenConnection2(string appID, string appName, ENConnectionType connType);
		void BeginSession(string qbFile, ENOpenMode openMode);
		string GetCurrentCompanyFileName();
		void EndSession();
		void CloseConnection();
		IMsgSetRequest CreateMsgSetRequest(string country, short qbXMLMajorVersion, short qbXMLMinorVersion);
		IMsgSetResponse DoRequests(IMsgSetRequest request);
	}

	public interface QBSessionManager : IQBSessionManager {
	}

	public class QBSessionManagerClass : QBSessionManager {
		private bool _session;

		/// <summary>The qbXML versions this host speaks, oldest first.</summary>
		public Array QBXMLVersionsForSession => Enumerable.Range(1, Requests.HighestVersion).Select(v => v + ".0").ToArray();

		/// <summary>
		/// Nothing is opened here because the body is empty and every argument is ignored, whereas
		/// QBFC opens the connection to QuickBooks at this call.
		/// </summary>
		public void OpenConnection2(string appID, string appName, ENConnectionType connType) {
		}

		/// <summary>
		/// Opens qbFile as the host's company file, or with "" keeps the one it has open. Throws a
		/// COMException with a readable message when there is none or it cannot be read.
		/// </summary>
		public void BeginSession(string qbFile, ENOpenMode openMode) {
			// openMode is ignored in this stub, while in QBFC it chooses single-user, multi-user
			// or either access to the company file.
			CompanyFile.Open(qbFile);
			_session = true;
		}

		public string GetCurrentCompanyFileName() {
			return CompanyFile.Open(null).Path;
		}

		/// <summary>
		/// EndSession and CloseConnection here only clear the session flag, whereas QBFC ends the
		/// session and closes the connection with QuickBooks.
		/// </summary>
		public void EndSession() {
			_session = false;
		}

		public void CloseConnection() {
			_session = false;
		}

		public IMsgSetRequest CreateMsgSetRequest(string country, short qbXMLMajorVersion, short qbXMLMinorVersion) {
			// The country argument is ignored here, while QBFC uses it to choose which country
			// edition's fields the request set accepts.
			return new IMsgSetRequest(qbXMLMajorVersion + "." + qbXMLMinorVersion);
		}

		public IMsgSetResponse DoRequests(IMsgSetRequest request) {
			if (!_session)
				throw new COMException("There is no QuickBooks session: BeginSession was not called.");
			return new IMsgSetResponse { Document = Requests.Process(request.Document) };
		}
	}

	/// <summary>A request set: one QBXMLMsgsRq that each Append...Rq adds a request to.</summary>
	public class IMsgSetRequest {
		internal readonly XmlDocument Document = new();
		private readonly XmlElement _msgs;

		internal IMsgSetRequest(string version) {
			Document.AppendChild(Document.CreateXmlDeclaration("1.0", "utf-8", null));
			Document.AppendChild(Document.CreateProcessingInstruction("qbxml", "version=\"" + version + "\""));
			_msgs = (XmlElement)Document.AppendChild(Document.CreateElement("QBXML")).AppendChild(Document.CreateElement("QBXMLMsgsRq"));
			Attributes = new MsgSetAttributes { Msgs = _msgs };
		}

		public MsgSetAttributes Attributes { get; }

		public void ClearRequests() {
			while (_msgs.HasChildNodes)
				_msgs.RemoveChild(_msgs.FirstChild);
		}

		public string ToXMLString() {
			return Document.OuterXml;
		}

		/// <summary>Adds XxxQueryRq, or XxxAddRq / XxxModRq holding XxxAdd / XxxMod, and returns the part to fill in.</summary>
		private T Append<T>(string request) where T : QBNode, new() {
			XmlElement rq = (XmlElement)_msgs.AppendChild(Document.CreateElement(request + "Rq"));
			return new T { Bound = request.EndsWith("Query") ? rq : (XmlElement)rq.AppendChild(Document.CreateElement(request)), Writable = true };
		}

		public IAccountQuery AppendAccountQueryRq() => Append<IAccountQuery>("AccountQuery");
		public IARRefundCreditCardAdd AppendARRefundCreditCardAddRq() => Append<IARRefundCreditCardAdd>("ARRefundCreditCardAdd");
		public ICheckAdd AppendCheckAddRq() => Append<ICheckAdd>("CheckAdd");
		public IClassAdd AppendClassAddRq() => Append<IClassAdd>("ClassAdd");
		public IClassQuery AppendClassQueryRq() => Append<IClassQuery>("ClassQuery");
		public ICreditMemoAdd AppendCreditMemoAddRq() => Append<ICreditMemoAdd>("CreditMemoAdd");
		public ICreditMemoQuery AppendCreditMemoQueryRq() => Append<ICreditMemoQuery>("CreditMemoQuery");
		public ICurrencyQuery AppendCurrencyQueryRq() => Append<ICurrencyQuery>("CurrencyQuery");
		public ICustomerAdd AppendCustomerAddRq() => Append<ICustomerAdd>("CustomerAdd");
		public ICustomerMod AppendCustomerModRq() => Append<ICustomerMod>("CustomerMod");
		public ICustomerQuery AppendCustomerQueryRq() => Append<ICustomerQuery>("CustomerQuery");
		public IEntityQuery AppendEntityQueryRq() => Append<IEntityQuery>("EntityQuery");
		public IHostQuery AppendHostQueryRq() => Append<IHostQuery>("HostQuery");
		public IInvoiceAdd AppendInvoiceAddRq() => Append<IInvoiceAdd>("InvoiceAdd");
		public IInvoiceMod AppendInvoiceModRq() => Append<IInvoiceMod>("InvoiceMod");
		public IInvoiceQuery AppendInvoiceQueryRq() => Append<IInvoiceQuery>("InvoiceQuery");
		public IItemDiscountAdd AppendItemDiscountAddRq() => Append<IItemDiscountAdd>("ItemDiscountAdd");
		public IItemDiscountMod AppendItemDiscountModRq() => Append<IItemDiscountMod>("ItemDiscountMod");
		public IItemDiscountQuery AppendItemDiscountQueryRq() => Append<IItemDiscountQuery>("ItemDiscountQuery");
		public IItemInventoryAdd AppendItemInventoryAddRq() => Append<IItemInventoryAdd>("ItemInventoryAdd");
		public IItemInventoryMod AppendItemInventoryModRq() => Append<IItemInventoryMod>("ItemInventoryMod");
		public IItemNonInventoryAdd AppendItemNonInventoryAddRq() => Append<IItemNonInventoryAdd>("ItemNonInventoryAdd");
		public IItemNonInventoryMod AppendItemNonInventoryModRq() => Append<IItemNonInventoryMod>("ItemNonInventoryMod");
		public IItemQuery AppendItemQueryRq() => Append<IItemQuery>("ItemQuery");
		public IItemSalesTaxAdd AppendItemSalesTaxAddRq() => Append<IItemSalesTaxAdd>("ItemSalesTaxAdd");
		public IItemSalesTaxGroupQuery AppendItemSalesTaxGroupQueryRq() => Append<IItemSalesTaxGroupQuery>("ItemSalesTaxGroupQuery");
		public IItemSalesTaxMod AppendItemSalesTaxModRq() => Append<IItemSalesTaxMod>("ItemSalesTaxMod");
		public IItemSalesTaxQuery AppendItemSalesTaxQueryRq() => Append<IItemSalesTaxQuery>("ItemSalesTaxQuery");
		public IItemServiceAdd AppendItemServiceAddRq() => Append<IItemServiceAdd>("ItemServiceAdd");
		public IItemServiceMod AppendItemServiceModRq() => Append<IItemServiceMod>("ItemServiceMod");
		public IPaymentMethodAdd AppendPaymentMethodAddRq() => Append<IPaymentMethodAdd>("PaymentMethodAdd");
		public IPaymentMethodQuery AppendPaymentMethodQueryRq() => Append<IPaymentMethodQuery>("PaymentMethodQuery");
		public IPreferencesQuery AppendPreferencesQueryRq() => Append<IPreferencesQuery>("PreferencesQuery");
		public IReceivePaymentAdd AppendReceivePaymentAddRq() => Append<IReceivePaymentAdd>("ReceivePaymentAdd");
		public ISalesTaxCodeAdd AppendSalesTaxCodeAddRq() => Append<ISalesTaxCodeAdd>("SalesTaxCodeAdd");
		public ISalesTaxCodeQuery AppendSalesTaxCodeQueryRq() => Append<ISalesTaxCodeQuery>("SalesTaxCodeQuery");
		public IStandardTermsAdd AppendStandardTermsAddRq() => Append<IStandardTermsAdd>("StandardTermsAdd");
		public ITermsQuery AppendTermsQueryRq() => Append<ITermsQuery>("TermsQuery");
	}

	public class MsgSetAttributes {
		internal XmlElement Msgs;

		/// <summary>
		/// OnError can only be set in this stub, while QBFC's OnError can also be read.
		/// </summary>
		public ENRqOnError OnError {
			set => Msgs.SetAttribute("onError", value == ENRqOnError.roeStop ? "stopOnError" : "continueOnError");
		}
	}

	public class IMsgSetResponse {
		internal XmlDocument Document;

		public ResponseList ResponseList => new() { Responses = Document.SelectNodes("/QBXML/QBXMLMsgsRs/*").Cast<XmlElement>().ToList() };

		public string ToXMLString() {
			return Document.OuterXml;
		}
	}

	public class ResponseList {
		internal List<XmlElement> Responses;

		public IResponse GetAt(int index) => new() { Rs = Responses[index] };
	}

	public class IResponse {
		internal XmlElement Rs;

		public int StatusCode => int.Parse(Rs.GetAttribute("statusCode"));
		public string StatusMessage => Rs.GetAttribute("statusMessage");
		public string iteratorID => Rs.GetAttribute("iteratorID");

		/// <summary>
		/// The Ret of an add or mod (ICustomerRet ...); the RetList of a query (ICustomerRetList,
		/// IORItemRetList ...), or its one Ret where the query has no list (IHostRet); null when the
		/// response holds no record.
		/// </summary>
		public object Detail {
			get {
				string request = Rs.Name.Substring(0, Rs.Name.Length - 2);
				bool query = request.EndsWith("Query");
				string type = request.Substring(0, request.Length - (query ? 5 : 3));
				if (Rs.FirstChild is not XmlElement first)
					return null;
				Type list = query ? Type.GetType("QBFC13Lib.I" + type + "RetList") ?? Type.GetType("QBFC13Lib.IOR" + type + "RetList") : null;
				QBNode detail = (QBNode)Activator.CreateInstance(list ?? Type.GetType("QBFC13Lib.I" + type + "Ret"));
				detail.Bound = list == null ? first : Rs;
				return detail;
			}
		}
	}

	/// <summary>
	/// Part of a request or a Ret: an element under its parent's (Name), the element it was made for
	/// (Bound), or, with neither, its parent's own element (an OR choice or filter that qbXML has no
	/// element for). In a request (Writable) a part is there to be filled in, and its element is made
	/// when a value is set; in a Ret a part that the record lacks is null.
	/// </summary>
	public class QBNode {
		internal QBNode Parent;
		internal string ElementName;
		internal XmlElement Bound;
		internal bool Writable;

		internal XmlElement Find() {
			return Bound ?? (ElementName == null ? Parent.Find() : Parent.Find()?[ElementName]);
		}

		internal XmlElement Make() {
			if (Bound != null)
				return Bound;
			XmlElement parent = Parent.Make();
			return ElementName == null ? parent : parent[ElementName] ?? (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(ElementName));
		}

		protected T Node<T>(string name) where T : QBNode, new() {
			T node = new() { Parent = this, ElementName = name, Writable = Writable };
			return Writable || node.Find() != null ? node : null;
		}

		protected T Or<T>() where T : QBNode, new() => Node<T>(null);
		protected Field<T> Value<T>(string name) => Node<Field<T>>(name);
		protected Reference Ref(string name) => Node<Reference>(name);
		protected QBList<T> List<T>(string item) where T : QBNode, new() => new() { Parent = this, Item = item, Writable = Writable };

		/// <summary>This part seen as the record type name (an OR choice of Ret types), or null when it is another.</summary>
		protected T As<T>(string name) where T : QBNode, new() => Find().Name == name ? new T { Bound = Find() } : null;
	}

	/// <summary>A value: the text of an element, or of an attribute of the parent's for a name "@...". Enums are written as their qbXML text (asActiveOnly as ActiveOnly).</summary>
	public class Field<T> : QBNode {
		internal string Text {
			get => ElementName.StartsWith("@") ? Parent.Find()?.GetAttributeNode(ElementName.Substring(1))?.Value : Find()?.InnerText;
			set {
				if (ElementName.StartsWith("@"))
					Parent.Make().SetAttribute(ElementName.Substring(1), value);
				else
					Make().InnerText = value;
			}
		}

		public T GetValue() {
			Type type = typeof(T);
			if (type == typeof(DateTime))
				return (T)(object)DateTime.Parse(Text, CultureInfo.InvariantCulture);
			if (type.IsEnum)
				return (T)Enum.Parse(type, Enum.GetNames(type).First(n => Regex.Replace(n, "^[a-z]+", "") == Text));
			return (T)Convert.ChangeType(Text, type, CultureInfo.InvariantCulture);
		}

		public void SetValue(T value) {
			Text = value switch {
				DateTime date => date.ToString("yyyy-MM-dd"),
				Enum choice => Regex.Replace(choice.ToString(), "^[a-z]+", ""),
				bool flag => flag ? "true" : "false",
				_ => Convert.ToString(value, CultureInfo.InvariantCulture),
			};
		}

		public bool IsSet() => Text != null;
	}

	public class DateTimeField : Field<DateTime> {
		public void SetValue(DateTime value, bool asDateOnly) {
			Text = value.ToString(asDateOnly ? "yyyy-MM-dd" : "yyyy-MM-ddTHH:mm:ss");
		}
	}

	/// <summary>Repeated parts under one element: each named Item, or, with no Item, every child (a query's Rets).</summary>
	public class QBList<T> : QBNode where T : QBNode, new() {
		internal string Item;

		private List<XmlElement> Items => Find()?.ChildNodes.OfType<XmlElement>().Where(e => Item == null || e.Name == Item).ToList() ?? new();

		public int Count => Items.Count;

		public T GetAt(int index) => new() { Bound = Items[index], Writable = Writable };

		public T Append() {
			XmlElement parent = Make();
			return new T { Bound = (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(Item)), Writable = true };
		}
	}

	/// <summary>A list of names or numbers that a query asks for, one element each.</summary>
	public class NameList : QBNode {
		internal string Item;

		public void Add(string value) {
			XmlElement parent = Make();
			parent.AppendChild(parent.OwnerDocument.CreateElement(Item)).InnerText = value;
		}
	}

	public class Reference : QBNode {
		public Field<string> ListID => Value<string>("ListID");
		public Field<string> FullName => Value<string>("FullName");
	}

	public class Address : QBNode {
		public Field<string> Addr1 => Value<string>("Addr1");
		public Field<string> Addr2 => Value<string>("Addr2");
		public Field<string> Addr3 => Value<string>("Addr3");
		public Field<string> Addr4 => Value<string>("Addr4");
		public Field<string> Addr5 => Value<string>("Addr5");
		public Field<string> City => Value<string>("City");
		public Field<string> State => Value<string>("State");
		public Field<string> PostalCode => Value<string>("PostalCode");
		public Field<string> Country => Value<string>("Country");
	}

	// Queries and their filters

	/// <summary>The filters of a list query; the OR and ...Filter levels have no element of their own.</summary>
	public class ListQuery : QBNode {
		public ListQuery ListFilter => Or<ListQuery>();
		public ListQuery AccountListFilter => Or<ListQuery>();
		public ListQuery CustomerListFilter => Or<ListQuery>();
		public ListQuery PaymentMethodListFilter => Or<ListQuery>();
		public ListQuery ListWithClassFilter => Or<ListQuery>();
		public ListQuery ORNameFilter => Or<ListQuery>();
		public NameFilter NameFilter => Node<NameFilter>("NameFilter");
		public NameList FullNameList => new() { Parent = this, Item = "FullName", Writable = Writable };
		public Field<int> MaxReturned => Value<int>("MaxReturned");
		public Field<ENActiveStatus> ActiveStatus => Value<ENActiveStatus>("ActiveStatus");
		public DateTimeField FromModifiedDate => Node<DateTimeField>("FromModifiedDate");
	}

	public class NameFilter : QBNode {
		public Field<ENMatchCriterion> MatchCriterion => Value<ENMatchCriterion>("MatchCriterion");
		public Field<string> Name => Value<string>("Name");
	}

	/// <summary>The filters of a transaction query; only TxnDateRangeFilter has an element of its own.</summary>
	public class TxnQuery : QBNode {
		public TxnQuery TxnFilter => Or<TxnQuery>();
		public TxnQuery ORDateRangeFilter => Or<TxnQuery>();
		public TxnQuery TxnDateRangeFilter => Node<TxnQuery>("TxnDateRangeFilter");
		public TxnQuery ORTxnDateRangeFilter => Or<TxnQuery>();
		public TxnQuery TxnDateFilter => Or<TxnQuery>();
		public Field<DateTime> FromTxnDate => Value<DateTime>("FromTxnDate");
		public NameList RefNumberList => new() { Parent = this, Item = "RefNumber", Writable = Writable };
	}

	public class IAccountQuery : QBNode {
		public ListQuery ORAccountListQuery => Or<ListQuery>();
	}

	public class IPaymentMethodQuery : QBNode {
		public ListQuery ORPaymentMethodListQuery => Or<ListQuery>();
	}

	public class ICustomerQuery : QBNode {
		public ListQuery ORCustomerListQuery => Or<ListQuery>();
		public Field<ENiterator> iterator => Value<ENiterator>("@iterator");
		public Field<string> iteratorID => Value<string>("@iteratorID");
	}

	/// <summary>A list query whose filters are reached through ORListQuery.</summary>
	public class ListQueryRq : QBNode {
		public ListQuery ORListQuery => Or<ListQuery>();
	}

	public class IClassQuery : ListQueryRq {
	}

	public class ICurrencyQuery : ListQueryRq {
	}

	public class IEntityQuery : ListQueryRq {
	}

	public class ISalesTaxCodeQuery : ListQueryRq {
	}

	public class ITermsQuery : ListQueryRq {
	}

	public class IItemSalesTaxGroupQuery : ListQueryRq {
	}

	public class IItemQuery : ListQueryRq {
		public Field<ENiterator> iterator => Value<ENiterator>("@iterator");
		public Field<string> iteratorID => Value<string>("@iteratorID");
	}

	/// <summary>An item query whose filters are reached through ORListQueryWithOwnerIDAndClass.</summary>
	public class ListWithClassQueryRq : QBNode {
		public ListQuery ORListQueryWithOwnerIDAndClass => Or<ListQuery>();
	}

	public class IItemSalesTaxQuery : ListWithClassQueryRq {
	}

	public class IItemDiscountQuery : ListWithClassQueryRq {
	}

	public class IInvoiceQuery : QBNode {
		public TxnQuery ORInvoiceQuery => Or<TxnQuery>();
	}

	public class ICreditMemoQuery : QBNode {
		public TxnQuery ORTxnQuery => Or<TxnQuery>();
	}

	public class IHostQuery : QBNode {
	}

	public class IPreferencesQuery : QBNode {
	}

	// Adds and mods of list records

	public class ICustomerAdd : QBNode {
		public Field<string> Name => Value<string>("Name");
		public Reference ParentRef => Ref("ParentRef");
		public Field<string> CompanyName => Value<string>("CompanyName");
		public Field<string> FirstName => Value<string>("FirstName");
		public Field<string> LastName => Value<string>("LastName");
		public Address BillAddress => Node<Address>("BillAddress");
		public Address ShipAddress => Node<Address>("ShipAddress");
		public Field<string> Phone => Value<string>("Phone");
		public Field<string> AltPhone => Value<string>("AltPhone");
		public Field<string> Email => Value<string>("Email");
		public Reference SalesTaxCodeRef => Ref("SalesTaxCodeRef");
		public Reference ItemSalesTaxRef => Ref("ItemSalesTaxRef");
		public Reference CurrencyRef => Ref("CurrencyRef");
	}

	public class ICustomerMod : ICustomerAdd {
		public Field<string> ListID => Value<string>("ListID");
		public Field<string> EditSequence => Value<string>("EditSequence");
	}

	public class IClassAdd : QBNode {
		public Field<string> Name => Value<string>("Name");
	}

	public class IPaymentMethodAdd : QBNode {
		public Field<string> Name => Value<string>("Name");
		public Field<ENPaymentMethodType> PaymentMethodType => Value<ENPaymentMethodType>("PaymentMethodType");
	}

	public class ISalesTaxCodeAdd : QBNode {
		public Field<string> Name => Value<string>("Name");
		public Field<bool> IsTaxable => Value<bool>("IsTaxable");
	}

	public class IStandardTermsAdd : QBNode {
		public Field<string> Name => Value<string>("Name");
		public Field<int> StdDueDays => Value<int>("StdDueDays");
	}

	public class IItemDiscountAdd : QBNode {
		public Field<string> Name => Value<string>("Name");
		public Field<string> ItemDesc => Value<string>("ItemDesc");
		public Reference SalesTaxCodeRef => Ref("SalesTaxCodeRef");
		public ORDiscountRate ORDiscountRate => Or<ORDiscountRate>();
		public Reference AccountRef => Ref("AccountRef");
	}

	public class IItemDiscountMod : IItemDiscountAdd {
		public Field<string> ListID => Value<string>("ListID");
		public Field<string> EditSequence => Value<string>("EditSequence");
	}

	public class ORDiscountRate : QBNode {
		public Field<double> DiscountRate => Value<double>("DiscountRate");
	}

	public class IItemSalesTaxAdd : QBNode {
		public Field<string> Name => Value<string>("Name");
		public Field<string> ItemDesc => Value<string>("ItemDesc");
		public Field<double> TaxRate => Value<double>("TaxRate");
	}

	public class IItemSalesTaxMod : IItemSalesTaxAdd {
		public Field<string> ListID => Value<string>("ListID");
		public Field<string> EditSequence => Value<string>("EditSequence");
	}

	public class IItemInventoryAdd : QBNode {
		public Field<string> Name => Value<string>("Name");
		public Field<string> ManufacturerPartNumber => Value<string>("ManufacturerPartNumber");
		public Field<string> SalesDesc => Value<string>("SalesDesc");
		public Field<double> SalesPrice => Value<double>("SalesPrice");
		public Reference IncomeAccountRef => Ref("IncomeAccountRef");
		public Field<double> PurchaseCost => Value<double>("PurchaseCost");
		public Reference COGSAccountRef => Ref("COGSAccountRef");
		public Reference AssetAccountRef => Ref("AssetAccountRef");
		public Field<double> QuantityOnHand => Value<double>("QuantityOnHand");
	}

	public class IItemInventoryMod : IItemInventoryAdd {
		public Field<string> ListID => Value<string>("ListID");
		public Field<string> EditSequence => Value<string>("EditSequence");
	}

	public class IItemServiceAdd : QBNode {
		public Field<string> Name => Value<string>("Name");
		public SalesPurchase ORSalesPurchase => Or<SalesPurchase>();
	}

	public class IItemServiceMod : QBNode {
		public Field<string> ListID => Value<string>("ListID");
		public Field<string> EditSequence => Value<string>("EditSequence");
		public SalesPurchase ORSalesPurchaseMod => Or<SalesPurchase>();
	}

	public class IItemNonInventoryAdd : IItemServiceAdd {
		public Field<string> ManufacturerPartNumber => Value<string>("ManufacturerPartNumber");
	}

	public class IItemNonInventoryMod : IItemServiceMod {
		public Field<string> ManufacturerPartNumber => Value<string>("ManufacturerPartNumber");
	}

	/// <summary>An item's prices and accounts: SalesOrPurchase (one price and account) or SalesAndPurchase.</summary>
	public class SalesPurchase : QBNode {
		public SalesOrPurchase SalesOrPurchase => Node<SalesOrPurchase>("SalesOrPurchase");
		public SalesAndPurchase SalesAndPurchase => Node<SalesAndPurchase>("SalesAndPurchase");
		public SalesOrPurchase SalesOrPurchaseMod => Node<SalesOrPurchase>("SalesOrPurchaseMod");
		public SalesAndPurchase SalesAndPurchaseMod => Node<SalesAndPurchase>("SalesAndPurchaseMod");
	}

	public class SalesOrPurchase : QBNode {
		public Field<string> Desc => Value<string>("Desc");
		public ORPrice ORPrice => Or<ORPrice>();
		public Reference AccountRef => Ref("AccountRef");
	}

	public class ORPrice : QBNode {
		public Field<double> Price => Value<double>("Price");
	}

	public class SalesAndPurchase : QBNode {
		public Field<string> SalesDesc => Value<string>("SalesDesc");
		public Field<double> SalesPrice => Value<double>("SalesPrice");
		public Reference IncomeAccountRef => Ref("IncomeAccountRef");
		public Field<double> PurchaseCost => Value<double>("PurchaseCost");
		public Reference ExpenseAccountRef => Ref("ExpenseAccountRef");
	}

	// Adds and mods of transactions

	public class IInvoiceAdd : QBNode {
		public Reference CustomerRef => Ref("CustomerRef");
		public Reference ClassRef => Ref("ClassRef");
		public Reference ARAccountRef => Ref("ARAccountRef");
		public Field<DateTime> TxnDate => Value<DateTime>("TxnDate");
		public Field<string> RefNumber => Value<string>("RefNumber");
		public Address BillAddress => Node<Address>("BillAddress");
		public Address ShipAddress => Node<Address>("ShipAddress");
		public Field<string> PONumber => Value<string>("PONumber");
		public Reference TermsRef => Ref("TermsRef");
		public Field<DateTime> DueDate => Value<DateTime>("DueDate");
		public Reference ItemSalesTaxRef => Ref("ItemSalesTaxRef");
		public Reference CustomerSalesTaxCodeRef => Ref("CustomerSalesTaxCodeRef");
		public QBList<IORInvoiceLineAdd> ORInvoiceLineAddList => List<IORInvoiceLineAdd>("InvoiceLineAdd");
	}

	public class IInvoiceMod : IInvoiceAdd {
		public Field<string> TxnID => Value<string>("TxnID");
		public Field<string> EditSequence => Value<string>("EditSequence");
		public QBList<IORInvoiceLineMod> ORInvoiceLineModList => List<IORInvoiceLineMod>("InvoiceLineMod");
	}

	public class IORInvoiceLineAdd : QBNode {
		public InvoiceLineAdd InvoiceLineAdd => Or<InvoiceLineAdd>();
	}

	public class IORInvoiceLineMod : QBNode {
		public InvoiceLineMod InvoiceLineMod => Or<InvoiceLineMod>();
	}

	public class InvoiceLineAdd : QBNode {
		public Reference ItemRef => Ref("ItemRef");
		public Field<string> Desc => Value<string>("Desc");
		public Field<double> Quantity => Value<double>("Quantity");
		public RatePriceLevel ORRatePriceLevel => Or<RatePriceLevel>();
		public Reference ClassRef => Ref("ClassRef");
		public Field<double> Amount => Value<double>("Amount");
		public Reference SalesTaxCodeRef => Ref("SalesTaxCodeRef");
		public Field<bool> IsTaxable => Value<bool>("IsTaxable");
	}

	public class InvoiceLineMod : InvoiceLineAdd {
		public Field<string> TxnLineID => Value<string>("TxnLineID");
	}

	public class RatePriceLevel : QBNode {
		public Field<double> Rate => Value<double>("Rate");
	}

	public class ICreditMemoAdd : QBNode {
		public Reference CustomerRef => Ref("CustomerRef");
		public Field<DateTime> TxnDate => Value<DateTime>("TxnDate");
		public Field<string> RefNumber => Value<string>("RefNumber");
		public Field<string> Memo => Value<string>("Memo");
		public QBList<CreditMemoLine> ORCreditMemoLineAddList => List<CreditMemoLine>("CreditMemoLineAdd");
	}

	public class CreditMemoLine : QBNode {
		public CreditMemoLine CreditMemoLineAdd => Or<CreditMemoLine>();
		public Reference ItemRef => Ref("ItemRef");
		public Field<double> Amount => Value<double>("Amount");
		public Reference SalesTaxCodeRef => Ref("SalesTaxCodeRef");
	}

	public class IReceivePaymentAdd : QBNode {
		public Reference CustomerRef => Ref("CustomerRef");
		public Reference ARAccountRef => Ref("ARAccountRef");
		public Field<DateTime> TxnDate => Value<DateTime>("TxnDate");
		public Field<string> RefNumber => Value<string>("RefNumber");
		public Field<double> TotalAmount => Value<double>("TotalAmount");
		public Reference PaymentMethodRef => Ref("PaymentMethodRef");
		public Field<string> Memo => Value<string>("Memo");
		public ApplyPayment ORApplyPayment => Or<ApplyPayment>();
	}

	public class ApplyPayment : QBNode {
		public Field<bool> IsAutoApply => Value<bool>("IsAutoApply");
		public QBList<IAppliedToTxnAdd> AppliedToTxnAddList => List<IAppliedToTxnAdd>("AppliedToTxnAdd");
	}

	public class IAppliedToTxnAdd : QBNode {
		public Field<string> TxnID => Value<string>("TxnID");
		public Field<double> PaymentAmount => Value<double>("PaymentAmount");
	}

	public class ICheckAdd : QBNode {
		public Reference AccountRef => Ref("AccountRef");
		public Reference PayeeEntityRef => Ref("PayeeEntityRef");
		public Field<string> RefNumber => Value<string>("RefNumber");
		public Field<DateTime> TxnDate => Value<DateTime>("TxnDate");
		public Field<string> Memo => Value<string>("Memo");
		public QBList<IApplyCheckToTxnAdd> ApplyCheckToTxnAddList => List<IApplyCheckToTxnAdd>("ApplyCheckToTxnAdd");
		public QBList<IExpenseLineAdd> ExpenseLineAddList => List<IExpenseLineAdd>("ExpenseLineAdd");
	}

	public class IApplyCheckToTxnAdd : QBNode {
		public Field<string> TxnID => Value<string>("TxnID");
		public Field<double> Amount => Value<double>("Amount");
	}

	public class IExpenseLineAdd : QBNode {
		public Reference AccountRef => Ref("AccountRef");
		public Field<double> Amount => Value<double>("Amount");
	}

	public class IARRefundCreditCardAdd : QBNode {
		public Reference CustomerRef => Ref("CustomerRef");
		public Reference ARAccountRef => Ref("ARAccountRef");
		public Field<DateTime> TxnDate => Value<DateTime>("TxnDate");
		public Field<string> RefNumber => Value<string>("RefNumber");
		public Reference PaymentMethodRef => Ref("PaymentMethodRef");
		public Field<string> Memo => Value<string>("Memo");
		public QBList<IRefundAppliedToTxnAdd> RefundAppliedToTxnAddList => List<IRefundAppliedToTxnAdd>("RefundAppliedToTxnAdd");
	}

	public class IRefundAppliedToTxnAdd : QBNode {
		public Field<string> TxnID => Value<string>("TxnID");
		public Field<double> RefundAmount => Value<double>("RefundAmount");
	}

	// Rets

	/// <summary>The fields every list record has.</summary>
	public class ListRet : QBNode {
		public Field<string> ListID => Value<string>("ListID");
		public Field<DateTime> TimeModified => Value<DateTime>("TimeModified");
		public Field<string> EditSequence => Value<string>("EditSequence");
		public Field<string> Name => Value<string>("Name");
		public Field<string> FullName => Value<string>("FullName");
		public Field<bool> IsActive => Value<bool>("IsActive");
	}

	public class IHostRet : QBNode {
		public Field<string> Country => Value<string>("Country");
	}

	public class IPreferencesRet : QBNode {
		public Preferences MultiCurrencyPreferences => Node<Preferences>("MultiCurrencyPreferences");
		public Preferences SalesTaxPreferences => Node<Preferences>("SalesTaxPreferences");
	}

	public class Preferences : QBNode {
		public Field<bool> IsMultiCurrencyOn => Value<bool>("IsMultiCurrencyOn");
		public Field<bool> IsUsingCustomerTaxCode => Value<bool>("IsUsingCustomerTaxCode");
	}

	public class IAccountRet : ListRet {
		public Field<ENAccountType> AccountType => Value<ENAccountType>("AccountType");
	}

	public class IClassRet : ListRet {
	}

	public class ICurrencyRet : ListRet {
		public Field<string> CurrencyCode => Value<string>("CurrencyCode");
	}

	public class IPaymentMethodRet : ListRet {
	}

	public class ISalesTaxCodeRet : ListRet {
		public Field<bool> IsTaxable => Value<bool>("IsTaxable");
	}

	public class IStandardTermsRet : ListRet {
	}

	public class ICustomerRet : ListRet {
		public Reference ParentRef => Ref("ParentRef");
		public Field<string> CompanyName => Value<string>("CompanyName");
		public Field<string> FirstName => Value<string>("FirstName");
		public Field<string> MiddleName => Value<string>("MiddleName");
		public Field<string> LastName => Value<string>("LastName");
		public Address BillAddress => Node<Address>("BillAddress");
		public Address ShipAddress => Node<Address>("ShipAddress");
		public Field<string> Phone => Value<string>("Phone");
		public Field<string> AltPhone => Value<string>("AltPhone");
		public Field<string> Email => Value<string>("Email");
		public Reference SalesTaxCodeRef => Ref("SalesTaxCodeRef");
		public Reference PreferredPaymentMethodRef => Ref("PreferredPaymentMethodRef");
		public QBList<AdditionalNotesRet> AdditionalNotesRetList => List<AdditionalNotesRet>("AdditionalNotesRet");
	}

	public class AdditionalNotesRet : QBNode {
		public Field<int> NoteID => Value<int>("NoteID");
		public Field<DateTime> Date => Value<DateTime>("Date");
		public Field<string> Note => Value<string>("Note");
	}

	public class IItemServiceRet : ListRet {
		public SalesPurchase ORSalesPurchase => Or<SalesPurchase>();
	}

	public class IItemNonInventoryRet : IItemServiceRet {
		public Field<string> ManufacturerPartNumber => Value<string>("ManufacturerPartNumber");
	}

	public class IItemInventoryRet : ListRet {
		public Field<string> ManufacturerPartNumber => Value<string>("ManufacturerPartNumber");
		public Field<string> SalesDesc => Value<string>("SalesDesc");
		public Field<double> SalesPrice => Value<double>("SalesPrice");
		public Field<double> PurchaseCost => Value<double>("PurchaseCost");
		public Field<double> QuantityOnHand => Value<double>("QuantityOnHand");
	}

	public class IItemDiscountRet : ListRet {
	}

	public class IItemSalesTaxRet : ListRet {
	}

	public class IItemSalesTaxGroupRet : ListRet {
	}

	/// <summary>One record of an item query, whichever item type it is.</summary>
	public class IORItemRet : QBNode {
		public IItemServiceRet ItemServiceRet => As<IItemServiceRet>("ItemServiceRet");
		public IItemInventoryRet ItemInventoryRet => As<IItemInventoryRet>("ItemInventoryRet");
		public IItemNonInventoryRet ItemNonInventoryRet => As<IItemNonInventoryRet>("ItemNonInventoryRet");
		public IItemDiscountRet ItemDiscountRet => As<IItemDiscountRet>("ItemDiscountRet");
		public IItemSalesTaxRet ItemSalesTaxRet => As<IItemSalesTaxRet>("ItemSalesTaxRet");
		public IItemSalesTaxGroupRet ItemSalesTaxGroupRet => As<IItemSalesTaxGroupRet>("ItemSalesTaxGroupRet");
		public ListRet ItemSubtotalRet => As<ListRet>("ItemSubtotalRet");
		public ListRet ItemPaymentRet => As<ListRet>("ItemPaymentRet");
		public ListRet ItemOtherChargeRet => As<ListRet>("ItemOtherChargeRet");
		public ListRet ItemInventoryAssemblyRet => As<ListRet>("ItemInventoryAssemblyRet");
		public ListRet ItemGroupRet => As<ListRet>("ItemGroupRet");
		public ListRet ItemFixedAssetRet => As<ListRet>("ItemFixedAssetRet");
	}

	/// <summary>One record of an entity query: a customer, vendor, employee or other name.</summary>
	public class IOREntityRet : QBNode {
		public ListRet VendorRet => As<ListRet>("VendorRet");
		public ListRet EmployeeRet => As<ListRet>("EmployeeRet");
		public ListRet OtherNameRet => As<ListRet>("OtherNameRet");
	}

	public class IORTermsRet : QBNode {
		public IStandardTermsRet StandardTermsRet => As<IStandardTermsRet>("StandardTermsRet");
	}

	/// <summary>The fields every transaction has.</summary>
	public class TxnRet : QBNode {
		public Field<string> TxnID => Value<string>("TxnID");
		public Field<string> EditSequence => Value<string>("EditSequence");
		public Field<DateTime> TxnDate => Value<DateTime>("TxnDate");
		public Field<string> RefNumber => Value<string>("RefNumber");
		public Reference CustomerRef => Ref("CustomerRef");
		public Reference ARAccountRef => Ref("ARAccountRef");
		public Field<string> Memo => Value<string>("Memo");
	}

	public class IInvoiceRet : TxnRet {
		public Field<double> BalanceRemaining => Value<double>("BalanceRemaining");
	}

	public class ICreditMemoRet : TxnRet {
		public Address ShipAddress => Node<Address>("ShipAddress");
		public Field<double> TotalAmount => Value<double>("TotalAmount");
	}

	public class IReceivePaymentRet : TxnRet {
	}

	public class ICheckRet : TxnRet {
	}

	public class IARRefundCreditCardRet : TxnRet {
	}

	public class IAccountRetList : QBList<IAccountRet> {
	}

	public class IClassRetList : QBList<IClassRet> {
	}

	public class ICurrencyRetList : QBList<ICurrencyRet> {
	}

	public class ICustomerRetList : QBList<ICustomerRet> {
	}

	public class IPaymentMethodRetList : QBList<IPaymentMethodRet> {
	}

	public class ISalesTaxCodeRetList : QBList<ISalesTaxCodeRet> {
	}

	public class IItemDiscountRetList : QBList<IItemDiscountRet> {
	}

	public class IItemSalesTaxRetList : QBList<IItemSalesTaxRet> {
	}

	public class IItemSalesTaxGroupRetList : QBList<IItemSalesTaxGroupRet> {
	}

	public class IORItemRetList : QBList<IORItemRet> {
	}

	public class IOREntityRetList : QBList<IOREntityRet> {
	}

	public class IORTermsRetList : QBList<IORTermsRet> {
	}

	public class IInvoiceRetList : QBList<IInvoiceRet> {
	}

	public class ICreditMemoRetList : QBList<ICreditMemoRet> {
	}
}
