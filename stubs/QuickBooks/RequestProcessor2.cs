// Stand-in for the QuickBooks qbXML request processor (QBXMLRP2Lib). It answers the qbXML requests
// that the project sends from the company file the host has open (QuickBooksHost.CompanyFile).
using QuickBooksHost;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;

namespace QBXMLRP2Lib {
	public enum QBXMLRPConnectionType { localQBD }

	public enum QBFileMode { qbFileOpenDoNotCare }

	public class RequestProcessor2 {
		/// <summary>Records not yet sent, by iteratorID; the host keeps them across connections.</summary>
		private static readonly Dictionary<string, List<XmlElement>> _iterators = new();
		private readonly HashSet<string> _tickets = new();

		/// <summary>The highest qbXML version this host speaks.</summary>
		public short MajorVersion => 13;
		public short MinorVersion => 0;

		public void OpenConnection2(string appId, string appName, QBXMLRPConnectionType connType) {
		}

		/// <summary>
		/// Opens qbFile as the host's company file, or with null keeps the one it has open. Throws a
		/// COMException (0x80040408) when there is none or it cannot be read.
		/// </summary>
		public string BeginSession(string qbFile, QBFileMode openMode) {
			CompanyFile.Open(qbFile);
			string ticket = Guid.NewGuid().ToString();
			_tickets.Add(ticket);
			return ticket;
		}

		public void EndSession(string ticket) {
			_tickets.Remove(ticket);
		}

		public void CloseConnection() {
			_tickets.Clear();
		}

		/// <summary>Answers each request of the QBXMLMsgsRq with its ...Rs.</summary>
		public string ProcessRequest(string ticket, string inputRequest) {
			if (!_tickets.Contains(ticket))
				throw new COMException("The session ticket is not valid.");
			XmlDocument req = new();
			req.LoadXml(inputRequest);
			XmlDocument res = new();
			res.AppendChild(res.CreateXmlDeclaration("1.0", null, null));
			XmlNode msgs = res.AppendChild(res.CreateElement("QBXML")).AppendChild(res.CreateElement("QBXMLMsgsRs"));
			lock (CompanyFile.Sync) {
				CompanyFile file = CompanyFile.Open(null);
				foreach (XmlElement rq in req.SelectNodes("/QBXML/QBXMLMsgsRq/*")) {
					XmlElement rs = (XmlElement)msgs.AppendChild(res.CreateElement(rq.Name.Substring(0, rq.Name.Length - 2) + "Rs"));
					if (rq.HasAttribute("requestID"))
						rs.SetAttribute("requestID", rq.GetAttribute("requestID"));
					if (rq.Name == "CustomerQueryRq")
						Query(file, rq, rs, "Customer");
					else
						SetStatus(rs, 3000, "The request " + rq.Name + " is not supported.");
				}
			}
			return res.OuterXml;
		}

		/// <summary>
		/// Filters by ListID, FullName and NameFilter (the Contains match that the project sends), pages by MaxReturned with the iterator
		/// attributes, and keeps only the IncludeRetElement fields when any are named.
		/// </summary>
		private static void Query(CompanyFile file, XmlElement rq, XmlElement rs, string type) {
			string iterator = rq.GetAttribute("iterator");
			string iteratorID = rq.GetAttribute("iteratorID");
			List<XmlElement> found;
			if (iterator == "Continue" || iterator == "Stop") {
				if (!_iterators.TryGetValue(iteratorID, out found)) {
					SetStatus(rs, 3000, "The iterator " + iteratorID + " is not open.");
					return;
				}
				_iterators.Remove(iteratorID);
				if (iterator == "Stop") {
					SetStatus(rs, 0, "Status OK");
					return;
				}
			} else {
				found = file.Records(type).Where(r => Matches(r, rq)).ToList();
			}
			int max = int.TryParse(CompanyFile.Field(rq, "MaxReturned"), out int m) ? m : found.Count;
			List<XmlElement> rest = found.Skip(max).ToList();
			if (iterator != "") {
				if (iterator == "Start")
					iteratorID = Guid.NewGuid().ToString("B");
				if (rest.Count > 0)
					_iterators[iteratorID] = rest;
				rs.SetAttribute("iteratorRemainingCount", rest.Count.ToString());
				rs.SetAttribute("iteratorID", iteratorID);
			}
			if (found.Count == 0) {
				SetStatus(rs, 1, "A query request did not find a matching object in QuickBooks");
				return;
			}
			SetStatus(rs, 0, "Status OK");
			HashSet<string> include = new(rq.SelectNodes("IncludeRetElement").Cast<XmlNode>().Select(n => n.InnerText));
			foreach (XmlElement record in found.Take(max)) {
				XmlNode ret = rs.AppendChild(rs.OwnerDocument.CreateElement(type + "Ret"));
				foreach (XmlElement field in record.ChildNodes.OfType<XmlElement>().Where(f => include.Count == 0 || include.Contains(f.Name)))
					ret.AppendChild(rs.OwnerDocument.ImportNode(field, true));
			}
		}

		private static bool Matches(XmlElement record, XmlElement rq) {
			string[] ids = rq.SelectNodes("ListID").Cast<XmlNode>().Select(n => n.InnerText).ToArray();
			string[] names = rq.SelectNodes("FullName").Cast<XmlNode>().Select(n => n.InnerText.ToLower()).ToArray();
			string fullName = CompanyFile.Field(record, "FullName").ToLower();
			string filter = CompanyFile.Field(rq, "NameFilter/Name").ToLower();
			return (ids.Length == 0 || ids.Contains(CompanyFile.Field(record, "ListID")))
				&& (names.Length == 0 || names.Contains(fullName))
				&& fullName.Contains(filter);
		}

		private static void SetStatus(XmlElement rs, int code, string message) {
			rs.SetAttribute("statusCode", code.ToString());
			rs.SetAttribute("statusSeverity", code == 0 ? "Info" : code == 1 ? "Warn" : "Error");
			rs.SetAttribute("statusMessage", message);
		}
	}
}
