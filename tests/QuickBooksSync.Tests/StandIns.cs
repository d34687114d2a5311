using QBFC13Lib;
using QBHelpers;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuickBooksSync.Tests {
	/// <summary>
	/// The two stand-ins for one test: a fresh copy of Sample.qbw opened as the company dialog opens
	/// a company file, and the web service on a free port of 127.0.0.1 serving a fresh copy of
	/// Sample.json; Company points at both, with the sample file's accounts and tax codes. The
	/// program's lookup tables, stored companies and sync records start empty, as when it is new.
	/// </summary>
	public sealed class StandIns : IDisposable {
		private readonly Process _service;
		private readonly string _dataFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

		public QBCompany Company { get; }

		/// <summary>
		/// The program builds its data paths as BaseDirectory + "QBCompany\\...", which holds when it runs
		/// as QuickBooksSync.exe; under Mono the test runner's AppDomain has its ApplicationBase without
		/// the closing separator, so it is given one.
		/// </summary>
		static StandIns() {
			AppDomainSetup setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AppDomain.CurrentDomain);
			if (!setup.ApplicationBase.EndsWith("/"))
				setup.ApplicationBase += "/";
		}

		public StandIns() {
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			string companyFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".qbw");
			File.Copy(Path.Combine(dir, "Sample.qbw"), companyFile);
			QbXml.Api.Init("", Constants.cRealmName, Constants.maxQBXmlVersion);
			QBCommunication.CreateInstance(Constants.maxQBXmlVersion);
			QBCommunication.QBSessionManager = new QBSessionManagerClass();
			QBCommunication.QBSessionManager.OpenConnection2("{00000000-0000-0000-0000-000000000000}", Constants.cRealmName, ENConnectionType.ctLocalQBD);
			QBCommunication.QBSessionManager.BeginSession(companyFile, ENOpenMode.omDontCare);
			Constants.cQBCountry = "";
			Constants.HashQBTerms = new Hashtable();
			Constants.HashQBClass = new Hashtable();
			Constants.HashQBItemsSalesTax = new Hashtable();
			Constants.HashQBSalesTaxCode = new Hashtable();
			Constants.HashQBPaymentMethod = new Hashtable();
			File.WriteAllText(Path.Combine(dir, "QBCompany", "CustomerSynced.xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Customers />");
			File.Delete(Path.Combine(dir, "QBCompany", "ItemSynced.xml"));
			File.Delete(Path.Combine(dir, "QBCompany", "CustomerNoteSynced.xml"));
			File.Delete(Path.Combine(dir, "QBCompany", "QuickBooks.xml"));

			File.Copy(Path.Combine(dir, "Sample.json"), _dataFile);
			TcpListener free = new(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			_service = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "WebService.exe") + "\" " + port + " \"" + _dataFile + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
			_service.StandardOutput.ReadLine();

			Company = new QBCompany {
				Path = companyFile, URL = "http://127.0.0.1:" + port + "/api/qbd/v1/", Key = "demo-key", Token = "demo-token",
				ARAccount = "10000001-1", AccountDefaultLine = "10000002-1", IncomeAccount = "10000003-1", ServiceIncomeAccount = "10000003-1",
				NonInventoryIncomeAccount = "10000003-1", DiscountAccount = "10000003-1", COGSAccount = "10000004-1", AssetAccount = "10000005-1",
				ServiceExpenseAccount = "10000007-1", NonInventoryExpAccount = "10000007-1", Taxable = "20000001-1", NonTaxable = "20000002-1",
				ItemDefaultLine = "40000001-1",
			};
		}

		/// <summary>The demo account as the web service has stored it.</summary>
		public JObject ServiceData => (JObject)JObject.Parse(File.ReadAllText(_dataFile))["Accounts"][0];

		public void Dispose() {
			_service.Kill();
			_service.WaitForExit();
		}
	}
}
