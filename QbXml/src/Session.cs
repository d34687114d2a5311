/*
 * Wraps one request processor connection and its session ticket for a single unit of work. The
 * constructor connects, Open begins a session and keeps the ticket, Close ends the session, and
 * Dispose ends the session and then closes the connection. Api creates one of these per request
 * inside a using block.
 */
using Logs;
using QBXMLRP2Lib;
using System;
using System.Runtime.InteropServices;

namespace QbXml {
	internal class Session : IDisposable {

		public RequestProcessor2 RequestProcessor { get; private set; }
		public string SessionTicket { get; private set; }

		/// <summary>
		/// Read through the connection, so they are available once the constructor has connected,
		/// even without an open session.
		/// </summary>
		public short MajorVersion => RequestProcessor.MajorVersion;
		public short MinorVersion => RequestProcessor.MinorVersion;

		private const uint CannotStartQB = 0x80040408;
		private const uint NoQBPermission = 0x8004041A;
		private const uint QBIsShowingDialog = 0x80040414;

		/// <summary>
		/// Connects immediately; if OpenConnection2 throws, no Session exists and nothing is
		/// disposed.
		/// </summary>
		public Session(string appId, string appName) {

			RequestProcessor = new RequestProcessor2();
			RequestProcessor.OpenConnection2(appId, appName, QBXMLRPConnectionType.localQBD);
			SessionTicket = null;
		}

		/// <summary>
		/// Open session
		/// </summary>
		/// <returns>It returns false if QuickBooks cannot be started.
		/// Throws otherwise.</returns>
		public bool Open() {
			try {
				string companyFilePath = null;
				SessionTicket = RequestProcessor.BeginSession(companyFilePath, QBFileMode.qbFileOpenDoNotCare);
				return true;
			} catch (COMException e) {	// com.intuit.developer.QBFCHRESULT.HRESULT_CANNOT_START	
				Log.Add(e, "Open failed: ");
				// Only CannotStartQB returns false; permission and dialog errors become exceptions
				// carrying those names, and any other COM error is rethrown unchanged.
				switch ((uint)e.ErrorCode) {
					case CannotStartQB:
						// ERROR_CODE_CANNOT_OPEN_QUICKBOOKS_COMPANY_FILE
						//	ERROR_CODE_CANNOT_CONNECT_TO_QUICKBOOKS_SERVICE
						//				ERROR_MESSAGE_CANNOT_CONNECT_TO_QUICKBOOKS
						SessionTicket = null;
						return false;
					case NoQBPermission:
						throw new Exception("NoQBPermission");
					case QBIsShowingDialog:
						// 2147746836 ERROR_MESSAGE_QBXML_IS_SHOWING_OTHER_DIALOG_WINDOW
						throw new Exception("QBIsShowingDialog");
					default:
						throw;
				}
			}
		}
		public void Close() {
			// Clearing the ticket makes a second Close do nothing, for example when the
			// cancellation callback runs before Dispose.
			if (SessionTicket != null) {
				RequestProcessor.EndSession(SessionTicket);
				SessionTicket = null;
			}
		}

		#region IDisposable
		/// <summary>
		/// The session is ended before the connection is closed; the connection is closed even
		/// when ending the session throws.
		/// </summary>
		public void Dispose() {
			try {
				Close();
			} finally {
				if (RequestProcessor != null) {
					RequestProcessor.CloseConnection();
				}
			}
		}
		#endregion
	}
}
