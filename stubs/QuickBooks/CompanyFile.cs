// Stand-in for the QuickBooks Desktop host: the company file it has open. Both SDK sides of this
// assembly (QBXMLRP2Lib and QBFC13Lib) read and change the same CompanyFile.Current.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;

namespace QuickBooksHost {
	/// <summary>
	/// A company file (.qbw) is one plain XML document:
	/// <code>
	/// &lt;QBCompanyFile&gt;
	///   &lt;Host&gt;&lt;Country&gt;US&lt;/Country&gt;&lt;/Host&gt;
	///   &lt;Preferences&gt;...&lt;/Preferences&gt;
	///   &lt;Account&gt;&lt;ListID&gt;10000001-1&lt;/ListID&gt;&lt;EditSequence&gt;1&lt;/EditSequence&gt;&lt;Name&gt;Sales&lt;/Name&gt;...&lt;/Account&gt;
	///   &lt;Customer&gt;...&lt;/Customer&gt;
	/// &lt;/QBCompanyFile&gt;
	/// </code>
	/// Each child of the root is one record, named for its qbXML type without "Ret" (Host,
	/// Preferences, Account, SalesTaxCode, Customer, ItemService, ItemInventory, ItemNonInventory,
	/// ItemDiscount, ItemSalesTax, ...). Its children are the fields of that type's qbXML Ret, under
	/// the same names and in the same nesting: ListID (list records) or TxnID (transactions),
	/// EditSequence, TimeCreated and TimeModified (yyyy-MM-ddTHH:mm:sszzz), Name and FullName
	/// (a customer's is Parent:Name), IsActive (true/false), enum values as their qbXML text (e.g.
	/// AccountType Income), and references as ...Ref elements holding ListID and FullName.
	/// </summary>
	internal class CompanyFile {
		/// <summary>The lock that every request to the host runs under.</summary>
		public static readonly object Sync = new();

		/// <summary>The file the host has open, one per process; null until a session opens one.</summary>
		public static CompanyFile Current { get; private set; }

		/// <summary>HRESULT of a session that cannot open the company file.</summary>
		public const int CannotOpenFile = unchecked((int)0x80040408);

		public string Path { get; private set; }
		public XmlDocument Document { get; private set; }

		/// <summary>
		/// Opens the file at path and makes it the host's open file; a null or empty path keeps
		/// the one already open. Throws a COMException with a readable message when there is none
		/// or the file cannot be read.
		/// </summary>
		public static CompanyFile Open(string path) {
			lock (Sync) {
				if (string.IsNullOrEmpty(path)) {
					if (Current == null)
						throw new COMException("QuickBooks has no company file open.", CannotOpenFile);
					return Current;
				}
				try {
					XmlDocument doc = new();
					doc.Load(path);
					if (doc.DocumentElement?.Name != "QBCompanyFile")
						throw new XmlException("not a company file");
					return Current = new CompanyFile { Path = path, Document = doc };
				} catch (Exception e) {
					throw new COMException("Could not open the company file '" + path + "': " + e.Message, CannotOpenFile);
				}
			}
		}

		/// <summary>The records of one type or kind (see Kind), in file order.</summary>
		public IEnumerable<XmlElement> Records(string kind) {
			return Document.DocumentElement.ChildNodes.OfType<XmlElement>().Where(e => e.Name == kind || Kind(e.Name) == kind);
		}

		/// <summary>
		/// The kind a record type belongs to, whose records share one name list and answer one query:
		/// Item (ItemService, ItemInventory, ...), Entity (Customer, Vendor, Employee, OtherName) and
		/// Terms (StandardTerms, DateDrivenTerms); any other type is its own kind.
		/// </summary>
		public static string Kind(string type) {
			if (type.StartsWith("Item"))
				return "Item";
			if (type is "Customer" or "Vendor" or "Employee" or "OtherName")
				return "Entity";
			return type.EndsWith("Terms") ? "Terms" : type;
		}

		/// <summary>A new ListID, TxnID or TxnLineID: the next number after the highest in the file, then the time.</summary>
		public string NewId() {
			long last = Document.SelectNodes("//ListID|//TxnID|//TxnLineID").Cast<XmlNode>()
				.Select(n => long.TryParse(n.InnerText.Split('-')[0], System.Globalization.NumberStyles.HexNumber, null, out long v) ? v : 0)
				.DefaultIfEmpty(0).Max();
			return (last + 1).ToString("X8") + "-" + DateTimeOffset.Now.ToUnixTimeSeconds();
		}

		public void Save() {
			Document.Save(Path);
		}

		/// <summary>The text of a record's field along "A/B", or "" when it is absent.</summary>
		public static string Field(XmlElement record, string path) {
			return record.SelectSingleNode(path)?.InnerText ?? "";
		}
	}
}
