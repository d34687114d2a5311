/*
 * Checks how invoices, payments and refunds fetched through ServiceSync are written into the
 * _standIns company file, and how their new ids go back to the service data. It also checks
 * ServiceSync's own list, link and failure handling. Each test gets a fresh _standIns, and all
 * calls use the same company URL, key and token.
 */
using Newtonsoft.Json.Linq;
using QBFC13Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Xunit;

namespace QuickBooksSync.Tests {
	/// <summary>Invoices, payments and refunds from the web service into the QuickBooks stand-in, and ServiceSync's own calls.</summary>
	public class TransactionAndServiceTests : IDisposable {
		/// <summary>
		/// It is created per test and disposed after it, so each test starts from the same company
		/// file and service data.
		/// </summary>
		private readonly StandIns _standIns = new();

		public void Dispose() {
			_standIns.Dispose();
		}

		private QBCompany Company => _standIns.Company;

		private static JToken Record(JObject account, string list, string id) {
			// Records may carry their id as "Id" or "id". First throws when no record matches.
			return account[list].First(r => (string)(r["Id"] ?? r["id"]) == id);
		}

		[Fact]
		public void InvoiceAddMakesWhatItLacksAndReportsItsTxnId() {
			string msg = "";
			QBInvoice invoice = ServiceSync.GetInvoices(ref msg, Company.URL, Company.Key, Company.Token).Single(i => i.InvoiceNo == "1001");
			// Add creates any customer or item the file lacks, then returns the saved invoice.
			IInvoiceRet ret = invoice.Add(ref msg, Company);

			Assert.Equal("Carter Hardware", ret.CustomerRef.FullName.GetValue());
			Assert.Equal(180, ret.BalanceRemaining.GetValue());
			Assert.Equal("inventory", Exists("Bolt Pack"));
			Assert.Equal("discount", Exists("Spring Discount"));
			// Service invoice 301 must get the new TxnID as its QBDId.
			Assert.Equal(ret.TxnID.GetValue(), (string)Record(_standIns.ServiceData, "Invoices", "301")["QBDId"]);
			Assert.Equal(ret.TxnID.GetValue(), QBInvoice.Exist(ref msg, "1001").TxnID.GetValue());
		}

		[Fact]
		public void ModifiedInvoiceTakesItsClassAtTheLevelTheCompanyChose() {
			string msg = "";
			QBInvoice invoice = ServiceSync.GetInvoices(ref msg, Company.URL, Company.Key, Company.Token).Single(i => i.InvoiceNo == "1002");
			IInvoiceRet added = invoice.Add(ref msg, Company);
			invoice.listLine.ForEach(line => line.Class = "Remodels");
			(invoice.TxnID, invoice.EditSequence) = (added.TxnID.GetValue(), added.EditSequence.GetValue());
			// The company-level setting puts the class on the invoice header instead of on each
			// line.
			Company.ClassImportType = QBClassImportType.importLevelCompany;
			Assert.NotNull(invoice.Mod(ref msg, Company));

			XmlDocument file = new();
			file.Load(Company.Path);
			XmlNode saved = file.SelectSingleNode("//Invoice[RefNumber='1002']");
			Assert.Equal("Remodels", saved.SelectSingleNode("ClassRef/FullName")?.InnerText);
			Assert.Null(saved.SelectSingleNode("InvoiceLineRet/ClassRef"));
		}

		/// <summary>
		/// GetItem reports the item's type through the ref argument, and Exists returns that type.
		/// </summary>
		private static string Exists(string item) {
			string type = "";
			Assert.NotNull(QBItem.GetItem(ref type, item));
			return type;
		}

		[Fact]
		public void AnUnknownInvoiceNumberIsNotFoundWithoutAnError() {
			// msg starts non-empty to show that a miss clears it.
			string msg = "x";
			Assert.Null(QBInvoice.Exist(ref msg, "9999"));
			Assert.Equal("", msg);
		}

		[Fact]
		public void PaymentLowersTheInvoiceBalanceAndCannotPayMoreThanIsLeft() {
			string msg = "";
			ServiceSync.GetInvoices(ref msg, Company.URL, Company.Key, Company.Token).Single(i => i.InvoiceNo == "1001").Add(ref msg, Company);
			QBPayment payment = ServiceSync.GetPayments(ref msg, Company.URL, Company.Key, Company.Token).Single(p => p.RefNumber == "5001");

			IReceivePaymentRet ret = payment.Add(ref msg, Company);
			// The balance falls from the 180 seen after Add to 80, so payment 5001 applies 100.
			Assert.Equal(80, QBInvoice.Exist(ref msg, "1001").BalanceRemaining.GetValue());
			Assert.Equal(ret.TxnID.GetValue(), (string)Record(_standIns.ServiceData, "Payments", "401")["QBDId"]);

			// Paying 100 again against the 80 left returns null with the message.
			Assert.Null(payment.Add(ref msg, Company));
			Assert.Equal("Cannot create payment. Payment amount greater than invoice #1001 balance.", msg);
		}

		[Fact]
		public void APaymentMethodNewToTheFileIsAddedOnceAndKeptForLaterPayments() {
			string msg = "";
			QBPayment payment = ServiceSync.GetPayments(ref msg, Company.URL, Company.Key, Company.Token).Single(p => p.RefNumber == "5002");
			(payment.PaymentMethod, payment.TotalAmount, payment.lstInvoice) = ("Visa", 25, new List<QBInvoice>());
			Assert.NotNull(payment.Add(ref msg, Company));
			Assert.NotNull(payment.Add(ref msg, Company));

			XmlDocument file = new();
			file.Load(Company.Path);
			// Both payments must refer to Visa, after the method is added to the file on the first
			// payment.
			Assert.Equal(2, file.SelectNodes("//ReceivePayment[PaymentMethodRef/FullName='Visa']").Count);
		}

		[Fact]
		public void NegativePaymentBecomesACreditMemoPaidOutByCheck() {
			string msg = "";
			QBPayment refund = ServiceSync.GetPayments(ref msg, Company.URL, Company.Key, Company.Token).Single(p => p.RefNumber == "5002");
			// Payment 5002 becomes a credit memo for 25, and the memo's TxnID is stored on service
			// record 402.
			ICreditMemoRet memo = QBCreditMemo.Add(ref msg, Company, refund);
			Assert.Equal(25, memo.TotalAmount.GetValue());
			Assert.Equal("Acme Supply", memo.CustomerRef.FullName.GetValue());
			Assert.Equal(memo.TxnID.GetValue(), (string)Record(_standIns.ServiceData, "Payments", "402")["QBDId"]);

			Assert.NotNull(QBCheck.Add(ref msg, Company, memo));
			Assert.Equal("", msg);
		}

		[Fact]
		public void ListsHoldOnlyRecordsNotYetLinked() {
			string err = "";
			List<QBCustomer> customers = ServiceSync.GetListCustomers(ref err, Company.URL, Company.Key, Company.Token);
			Assert.Equal(new[] { "101", "102", "103" }, customers.Select(c => c.ID));
			// Linking customer 103 takes it out of the unlinked list fetched next.
			Assert.Equal("Success", ServiceSync.UpdateCustomerQBID(ref err, "30000001-1", "103", Company.URL, Company.Key, Company.Token, false));
			Assert.Equal(new[] { "101", "102" }, ServiceSync.GetListCustomers(ref err, Company.URL, Company.Key, Company.Token).Select(c => c.ID));
			Assert.Equal("30000001-1", (string)Record(_standIns.ServiceData, "Customers", "103")["QBDId"]);
			Assert.Equal(5, ServiceSync.GetListItems(ref err, Company.URL, Company.Key, Company.Token).Count);
			Assert.Equal("", err);
		}

		[Fact]
		public void FailuresGiveAMessageInsteadOfThrowing() {
			string err = "";
			// A rejected token gives null and a message instead of an exception.
			Assert.Null(ServiceSync.GetListItems(ref err, Company.URL, Company.Key, "wrong-token"));
			Assert.NotEqual("", err);

			string unknown = "";
			Assert.NotEqual("Success", ServiceSync.UpdateItemQBID(ref unknown, "40000001-1", "999", Company.URL, Company.Key, Company.Token, false));
			Assert.NotEqual("", unknown);

			string down = "";
			// Port 1 on the loopback address gets no answer, so the call must fail with a message.
			ServiceSync.UpdateInvoiceQBID(ref down, "1-1", "301", "1001", "http://127.0.0.1:1/", Company.Key, Company.Token);
			Assert.NotEqual("", down);
		}
	}
}
