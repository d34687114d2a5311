/*
 * Drives the main window by invoking its private event handlers directly, as clicks would, against
 * the _standIns company and web service data. Each test starts from cleared schedule settings and
 * an empty SyncLogs folder, then opens frmMain with a stored company. Handling and the Answering
 * helper from CompanyDialogTests deal with the modal dialogs a click opens while that click is
 * still running. Sync tests share AssertSynced, which checks the company file, the service ids and
 * the day's log. Auto-sync tests fire timer1_Tick themselves and wait on _IsAutoRunning. Tests
 * that leave auto sync running switch it off before disposal.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;
using static QuickBooksSync.Tests.CompanyDialogTests;

namespace QuickBooksSync.Tests {
	/// <summary>
	/// The main window, driven through its own handlers as clicks call them, against the two
	/// stand-ins; auto sync starts off, with no schedule.
	/// </summary>
	public class MainWindowTests : IDisposable {
		/// <summary>
		/// xUnit builds a new instance of this class for every test, so each test gets its own
		/// _standIns, which Dispose releases.
		/// </summary>
		private readonly StandIns _standIns = new();
		/// <summary>
		/// Deleted in the constructor, so AssertSynced reads only the log written by the current
		/// test.
		/// </summary>
		private readonly string _syncLogs = Path.Combine(Application.StartupPath, "SyncLogs");
		private frmMain _main;

		/// <summary>
		/// Settings1 is found by name through reflection and its static Default instance is read,
		/// so every test and frmMain share the same settings object.
		/// </summary>
		private static ApplicationSettingsBase Settings =>
			(ApplicationSettingsBase)typeof(frmMain).Assembly.GetType("QuickBooksSync.Settings1").GetProperty("Default").GetValue(null);

		/// <summary>
		/// Returns the four schedule settings as strings so one tuple comparison checks them all,
		/// e.g. ("", "14", "30", "True").
		/// </summary>
		private static (string, string, string, string) Schedule() =>
			(Settings["TimeEvery"].ToString(), Settings["TimeHour"].ToString(), Settings["TimeMinute"].ToString(), Settings["AutoStart"].ToString());

		public MainWindowTests() {
			Constants.cAssembly = typeof(frmMain).Assembly;
			// Set, not Reset: in a new process Mono's Reset leaves the stored values as they are.
			Settings["AutoStart"] = false;
			// The chained assignment clears both values; TimeMinute is left as stored, and the
			// tests that use a time of day set it themselves.
			Settings["TimeEvery"] = Settings["TimeHour"] = "";
			// Saving makes the cleared schedule the stored one that Settings.Reload and a new
			// frmMain read back.
			Settings.Save();
			if (Directory.Exists(_syncLogs))
				Directory.Delete(_syncLogs, true);
		}

		public void Dispose() {
			_main?.Dispose();
			_standIns.Dispose();
		}

		/// <summary>Stores the stand-ins' company as the company dialog does and opens the main window.</summary>
		private DataGridView OpenMain(bool isSelected) {
			// The returned list is unused; the call comes before Save, as it does in the dialog
			// flow being reproduced.
			QBCompany.GetCompanies();
			_standIns.Company.IsSelected = isSelected;
			_standIns.Company.Save();
			// The window is created only after the company is saved, so its load lists that
			// company.
			_main = new frmMain();
			_main.Show();
			return Get<DataGridView>(_main, "dgvCompanies");
		}

		/// <summary>Runs a click, handing every window of type T that is open meanwhile to handle.</summary>
		private static void Handling<T>(Action<T> handle, Action click) where T : Form {
			using Timer timer = new() { Interval = 100 };
			// ToList takes a snapshot because a handler may close a form, and that changes
			// OpenForms during enumeration.
			timer.Tick += (sender, e) => Application.OpenForms.OfType<T>().ToList().ForEach(handle);
			timer.Start();
			click();
		}

		/// <summary>Opens the main window with the company ticked and enables auto sync every 5 minutes (OK).</summary>
		private void EnableAutoSyncEvery5Minutes() {
			// Set on the shared settings object before the window opens, so frmMain reads it
			// without a Save.
			Settings["TimeEvery"] = "Every 5 minutes";
			OpenMain(true);
			Answering(DialogResult.OK, () => Click(_main, "btnAutorun_Click", _main));
		}

		private void ClickCell(DataGridView grid, string column) {
			// Row 0 is used because the tests store only one company.
			grid.CurrentCell = grid.Rows[0].Cells[column];
			// The private handler is found by reflection and given the column's index, as a real
			// cell click would give it.
			_main.GetType().GetMethod("dgvCompanies_CellContentClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(_main, new object[] { grid, new DataGridViewCellEventArgs(grid.Columns[column].Index, 0) });
		}

		/// <summary>The sample's customers, items, invoices and payments are in the company file, their ids on the service, and the run in the day's log.</summary>
		private void AssertSynced() {
			string msg = "";
			JObject data = _standIns.ServiceData;
			// Each customer's QBDId must equal the ListID of the customer found by that fully
			// qualified name in the company file.
			Assert.All(data["Customers"], c => Assert.Equal(QBCustomer.Exist(ref msg, (string)c["FullyQualifiedName"], null, false).ListID, (string)c["QBDId"]));
			// Items, invoices and payments only need some id written back.
			Assert.All(data["Items"].Concat(data["Invoices"]).Concat(data["Payments"]), r => Assert.False(string.IsNullOrEmpty((string)r["QBDId"])));
			Assert.Equal(81, QBInvoice.Exist(ref msg, "1001").BalanceRemaining.GetValue());
			Assert.NotNull(QBInvoice.Exist(ref msg, "1002"));
			// The terms and payment method that the company file already holds, and the sales tax item the run imported.
			System.Xml.XmlDocument file = new();
			file.Load(_standIns.Company.Path);
			Assert.Equal(new[] { "Net 30", "County Sales Tax", "Check" }, new[] { "Invoice[RefNumber='1001']/TermsRef", "Invoice[RefNumber='1001']/ItemSalesTaxRef", "ReceivePayment[RefNumber='5001']/PaymentMethodRef" }
				.Select(path => file.SelectSingleNode("//" + path + "/FullName")?.InnerText));
			// The log name carries today's date as MM-dd-yyyy inside "Sync(...)".
			string log = File.ReadAllText(Path.Combine(_syncLogs, "Sync(" + DateTime.Today.ToString("MM-dd-yyyy") + ").txt"));
			Assert.Contains(" Transaction Invoice Number: 1002 ... DONE.", log);
			Assert.Contains(" Payment ref #: 5002 ... DONE.", log);
		}

		[Fact]
		public void LoadListsTheStoredCompanies() {
			// Assert.Single also requires that exactly one row is listed.
			DataGridViewRow row = Assert.Single(OpenMain(true).Rows.Cast<DataGridViewRow>());
			Assert.Equal((_standIns.Company.Path, true, "Delete"), ((string)row.Cells["colCompanyPath"].Value, (bool)row.Cells["colChecked"].Value, (string)row.Cells["colDelete"].Value));
		}

		[Fact]
		public void TickingACompanyStoresItsSelectionAndTickingAgainClearsIt() {
			DataGridView grid = OpenMain(false);
			// Each click flips the stored IsSelected, so the second click undoes the first.
			ClickCell(grid, "colChecked");
			Assert.True(QBCompany.GetCompanies().Single().IsSelected);
			ClickCell(grid, "colChecked");
			Assert.False(QBCompany.GetCompanies().Single().IsSelected);
		}

		[Fact]
		public void DeletingACompanyRemovesItOnlyWhenConfirmed() {
			DataGridView grid = OpenMain(false);
			// Answering No must leave the company stored. Yes removes it from the store and from
			// the grid.
			Answering(DialogResult.No, () => ClickCell(grid, "colDelete"));
			Assert.Single(QBCompany.GetCompanies());
			Answering(DialogResult.Yes, () => ClickCell(grid, "colDelete"));
			Assert.Empty(QBCompany.GetCompanies());
			Assert.Empty(grid.Rows);
		}

		[Fact]
		public void AddingAndConfiguringACompanyGoThroughTheCompanyDialog() {
			_main = new frmMain();
			_main.Show();
			QBCompany.GetCompanies();
			// The handler acts only while the dialog is visible. It saves the company as a
			// filled-in dialog would, then closes the dialog so the main window lists it.
			Handling<frmQBCompany>(dialog => {
				if (dialog.Visible) {
					_standIns.Company.Save();
					dialog.Close();
				}
			}, () => Click(_main, "btnAddNewCompany_Click"));
			DataGridView grid = Get<DataGridView>(_main, "dgvCompanies");
			Assert.Equal(_standIns.Company.Path, Assert.Single(grid.Rows.Cast<DataGridViewRow>()).Cells["colCompanyPath"].Value);

			string shown = null;
			// The edit dialog may be caught before its path box is filled, so it is closed only
			// once the text is non-empty. shown keeps the last value read.
			Handling<frmQBCompany>(dialog => {
				shown = Get<TextBox>(dialog, "txtCompanyFilePath").Text;
				if (shown != "")
					dialog.Close();
			}, () => ClickCell(grid, "colEdit"));
			Assert.Equal(_standIns.Company.Path, shown);
		}

		[Fact]
		public void TheTrayMenuStopsAutoSyncReopensTheWindowAndExitsOnlyWhenConfirmed() {
			EnableAutoSyncEvery5Minutes();
			Click(_main, "mnuStop_Click");
			// After stopping from the tray, the window is shown again and timer1 is off.
			Assert.Equal((true, false, false), (_main.Visible, Get<bool>(_main, "_IsStop"), Get<Timer>(_main, "timer1").Enabled));

			// Assert.Single requires exactly one confirmation. Cancel keeps the window, and OK
			// hides it.
			Assert.Single(Answering(DialogResult.Cancel, () => Click(_main, "picbtnClose_Click")));
			Assert.True(_main.Visible);
			Answering(DialogResult.OK, () => Click(_main, "picbtnClose_Click"));
			Assert.False(_main.Visible);
		}

		/// <summary>Presses Sync Now and closes its dialog once it is done; returns what the dialog said.</summary>
		private string SyncNow() {
			string status = null;
			Handling<dlgSyncProgessnew>(dialog => {
				// btnClose becomes enabled once the sync is done. Setting DialogResult then closes
				// the modal dialog, so the click returns. status stays null if the dialog never
				// finished.
				if (Get<Button>(dialog, "btnClose").Enabled) {
					status = Get<Label>(dialog, "lblStatus").Text;
					dialog.DialogResult = DialogResult.OK;
				}
			}, () => Click(_main, "btnExport_Click"));
			return status;
		}

		[Fact]
		public void SyncNowImportsTheTickedCompanysDataAndReportsTheIds() {
			OpenMain(true);
			Assert.Equal("Sync done: " + _standIns.Company.Path, SyncNow());
			AssertSynced();
		}

		[Fact]
		public void SyncNowAfterAutoSyncIsDisabledStillImportsInvoicesAndPayments() {
			OpenMain(true);
			// The first autorun click enables auto sync. After mnuOpen, the second click disables
			// it without a prompt, and Sync Now must still import everything.
			Answering(DialogResult.OK, () => Click(_main, "btnAutorun_Click", _main));
			Click(_main, "mnuOpen_Click");
			Click(_main, "btnAutorun_Click", _main);
			SyncNow();
			AssertSynced();
		}

		/// <summary>Lets the auto run that timer1_Tick started finish, for a minute at most.</summary>
		private void WaitForTheRun() {
			// DoEvents pumps the UI queue so the worker's completion can be handled. A timeout
			// does not fail the test by itself; the asserts after it do.
			for (DateTime end = DateTime.Now.AddSeconds(60); Get<bool>(_main, "_IsAutoRunning") && DateTime.Now < end;)
				Application.DoEvents();
		}

		[Fact]
		public void AutoSyncRunsTheSyncOnItsWorkerAndSavesTheLastExportDate() {
			EnableAutoSyncEvery5Minutes();
			Timer timer = Get<Timer>(_main, "timer1");
			// Enabling auto sync hides the window. "Every 5 minutes" becomes an interval of 5 × 60
			// × 1000 = 300000 ms.
			Assert.Equal((false, true, 300000), (_main.Visible, timer.Enabled, timer.Interval));

			DateTime before = DateTime.Now;
			// The session held before the tick must reject requests afterwards, so the run has to
			// end that session.
			QBFC13Lib.QBSessionManager earlier = QBHelpers.QBCommunication.QBSessionManager;
			Click(_main, "timer1_Tick");
			WaitForTheRun();
			Assert.True(timer.Enabled);
			Assert.Throws<System.Runtime.InteropServices.COMException>(() => earlier.DoRequests(earlier.CreateMsgSetRequest("US", 13, 0)));
			// Reload reads back the date the worker stored. The one-second slack allows for the
			// stored time's precision.
			Settings.Reload();
			Assert.InRange((DateTime)Settings["QBLastExportDate"], before.AddSeconds(-1), DateTime.Now);
			AssertSynced();
			// Auto sync is switched off so the timer cannot fire after the test.
			Click(_main, "btnAutorun_Click", _main);
		}

		[Fact]
		public void ADailyRunStartsOnlyWhenNoneStartedInItsMinute() {
			Settings["TimeHour"] = DateTime.Now.Hour.ToString();
			OpenMain(true);
			Answering(DialogResult.OK, () => Click(_main, "btnAutorun_Click", _main));
			// With the last export stamped in the current minute, a tick must not start a run.
			// Stamped a day earlier, the same tick must start one.
			foreach (bool startedThisMinute in new[] { true, false }) {
				DateTime now = DateTime.Now;
				(Settings["TimeHour"], Settings["TimeMinute"]) = (now.Hour.ToString(), now.Minute.ToString());
				Settings["QBLastExportDate"] = startedThisMinute ? now : now.AddDays(-1);
				Click(_main, "timer1_Tick");
				Assert.Equal(!startedThisMinute, Get<bool>(_main, "_IsAutoRunning"));
			}
			// The test switches auto sync off and lets the started run finish before disposal.
			Click(_main, "btnAutorun_Click", _main);
			WaitForTheRun();
		}

		[Fact]
		public void DisablingAutoSyncDuringARunLeavesTheTimerStopped() {
			EnableAutoSyncEvery5Minutes();
			Click(_main, "timer1_Tick");
			Assert.True(Get<bool>(_main, "_IsAutoRunning"));
			// The click comes while the run is still going, and the timer must stay off after the
			// run ends.
			Click(_main, "btnAutorun_Click", _main);
			WaitForTheRun();
			Assert.False(Get<Timer>(_main, "timer1").Enabled);
		}

		[Fact]
		public void OpeningTheWindowFromTheTrayKeepsAutoSyncOn() {
			EnableAutoSyncEvery5Minutes();
			Click(_main, "mnuOpen_Click");
			Assert.True(Get<Timer>(_main, "timer1").Enabled);
		}

		[Fact]
		public void SettingsSaveEitherAnIntervalOrATimeOfDayAndClearTheOther() {
			Settings["TimeEvery"] = "Every 5 minutes";
			Settings.Save();
			_main = new frmMain();
			_main.Show();
			Handling<frmSettings>(settings => {
				Get<RadioButton>(settings, "rdoTimeOfDay").Checked = true;
				Get<NumericUpDown>(settings, "numHour").Value = 14;
				Get<NumericUpDown>(settings, "numMinute").Value = 30;
				Get<CheckBox>(settings, "chkAutoStart").Checked = true;
				Click(settings, "btnOK_Click");
			}, () => Click(_main, "btnSettings_Click"));
			// Choosing a time of day clears TimeEvery to "" and stores hour, minute and auto
			// start.
			Assert.Equal(("", "14", "30", "True"), Schedule());

			bool wasTimeOfDay = false;
			Handling<frmSettings>(settings => {
				// The reopened dialog must show the stored time of day before it is switched to an
				// interval.
				wasTimeOfDay = Get<RadioButton>(settings, "rdoTimeOfDay").Checked && Get<NumericUpDown>(settings, "numHour").Value == 14;
				Get<RadioButton>(settings, "rdoTimeEvery").Checked = true;
				Get<ComboBox>(settings, "ddlTimeEvery").SelectedItem = "Every 30 minutes";
				Click(settings, "btnOK_Click");
			}, () => Click(_main, "btnSettings_Click"));
			Assert.True(wasTimeOfDay);
			// Choosing an interval clears the stored hour and minute.
			Assert.Equal(("Every 30 minutes", "", "", "True"), Schedule());
		}
	}
}
