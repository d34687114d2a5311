// Stand-in for the QuickBooks qbXML request processor (QBXMLRP2Lib). It answers the qbXML requests
// that the project sends from the company file the host has open (QuickBooksHost.CompanyFile).
using QuickBooksHost;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;

namespace QBXMLRP2Lib {
	public enum QBXMLRPConnectionType { localQBD }

	public enum QBFileMode { qbFileOpenDoNotCare }

	public class RequestProcessor2 {
		private readonly HashSet<string> _tickets = new();

		/// <summary>The highest qbXML version this host speaks.</summary>
		public short MajorVersion => Requests.HighestVersion;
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

		/// <summary>Answers each request of the QBXMLMsgsRq with its ...Rs (QuickBooksHost.Requests).</summary>
		public string ProcessRequest(string ticket, string inputRequest) {
			if (!_tickets.Contains(ticket))
				throw new COMException("The session ticket is not valid.");
			XmlDocument req = new();
			req.LoadXml(inputRequest);
			return Requests.Process(req).OuterXml;
		}
	}
}
