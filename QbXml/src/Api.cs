/*
 * Builds qbXML request documents, sends them through a request processor session, and returns or
 * streams the parsed response elements. Init records the application identity and the supported
 * version, which CreateRequestXml then writes into each request header. Each Exec method opens a
 * new Session under one shared lock, so only one request runs at a time, and registers
 * cancellation to end that session during the call. Responses pass through parseResult and
 * CheckResult, which turn status codes into a result element, null, or an exception.
 */
using Logs;
using QBXMLRP2Lib;
using System;
using System.Threading;
using System.Xml;

namespace QbXml {
	public class Api {
		/// <summary>
		/// Called once per page of a query, with the response element for that page.
		/// </summary>
		public delegate void ResponseProcessor(XmlElement elem);

		public static string ApplicationId { get; private set; } = "";
		public static string ApplicationName { get; private set; } = "";
		public static short MajorVersion { get; private set; } = 0;
		public static short MinorVersion { get; private set; } = 0;

		/// <summary>
		/// Page size used when a caller passes zero or a negative maxReturned.
		/// </summary>
		private const int MAX_RETURNED = 500;

		/// <summary>
		/// Incremented under _lock on each query, so successive queries carry distinct requestID
		/// values.
		/// </summary>
		private static int _queryId = 0;
		private static readonly object _lock = new();

		/// <summary>
		/// Opens a short-lived session only to read the processor's version; with the default cap,
		/// a reported 16.2 gives MajorVersion 13 and MinorVersion 2.
		/// </summary>
		public static void Init(string appId, string appName, short maxVersion = 13) {

			ApplicationId = appId;
			ApplicationName = appName;
			// Get latest version of QBXML by starting QuickBooks session
			using (Session s = new(ApplicationId, ApplicationName)) {
				MajorVersion = Math.Min(s.MajorVersion, maxVersion);
				MinorVersion = s.MinorVersion;
			}
		}

		public static XmlElement CreateDataRequestXml(string rootName) {
			XmlElement doc = CreateRequestXml();
			doc.SetAttribute("onError", "stopOnError");
			// The stopOnError attribute goes on QBXMLMsgsRq, and the returned element is the new
			// request child that callers fill in.
			return doc.AppendChild(doc.OwnerDocument.CreateElement(rootName)) as XmlElement;
		}

		public static void ExecQueryRequest(XmlElement req, string respNode, int maxReturned, ResponseProcessor processResult, CancellationToken cancelToken) {

			lock (_lock) {
				using (Session session = new(ApplicationId, ApplicationName)) {
					if (!session.Open())
						throw new Exception("Unavailable");
					string iter = null;
					XmlUtils.SetElementValue(req, "MaxReturned", (maxReturned <= 0 ? MAX_RETURNED : maxReturned).ToString());
					req.SetAttribute("requestID", _queryId.ToString());
					_queryId++;
					bool iteratorEnded = false;

					while (true) {
						cancelToken.ThrowIfCancellationRequested();
						if (iter == null) {
							req.SetAttribute("iterator", "Start");
						} else {
							req.SetAttribute("iterator", "Continue");
							req.SetAttribute("iteratorID", iter);
						}
						String result = null;
						// Cancelling calls session.Close from the token callback, which ends the
						// ticket that the in-flight ProcessRequest is using.
						using (CancellationTokenRegistration r = cancelToken.Register(session.Close)) {
							result = session.RequestProcessor.ProcessRequest(session.SessionTicket, req.OwnerDocument.OuterXml);
						}
						// A null reply (status 1 or 500) leaves the loop with Stop still to be
						// sent if the first reply opened an iterator. A reply with no remaining
						// records leaves it without Stop. An exception from processResult reaches
						// the caller.
						XmlElement res = parseResult(result, respNode);
						if (res != null) {
							processResult(res);
							if (iter == null) {
								iter = res.GetAttribute("iteratorID");
							}
							string rem_cnt = res.GetAttribute("iteratorRemainingCount");
							int r_cnt = 0;
							// The loop continues only while a positive remaining count parses; for
							// example, 1200 records at 500 per page give counts 700, 200 and 0, so
							// three pages reach processResult.
							if (rem_cnt != null && int.TryParse(rem_cnt, out r_cnt) && r_cnt > 0) {
								// Continue
								continue;
							} else
								iteratorEnded = true;
						}
						break;
					}
					if (!iteratorEnded && iter != null) {
						req.SetAttribute("iterator", "Stop");
						req.SetAttribute("iteratorID", iter);
						using (CancellationTokenRegistration r = cancelToken.Register(() => session.Close())) {
							session.RequestProcessor.ProcessRequest(session.SessionTicket, req.OwnerDocument.OuterXml);
						}
					}
				}
			}
		}
		/// <summary>
		/// Returns the single respNode element when its status is 0, or null for status 1 or 500;
		/// any other status throws.
		/// </summary>
		public static XmlElement ExecRequest(XmlElement req, string respNode, CancellationToken cancelToken) {
			string strResponse;
			lock (_lock) {
				using (Session session = new(ApplicationId, ApplicationName)) {
					if (!session.Open())
						throw new Exception("Unavailable");
					strResponse = null;
					using (CancellationTokenRegistration r = cancelToken.Register(() => session.Close())) {
						// Send request
						strResponse = session.RequestProcessor.ProcessRequest(session.SessionTicket, req.OwnerDocument.OuterXml);
					}
					return parseResult(strResponse, respNode);
				}
			}
		}
		/// <summary>
		/// Returns the whole QBXMLMsgsRs element without checking any status, so each response must
		/// be checked by the caller, for example with CheckResult.
		/// </summary>
		public static XmlElement ExecRequest(XmlElement req, CancellationToken cancelToken) {
			string strResponse;
			lock (_lock) {
				using (Session session = new(ApplicationId, ApplicationName)) {
					if (!session.Open())
						throw new Exception("Unavailable");
					strResponse = null;
					using (CancellationTokenRegistration r = cancelToken.Register(() => session.Close())) {
						// Send request
						strResponse = session.RequestProcessor.ProcessRequest(session.SessionTicket, req.OwnerDocument.OuterXml);
					}
					XmlDocument doc = new();
					doc.LoadXml(strResponse);

					return XmlUtils.GetFirstElement(doc.DocumentElement, "QBXMLMsgsRs");
				}
			}
		}

		public static bool CheckResult(XmlElement res) {

			if (res == null)
				return false;

			XmlAttributeCollection atts = res.Attributes;

			// Status 0 gives true, 1 and 500 give false, and any other code throws with the
			// response's statusMessage.
			String sc = atts.GetNamedItem("statusCode").Value;
			if (!"0".Equals(sc)) {
				if ("1".Equals(sc) || "500".Equals(sc))
					return false;
				throw new Exception(atts.GetNamedItem("statusMessage").Value);
			}
			return true;
		}
		public static XmlElement CreateRequestXml() {
			XmlDocument doc = new();

			doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
			string qbxmlver = "version=\"" + MajorVersion + "." + MinorVersion + "\"";
			Log.Add("Max version: " + qbxmlver);
			// The first version string is only logged; the shared properties are then capped at 13
			// and the minor version set to 0, so every request declares at most version 13.0.
			if (MajorVersion > 13)
				MajorVersion = 13;
			MinorVersion = 0;
			qbxmlver = "version=\"" + MajorVersion + "." + MinorVersion + "\"";
			doc.AppendChild(doc.CreateProcessingInstruction("qbxml", qbxmlver));

			Log.Add("Use version: " + qbxmlver);
			// Returns QBXMLMsgsRq, the element under which callers append request elements.
			return doc.AppendChild(doc.CreateElement("QBXML")).AppendChild(doc.CreateElement("QBXMLMsgsRq")) as XmlElement;
		}

		// Get data in response from QB
		private static XmlElement parseResult(String strResponse, String resultElementName) {

			XmlDocument doc = new();
			doc.LoadXml(strResponse);

			// Matches the tag name anywhere in the response, and exactly one match is required, so
			// zero or several matches throw.
			XmlNodeList resList = doc.GetElementsByTagName(resultElementName);
			if (resList.Count == 1) {
				XmlElement res = resList.Item(0) as XmlElement;
				return CheckResult(res) ? res : null;
			} else {
				throw new Exception("parseResult [" + resultElementName + "] Bad response");
			}
		}
	}
}
