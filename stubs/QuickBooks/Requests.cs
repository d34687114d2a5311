// Stand-in for the QuickBooks Desktop host: how it answers a qbXML message set. Both SDK sides of
// this assembly send their requests here (QBXMLRP2Lib as qbXML text, QBFC13Lib as the document its
// objects build), and every Add and Mod is saved to the company file at once.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace QuickBooksHost {
	/// <summary>
	/// Answers each XxxQueryRq, XxxAddRq and XxxModRq of a QBXMLMsgsRq with its XxxRs:
	/// <list type="bullet">
	/// <item>a query filters by ListID, TxnID, FullName or RefNumber lists, ActiveStatus (active only
	/// by default), FromModifiedDate, NameFilter (a contains match), TxnDateRangeFilter/FromTxnDate,
	/// pages with MaxReturned and the iterator attributes, and keeps the IncludeRetElement fields.
	/// A named record that is not there gives status 500, a filter that matches nothing status 1.
	/// Item, Entity and Terms queries read every record of that kind (ItemService, ...).</item>
	/// <item>an add makes the record from the request's fields with a new ListID or TxnID; a mod finds it
	/// by ListID or TxnID, checks its EditSequence and merges the fields in, the lines of a
	/// transaction replacing the old ones. References are resolved to ListID and FullName, and a
	/// list name must be free among the records of its kind.</item>
	/// </list>
	/// With onError="stopOnError" the first request with an error status ends the set.
	/// </summary>
	internal static class Requests {
		/// <summary>Records not yet sent, by iteratorID; the host keeps them across connections.</summary>
		private static readonly Dictionary<string, List<XmlElement>> _iterators = new();

		/// <summary>The highest qbXML version this host speaks.</summary>
		public const short HighestVersion = 13;

		private static readonly string[] Transactions = { "Invoice", "ReceivePayment", "CreditMemo", "Check", "ARRefundCreditCard" };

		/// <summary>A request the host refuses, with its qbXML status code.</summary>
		private class Refused : Exception {
			public readonly int Code;
			public Refused(int code, string message) : base(message) { Code = code; }
		}

		public static XmlDocument Process(XmlDocument req) {
			XmlDocument res = new();
			res.AppendChild(res.CreateXmlDeclaration("1.0", null, null));
			XmlNode msgs = res.AppendChild(res.CreateElement("QBXML")).AppendChild(res.CreateElement("QBXMLMsgsRs"));
			XmlElement msgsRq = (XmlElement)req.SelectSingleNode("/QBXML/QBXMLMsgsRq");
			lock (CompanyFile.Sync) {
				CompanyFile file = CompanyFile.Open(null);
				foreach (XmlElement rq in msgsRq.ChildNodes.OfType<XmlElement>()) {
					string request = rq.Name.Substring(0, rq.Name.Length - 2);
					XmlElement rs = (XmlElement)msgs.AppendChild(res.CreateElement(request + "Rs"));
					if (rq.HasAttribute("requestID"))
						rs.SetAttribute("requestID", rq.GetAttribute("requestID"));
					try {
						if (request.EndsWith("Query"))
							Query(file, rq, rs, request.Substring(0, request.Length - 5));
						else if (request.EndsWith("Add") || request.EndsWith("Mod"))
							Change(file, (XmlElement)rq.FirstChild, rs, request.Substring(0, request.Length - 3));
						else
							throw new Refused(3000, "The request " + rq.Name + " is not supported.");
					} catch (Refused e) {
						SetStatus(rs, e.Code, e.Message);
						if (e.Code >= 1000 && msgsRq.GetAttribute("onError") == "stopOnError")
							break;
					}
				}
			}
			return res;
		}

		private static void Query(CompanyFile file, XmlElement rq, XmlElement rs, string kind) {
			string iterator = rq.GetAttribute("iterator");
			string iteratorID = rq.GetAttribute("iteratorID");
			string[] named = rq.SelectNodes("ListID|TxnID|FullName|RefNumber").Cast<XmlNode>().Select(n => n.InnerText.ToLower()).ToArray();
			List<XmlElement> found;
			if (iterator == "Continue" || iterator == "Stop") {
				if (!_iterators.TryGetValue(iteratorID, out found))
					throw new Refused(3000, "The iterator " + iteratorID + " is not open.");
				_iterators.Remove(iteratorID);
				if (iterator == "Stop") {
					SetStatus(rs, 0, "Status OK");
					return;
				}
			} else {
				found = file.Records(kind).Where(r => Matches(r, rq, named)).ToList();
			}
			int max = int.TryParse(CompanyFile.Field(rq, "MaxReturned"), out int m) ? m : found.Count;
			List<XmlElement> rest = found.Skip(max).ToList();
			if (iterator != "") {
				if (iterator == "Start")
					iteratorID = Guid.NewGuid().ToString("B");
				_iterators[iteratorID] = rest;
				rs.SetAttribute("iteratorRemainingCount", rest.Count.ToString());
				rs.SetAttribute("iteratorID", iteratorID);
			}
			if (found.Count == 0) {
				if (named.Length > 0)
					throw new Refused(500, "The query request has not been fully completed. There was a required element (\"" + named[0] + "\") that could not be found in QuickBooks.");
				SetStatus(rs, 1, "A query request did not find a matching object in QuickBooks");
				return;
			}
			SetStatus(rs, 0, "Status OK");
			HashSet<string> include = new(rq.SelectNodes("IncludeRetElement").Cast<XmlNode>().Select(n => n.InnerText));
			foreach (XmlElement record in found.Take(max)) {
				XmlNode ret = rs.AppendChild(rs.OwnerDocument.CreateElement(record.Name + "Ret"));
				foreach (XmlElement field in record.ChildNodes.OfType<XmlElement>().Where(f => include.Count == 0 || include.Contains(f.Name)))
					ret.AppendChild(rs.OwnerDocument.ImportNode(field, true));
			}
		}

		private static bool Matches(XmlElement record, XmlElement rq, string[] named) {
			string name = NameOf(record).ToLower();
			if (named.Length > 0)
				return named.Contains(name) || named.Contains(IdOf(record).ToLower()) || named.Contains(CompanyFile.Field(record, "RefNumber").ToLower());
			return (CompanyFile.Field(rq, "ActiveStatus") == "All" || CompanyFile.Field(record, "IsActive") != "false")
				&& name.Contains(CompanyFile.Field(rq, "NameFilter/Name").ToLower())
				&& NotBefore(record, "TimeModified", CompanyFile.Field(rq, "FromModifiedDate"))
				&& NotBefore(record, "TxnDate", CompanyFile.Field(rq, "TxnDateRangeFilter/FromTxnDate"));
		}

		private static bool NotBefore(XmlElement record, string field, string from) {
			return from == "" || DateTime.Parse(CompanyFile.Field(record, field), CultureInfo.InvariantCulture) >= DateTime.Parse(from, CultureInfo.InvariantCulture);
		}

		/// <summary>Adds a record of the given type (no id in the request) or modifies the one it names.</summary>
		private static void Change(CompanyFile file, XmlElement request, XmlElement rs, string type) {
			bool isTxn = Transactions.Contains(type);
			string idField = isTxn ? "TxnID" : "ListID";
			string id = CompanyFile.Field(request, idField);
			XmlElement old = null, record;
			if (request.Name.EndsWith("Mod")) {
				old = file.Records(type).FirstOrDefault(r => IdOf(r) == id)
					?? throw new Refused(3120, "Object \"" + id + "\" specified in the request cannot be found.");
				if (CompanyFile.Field(request, "EditSequence") != CompanyFile.Field(old, "EditSequence"))
					throw new Refused(3200, "The provided edit sequence \"" + CompanyFile.Field(request, "EditSequence") + "\" is out-of-date.");
				record = (XmlElement)old.CloneNode(true);
			} else {
				record = file.Document.CreateElement(type);
				SetField(record, idField, file.NewId());
				SetField(record, "TimeCreated", DateTimeOffset.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"));
				if (!isTxn)
					SetField(record, "IsActive", "true");
			}
			Merge(file, request, record, type);
			SetField(record, "EditSequence", old == null ? "1" : (long.Parse(CompanyFile.Field(old, "EditSequence")) + 1).ToString());
			SetField(record, "TimeModified", DateTimeOffset.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"));
			if (isTxn) {
				if (record["ARAccountRef"] == null && type != "Check")
					SetRef(record, "ARAccountRef", file.Records("Account").FirstOrDefault(a => CompanyFile.Field(a, "AccountType") == "AccountsReceivable"));
				if (record["TxnDate"] == null)
					SetField(record, "TxnDate", DateTime.Today.ToString("yyyy-MM-dd"));
				Total(file, record);
			} else {
				Name(file, record, type);
			}
			if (type == "ReceivePayment")
				Apply(file, record);
			if (old == null)
				file.Document.DocumentElement.AppendChild(record);
			else
				file.Document.DocumentElement.ReplaceChild(record, old);
			file.Save();
			SetStatus(rs, 0, "Status OK");
			rs.AppendChild(rs.OwnerDocument.CreateElement(type + "Ret")).InnerXml = record.InnerXml;
		}

		/// <summary>
		/// Copies the request's fields into the record under their Ret names (InvoiceLineAdd becomes
		/// InvoiceLineRet, SalesOrPurchaseMod SalesOrPurchase); a reference with no ListID or
		/// FullName clears it.
		/// </summary>
		private static void Merge(CompanyFile file, XmlElement from, XmlElement into, string type) {
			HashSet<string> replaced = new();
			foreach (XmlElement field in from.ChildNodes.OfType<XmlElement>()) {
				string name = field.Name.EndsWith("Add") || field.Name.EndsWith("LineMod") ? field.Name.Substring(0, field.Name.Length - 3) + "Ret"
					: field.Name.EndsWith("Mod") ? field.Name.Substring(0, field.Name.Length - 3) : field.Name;
				if (name.EndsWith("Ref")) {
					string target = RefKind(name, type);
					string key = CompanyFile.Field(field, "ListID") + CompanyFile.Field(field, "FullName");
					XmlElement found = file.Records(target).FirstOrDefault(r => IdOf(r) == key || NameOf(r).Equals(key, StringComparison.OrdinalIgnoreCase));
					if (key != "" && found == null)
						throw new Refused(3140, "There is an invalid reference to QuickBooks " + target + " \"" + key + "\" in the " + type + ". QuickBooks error message: Invalid argument. The specified record does not exist in the list.");
					SetRef(into, name, found);
				} else if (name.EndsWith("Ret")) {
					if (replaced.Add(name))
						foreach (XmlNode line in into.SelectNodes(name).Cast<XmlNode>().ToList())
							into.RemoveChild(line);
					XmlElement line2 = (XmlElement)into.AppendChild(into.OwnerDocument.CreateElement(name));
					Merge(file, field, line2, type);
				} else if (field.ChildNodes.OfType<XmlElement>().Any()) {
					Merge(file, field, into[name] ?? (XmlElement)into.AppendChild(into.OwnerDocument.CreateElement(name)), type);
				} else {
					SetField(into, name, field.InnerText);
				}
			}
		}

		/// <summary>Sets FullName and Sublevel from the parent, and refuses a name in use by another record of its kind.</summary>
		private static void Name(CompanyFile file, XmlElement record, string type) {
			string name = CompanyFile.Field(record, "Name");
			if (name == "")
				throw new Refused(3000, "There is a missing element: \"Name\".");
			XmlElement parent = record["ParentRef"] == null ? null : file.Records(CompanyFile.Kind(type)).First(r => IdOf(r) == CompanyFile.Field(record, "ParentRef/ListID"));
			string fullName = parent == null ? name : NameOf(parent) + ":" + name;
			if (file.Records(CompanyFile.Kind(type)).Any(r => IdOf(r) != IdOf(record) && NameOf(r).Equals(fullName, StringComparison.OrdinalIgnoreCase)))
				throw new Refused(3100, "The name \"" + fullName + "\" of the list element is already in use.");
			SetField(record, "FullName", fullName);
			SetField(record, "Sublevel", parent == null ? "0" : (int.Parse(CompanyFile.Field(parent, "Sublevel")) + 1).ToString());
		}

		/// <summary>
		/// Works out a transaction's amounts: each line's Amount (Quantity times Rate when not given)
		/// and TxnLineID; an invoice's or credit memo's Subtotal, sales tax (the ItemSalesTaxRef's
		/// TaxRate on the lines whose tax code is taxable) and total; an invoice's BalanceRemaining,
		/// its total less the payments applied to it (AppliedAmount, negative).
		/// </summary>
		private static void Total(CompanyFile file, XmlElement txn) {
			double subtotal = 0, taxable = 0;
			foreach (XmlElement line in txn.ChildNodes.OfType<XmlElement>().Where(l => l.Name.EndsWith("LineRet"))) {
				if (CompanyFile.Field(line, "TxnLineID") is "" or "-1")
					SetField(line, "TxnLineID", file.NewId());
				if (line["Amount"] == null && line["Rate"] != null)
					SetField(line, "Amount", Money(Number(line, "Quantity", 1) * Number(line, "Rate", 0)));
				double amount = Number(line, "Amount", 0);
				subtotal += amount;
				if (file.Records("SalesTaxCode").Any(c => IdOf(c) == CompanyFile.Field(line, "SalesTaxCodeRef/ListID") && CompanyFile.Field(c, "IsTaxable") == "true"))
					taxable += amount;
			}
			if (txn.Name != "Invoice" && txn.Name != "CreditMemo")
				return;
			XmlElement taxItem = file.Records("Item").FirstOrDefault(i => IdOf(i) == CompanyFile.Field(txn, "ItemSalesTaxRef/ListID"));
			double rate = taxItem == null ? 0 : Number(taxItem, "TaxRate", 0);
			double tax = Math.Round(taxable * rate / 100, 2);
			SetField(txn, "Subtotal", Money(subtotal));
			SetField(txn, "SalesTaxTotal", Money(tax));
			if (txn.Name == "CreditMemo") {
				SetField(txn, "TotalAmount", Money(subtotal + tax));
				return;
			}
			double balance = subtotal + tax + Number(txn, "AppliedAmount", 0);
			SetField(txn, "AppliedAmount", Money(Number(txn, "AppliedAmount", 0)));
			SetField(txn, "BalanceRemaining", Money(balance));
		}

		/// <summary>Lowers the balance of each invoice that a payment is applied to.</summary>
		private static void Apply(CompanyFile file, XmlElement payment) {
			List<(XmlElement invoice, double amount)> applied = new();
			foreach (XmlElement to in payment.SelectNodes("AppliedToTxnRet")) {
				string id = CompanyFile.Field(to, "TxnID");
				XmlElement invoice = file.Records("Invoice").FirstOrDefault(i => IdOf(i) == id)
					?? throw new Refused(3140, "There is an invalid reference to QuickBooks Invoice \"" + id + "\" in the ReceivePayment.");
				applied.Add((invoice, Number(to, "PaymentAmount", 0)));
			}
			foreach ((XmlElement invoice, double amount) in applied) {
				SetField(invoice, "AppliedAmount", Money(Number(invoice, "AppliedAmount", 0) - amount));
				SetField(invoice, "EditSequence", (long.Parse(CompanyFile.Field(invoice, "EditSequence")) + 1).ToString());
				SetField(invoice, "TimeModified", DateTimeOffset.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"));
				Total(file, invoice);
			}
		}

		/// <summary>The kind of record a reference names: ARAccountRef an Account, ParentRef one of the record's own kind.</summary>
		private static string RefKind(string refName, string type) {
			string target = refName.Substring(0, refName.Length - 3);
			if (target == "Parent")
				return CompanyFile.Kind(type);
			return new[] { "ItemSalesTax", "SalesTaxCode", "Account", "PaymentMethod", "Entity", "Customer", "Terms", "Class", "Currency", "Item" }
				.FirstOrDefault(target.EndsWith) ?? target;
		}

		private static string IdOf(XmlElement record) {
			return CompanyFile.Field(record, "ListID") + CompanyFile.Field(record, "TxnID");
		}

		private static string NameOf(XmlElement record) {
			return record["FullName"] != null ? CompanyFile.Field(record, "FullName") : CompanyFile.Field(record, "Name");
		}

		private static double Number(XmlElement record, string field, double absent) {
			return record[field] == null ? absent : double.Parse(CompanyFile.Field(record, field), CultureInfo.InvariantCulture);
		}

		private static string Money(double amount) {
			return Math.Round(amount, 2).ToString("0.00", CultureInfo.InvariantCulture);
		}

		private static void SetField(XmlElement record, string name, string value) {
			(record[name] ?? (XmlElement)record.AppendChild(record.OwnerDocument.CreateElement(name))).InnerText = value;
		}

		private static void SetRef(XmlElement record, string name, XmlElement target) {
			if (record[name] != null)
				record.RemoveChild(record[name]);
			if (target == null)
				return;
			XmlElement reference = (XmlElement)record.AppendChild(record.OwnerDocument.CreateElement(name));
			SetField(reference, "ListID", IdOf(target));
			SetField(reference, "FullName", NameOf(target));
		}

		private static void SetStatus(XmlElement rs, int code, string message) {
			rs.SetAttribute("statusCode", code.ToString());
			rs.SetAttribute("statusSeverity", code == 0 ? "Info" : code < 1000 ? "Warn" : "Error");
			rs.SetAttribute("statusMessage", message);
		}
	}
}
