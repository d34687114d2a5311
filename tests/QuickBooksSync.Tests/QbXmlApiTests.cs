/*
 * Exercises QbXml.Api request building, execution, paging and status checks against a fresh copy
 * of Sample.qbw. Each test copies the file under a new GUID name, opens and ends a session on it
 * through RequestProcessor2, and then calls Api.Init for major version 12. Queries are built as
 * CustomerQueryRq elements and read back through the element helpers.
 */
using QbXml;
using QBXMLRP2Lib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;
using Xunit;

namespace QuickBooksSync.Tests {
	/// <summary>QbXml.Api against the QuickBooks stand-in, on a fresh copy of Sample.qbw.</summary>
	public class QbXmlApiTests {
		public QbXmlApiTests() {
			// The GUID name gives every test its own copy, so writes never leak between tests.
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".qbw");
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sample.qbw"), file);
			RequestProcessor2 host = new();
			host.OpenConnection2("", "Tests", QBXMLRPConnectionType.localQBD);
			// The session ticket is ended at once, and the connection is closed before Api.Init.
			host.EndSession(host.BeginSession(file, QBFileMode.qbFileOpenDoNotCare));
			host.CloseConnection();
			Api.Init("", "Tests", 12);
		}

		/// <summary>
		/// Each name in include adds an IncludeRetElement, which limits the elements the response
		/// returns.
		/// </summary>
		private static XmlElement Query(string field, string value, params string[] include) {
			XmlElement request = Api.CreateDataRequestXml("CustomerQueryRq");
			request.SetElementValue(field, value);
			foreach (string name in include)
				request.AddElementValue("IncludeRetElement", name);
			return Api.ExecRequest(request, "CustomerQueryRs", CancellationToken.None);
		}

		[Fact]
		public void FindsCustomerByListIdAndByFullName() {
			// The version passed to Api.Init is reported back as MajorVersion.
			Assert.Equal(12, Api.MajorVersion);
			XmlElement byId = Query("ListID", "30000002-1", "ListID", "FullName");
			Assert.Equal("Acme Supply:Warehouse Fit-out", byId.GetElementValue("CustomerRet/FullName"));
			// ParentRef is absent because only ListID and FullName were requested.
			Assert.Null(byId.GetFirstElement("ParentRef"));

			XmlElement byName = Query("FullName", "Acme Supply:Warehouse Fit-out");
			Assert.Equal("30000002-1", byName.GetElementValue("CustomerRet/ListID"));
			Assert.Equal("Acme Supply", byName.GetElementValue("CustomerRet/ParentRef/FullName"));
			Assert.Equal((short)1, byName.GetElementValue<short>("CustomerRet/Sublevel"));

			// A query with no match returns null rather than throwing.
			Assert.Null(Query("FullName", "Nobody"));
		}

		[Fact]
		public void NameFilterPagesThroughEveryMatch() {
			XmlElement request = Api.CreateDataRequestXml("CustomerQueryRq");
			request.SetElementValue("NameFilter/MatchCriterion", "Contains");
			request.SetElementValue("NameFilter/Name", "acme");
			List<string> pages = new();
			// With a page size of 1, each of the two matches arrives in its own callback, in
			// order.
			Api.ExecQueryRequest(request, "CustomerQueryRs", 1, page => pages.Add(page.GetElementValue("CustomerRet/FullName")), CancellationToken.None);
			Assert.Equal(new[] { "Acme Supply", "Acme Supply:Warehouse Fit-out" }, pages);

			XmlElement failing = Api.CreateDataRequestXml("CustomerQueryRq");
			// An exception thrown by the page callback must come out of ExecQueryRequest
			// unchanged.
			Assert.Throws<InvalidOperationException>(() => Api.ExecQueryRequest(failing, "CustomerQueryRs", 1, page => throw new InvalidOperationException(), CancellationToken.None));
		}

		[Fact]
		public void AnErrorStatusThrowsItsStatusMessage() {
			XmlElement request = Api.CreateDataRequestXml("CustomerQueryRq");
			// Continuing an unknown iterator gives an error status, and the thrown message must
			// carry the iterator id.
			request.SetAttribute("iterator", "Continue");
			request.SetAttribute("iteratorID", "{closed}");
			Exception e = Assert.Throws<Exception>(() => Api.ExecRequest(request, "CustomerQueryRs", CancellationToken.None));
			Assert.Contains("{closed}", e.Message);
		}

		[Theory]
		[InlineData("0", true)]
		[InlineData("1", false)]
		[InlineData("500", false)]
		public void CheckResultAcceptsOnlyStatusZero(string code, bool expected) {
			XmlDocument doc = new();
			doc.LoadXml("<CustomerQueryRs statusCode='" + code + "' statusMessage='m'/>");
			// Only status "0" counts as success; 1 and 500 both fail.
			Assert.Equal(expected, Api.CheckResult(doc.DocumentElement));
		}
	}
}
