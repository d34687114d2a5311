/*
 * Drives frmQBCompany through xUnit by reading its private fields and calling its private click
 * handlers by reflection, so no real mouse input is needed. Each test opens dialogs through Open,
 * which records them for disposal. Results are read back both from the dialog's controls and from
 * the company and service data held by `_standIns`. Message boxes raised by a handler are answered
 * by Answering, whose timer polls the open forms while the handler waits on a box. RunTab chains
 * the side-tab click, load, select-all and import steps in the order the dialog expects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace QuickBooksSync.Tests {
	/// <summary>
	/// The company dialog, driven through its own handlers as clicks call them, against the two
	/// stand-ins.
	/// </summary>
	public class CompanyDialogTests : IDisposable {
		/// <summary>
		/// xUnit builds a new instance of this class for every test, so each test gets its own
		/// `_standIns` and its own list of forms.
		/// </summary>
		private readonly StandIns _standIns = new();
		private readonly List<Form> _forms = new();

		public CompanyDialogTests() {
			Constants.cAssembly = typeof(frmQBCompany).Assembly;
		}

		public void Dispose() {
			// Forms are disposed before `_standIns`, so no dialog outlives the data it was opened
			// against.
			_forms.ForEach(form => form.Dispose());
			_standIns.Dispose();
		}

		private frmQBCompany Open(int companyID) {
			frmQBCompany dialog = new(companyID);
			_forms.Add(dialog);
			// Show rather than ShowDialog keeps the call non-modal, so the test thread can go on
			// and drive the handlers itself.
			dialog.Show();
			return dialog;
		}

		/// <summary>Opens the dialog on the stand-ins' company, stored as frmMain stores it.</summary>
		private frmQBCompany OpenStored() {
			// Single throws if no stored company, or more than one, has the saved path.
			QBCompany.GetCompanies();
			_standIns.Company.Save();
			return Open(QBCompany.GetCompanies().Single(c => c.Path == _standIns.Company.Path).ID);
		}

		/// <summary>
		/// A misspelt field name makes GetField return null, and the call then throws
		/// NullReferenceException rather than failing an assertion.
		/// </summary>
		internal static T Get<T>(Form dialog, string field) =>
			(T)dialog.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);

		/// <summary>
		/// Passes the same (sender, EventArgs) pair a click would; exceptions thrown inside the
		/// handler arrive wrapped in TargetInvocationException.
		/// </summary>
		internal static void Click(Form dialog, string handler, object sender = null) =>
			dialog.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { sender, EventArgs.Empty });

		/// <summary>
		/// Items are compared by their ToString text, which is where expected strings such as "Tax"
		/// or "Checking (Bank) " come from.
		/// </summary>
		private static string[] Texts(Form dialog, string comboBox) =>
			Get<ComboBox>(dialog, comboBox).Items.Cast<object>().Select(item => item.ToString()).ToArray();

		/// <summary>Runs a click, answering every message box it shows; gives their texts.</summary>
		internal static List<string> Answering(DialogResult answer, Action click) {
			List<string> texts = new();
			using System.Windows.Forms.Timer timer = new() { Interval = 100 };
			// The tick runs on this thread's message loop, so it fires only while click() is
			// blocked inside a message box's modal loop. Setting DialogResult closes that box and
			// lets the handler continue. ToList copies the matches first because closing a form
			// changes Application.OpenForms.
			timer.Tick += (sender, e) => {
				foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList()) {
					texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
					box.DialogResult = answer;
				}
			};
			timer.Start();
			click();
			// Texts are in the order the boxes were answered; a click that shows no box gives an
			// empty list.
			return texts;
		}

		/// <summary>Switches to a side tab, loads its grid, ticks "select all" and imports or uploads.</summary>
		private static void RunTab(Form dialog, string sideLabel, string selectAll, string grid) {
			Click(dialog, sideLabel + "_Click");
			// Loading the grid must show no message box at all; any recorded text fails the test.
			Assert.Empty(Answering(DialogResult.OK, () => Click(dialog, "btnLoadData_Click")));
			Get<CheckBox>(dialog, selectAll).Checked = true;
			Click(dialog, "btnImport_Click");
			// Success is judged by every row being hidden after the import or upload, so an empty
			// grid also passes.
			Assert.All(Get<DataGridView>(dialog, grid).Rows.Cast<DataGridViewRow>(), row => Assert.False(row.Visible));
		}

		[Fact]
		public void ConnectFillsTheListsFromTheFileAndAMissingFileLeavesTheDialogUnconnected() {
			frmQBCompany dialog = Open(0);
			Get<TextBox>(dialog, "txtCompanyFilePath").Text = _standIns.Company.Path;
			Assert.Equal(new[] { "Successfully connected." }, Answering(DialogResult.OK, () => Click(dialog, "btnConnecting_Click")));
			Assert.True(Get<bool>(dialog, "_IsConnectQB"));
			Assert.Equal(new[] { "Accounts Receivable (Accounts Receivable) " }, Texts(dialog, "ddlAccountReceiveable"));
			Assert.Equal(new[] { "Checking (Bank) " }, Texts(dialog, "ddlAccountDefaultLine"));
			Assert.Contains("Cost of Goods Sold (Cost Of Goods Sold) ", Texts(dialog, "ddlCOGSAccount"));
			Assert.Equal(new[] { "Tax" }, Texts(dialog, "ddlTaxable"));
			Assert.Equal(new[] { "Non" }, Texts(dialog, "ddlNonTaxable"));
			Assert.Contains("Widget", ((List<QBItem>)Get<ComboBox>(dialog, "ddlItemDefaultLine").DataSource).Select(item => item.Name));

			frmQBCompany missing = Open(0);
			// A new GUID name under the temp folder makes sure the file does not exist.
			Get<TextBox>(missing, "txtCompanyFilePath").Text = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".qbw");
			// Answering Cancel to the prompt leaves `_IsConnectQB` false and the dialog hidden.
			Assert.Contains("Please open this QuickBooks file", Assert.Single(Answering(DialogResult.Cancel, () => Click(missing, "btnConnecting_Click"))));
			Assert.False(Get<bool>(missing, "_IsConnectQB"));
			Assert.False(missing.Visible);
		}

		[Fact]
		public void SaveStoresTheChosenSettingsAndTheDialogReloadsThem() {
			frmQBCompany dialog = Open(0);
			Get<TextBox>(dialog, "txtCompanyFilePath").Text = _standIns.Company.Path;
			Get<TextBox>(dialog, "txtAPIURL").Text = _standIns.Company.URL;
			Answering(DialogResult.OK, () => Click(dialog, "btnConnecting_Click"));
			ComboBox income = Get<ComboBox>(dialog, "ddlIncomeAccount");
			income.SelectedItem = income.Items.Cast<DropdownItem>().Single(item => item.Text == "Sales (Income) ");
			Get<ComboBox>(dialog, "ddlTaxable").SelectedIndex = 0;
			Get<ComboBox>(dialog, "ddlAssignClass").SelectedIndex = QBClassImportType.importLevelItem;
			Get<CheckBox>(dialog, "chkCustomer").Checked = true;
			Assert.Equal(new[] { "Company information saved successfully." }, Answering(DialogResult.OK, () => Click(dialog, "btnSave_Click")));

			QBCompany saved = QBCompany.GetCompanies().Single(c => c.Path == _standIns.Company.Path);
			// The stored settings are list IDs rather than display texts: "Sales (Income) " is
			// kept as 10000003-1, and the first ddlTaxable entry as 20000001-1. ItemDefaultLine is
			// never set by this test, so its value is whatever the dialog selected after
			// connecting.
			Assert.Equal((_standIns.Company.URL, "10000003-1", "20000001-1", "40000001-1", QBClassImportType.importLevelItem, true),
				(saved.URL, saved.IncomeAccount, saved.Taxable, saved.ItemDefaultLine, saved.ClassImportType, saved.IsUpdateCustomer));

			frmQBCompany reopened = Open(saved.ID);
			Assert.Equal(_standIns.Company.URL, Get<TextBox>(reopened, "txtAPIURL").Text);
			Assert.Equal("Sales (Income) ", Get<ComboBox>(reopened, "ddlIncomeAccount").Text);
			Assert.Equal("Tax", Get<ComboBox>(reopened, "ddlTaxable").Text);
			// Only ddlAssignClass was set before saving, so a checked chkEnableClasses here must
			// come from the reloaded class import type.
			Assert.True(Get<CheckBox>(reopened, "chkEnableClasses").Checked);
			Assert.Equal(QBClassImportType.importLevelItem, Get<ComboBox>(reopened, "ddlAssignClass").SelectedIndex);
		}

		[Fact]
		public void ImportingWebCustomersAddsThemAndReportsTheirIds() {
			// After the import, each new customer's QuickBooks ListID is expected to be written
			// back to the service data as its QBDId.
			RunTab(OpenStored(), "lblImportCustomer", "chkCustomerSelectAll", "dgvCustomer");
			string msg = "";
			QBCustomer job = QBCustomer.Exist(ref msg, "Carter Hardware:Store Remodel", null, false);
			QBCustomer acme = QBCustomer.Exist(ref msg, "Acme Supply", null, false);
			JArray customers = (JArray)_standIns.ServiceData["Customers"];
			Assert.Equal(job.ListID, (string)customers.Single(c => (string)c["FullyQualifiedName"] == "Carter Hardware:Store Remodel")["QBDId"]);
			Assert.Equal(acme.ListID, (string)customers.Single(c => (string)c["FullyQualifiedName"] == "Acme Supply")["QBDId"]);
		}

		[Fact]
		public void ImportingWebItemsAddsThemAndReportsTheirIds() {
			RunTab(OpenStored(), "lblImportItemsIntoQB", "chkSelectAllItems", "dgvItems");
			string msg = "";
			JArray items = (JArray)_standIns.ServiceData["Items"];
			Assert.All(items, item => Assert.NotNull(QBItem.GetItem(ref msg, (string)item["Name"])));
			Assert.Equal(QBItem.GetItem(ref msg, "Bolt Pack").ItemInventoryRet.ListID.GetValue(), (string)items.Single(i => (string)i["Name"] == "Bolt Pack")["QBDId"]);
		}

		[Fact]
		public void UploadingQuickBooksCustomersItemsAndNotesSendsThemToTheService() {
			frmQBCompany dialog = OpenStored();
			// The three uploads run one after another on the same dialog, each switching tabs
			// first.
			RunTab(dialog, "lblUploadCustomertoElroTix", "chkQBCustomerCheckAll", "dgvQBCustomer");
			RunTab(dialog, "lblUploadItemstoElroTix", "chkQBItemCheckAll", "dgvQBItems");
			RunTab(dialog, "lblUploadCustomerNotestoService", "chkSelectAllNotes", "dgvCustomerNote");

			JObject data = _standIns.ServiceData;
			// 30000002-1 is a job, so its uploaded name carries the parent prefix joined with a
			// colon.
			Assert.Equal("Acme Supply:Warehouse Fit-out", (string)data["Customers"].Single(c => (string)c["QBDId"] == "30000002-1")["FullyQualifiedName"]);
			JToken acme = data["Customers"].Single(c => (string)c["QBDId"] == "30000001-1")["BillAddr"];
			Assert.Equal(("12 Main Street", "Suite 4"), ((string)acme["Line1"], (string)acme["Line2"]));
			JToken widget = data["Items"].Single(i => (string)i["QBDId"] == "40000002-1");
			// QuantityOnHand is compared as text and is negative for this item.
			Assert.Equal(("Widget", "-3"), ((string)widget["Name"], (string)widget["QuantityOnHand"]));
			Assert.Equal("Deliveries before noon only.", (string)Assert.Single(data["CustomerNotes"])["Note"]);
		}

		[Fact]
		public void ProgressClosesWhetherExitDialogComesBeforeOrAfterItIsOnScreenAndLeavesOtherWindowsClosable() {
			// A wait of 0 closes the dialog before the progress window can be shown; a wait of
			// 1000 closes it after the window is up. In both cases ExitDialog must end the
			// ShowProgress thread within 5 s.
			foreach (int wait in new[] { 0, 1000 }) {
				frmQBCompany dialog = Open(0);
				Thread shown = new(frmQBCompany.ShowProgress);
				shown.Start();
				Thread.Sleep(wait);
				dialog.Close();
				Assert.False(dialog.Visible);
				frmQBCompany.progress.ExitDialog();
				Assert.True(shown.Join(5000));
			}

			// An ExitDialog with no progress showing must not close a progress window shown later.
			// The later thread must still be running after 1 s, and it must end only after a
			// second ExitDialog.
			frmQBCompany.progress.ExitDialog();
			Thread.Sleep(2500);
			Thread later = new(frmQBCompany.ShowProgress);
			later.Start();
			Assert.False(later.Join(1000));
			frmQBCompany.progress.ExitDialog();
			Assert.True(later.Join(5000));
		}
	}
}
