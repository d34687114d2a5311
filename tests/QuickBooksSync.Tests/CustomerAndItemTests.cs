/*
 * Tests QBCustomer and QBItem against the QuickBooks company that `_standIns` opens, checking both
 * the QBFC13Lib return objects and the text each call leaves in msg. Each test gets its own
 * `_standIns`, disposed after the test.
 */
using QBFC13Lib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace QuickBooksSync.Tests {
	/// <summary>QBCustomer and QBItem against the QuickBooks stand-in.</summary>
	public class CustomerAndItemTests : IDisposable {
		private readonly StandIns _standIns = new();

		public void Dispose() {
			_standIns.Dispose();
		}

		[Fact]
		public void AddedJobIsFoundUnderItsNewParent() {
			string msg = "";
			QBCustomer job = new() { FullyQualifiedName = "Carter Hardware:Store Remodel", BillWithParent = true, ParentCustomerName = "Carter Hardware", Phone = "555-0199" };
			ICustomerRet ret = job.Add(ref msg);
			Assert.Equal("Carter Hardware:Store Remodel", ret.FullName.GetValue());

			// The lowercase name still finds the parent, so this lookup ignores case.
			QBCustomer parent = QBCustomer.Exist(ref msg, "carter hardware", null, true);
			QBCustomer found = QBCustomer.Exist(ref msg, "Carter Hardware:Store Remodel", null, false);
			Assert.Equal(ret.ListID.GetValue(), found.ListID);
			Assert.Equal(parent.ListID, found.ParentListID);
			// One colon in the full name puts the job one level below its parent.
			Assert.Equal(1, found.Sublevel);
			Assert.Equal("555-0199", found.Phone);
		}

		[Fact]
		public void TakenNameAndStaleEditSequenceAreRefusedWithTheirMessages() {
			string msg = "";
			Assert.Null(QBCustomer.Add(ref msg, "Acme Supply"));
			Assert.Contains("already in use", msg);

			QBCustomer acme = QBCustomer.Exist(ref msg, "Acme Supply", null, false);
			QBCustomer web = new() { Name = "Acme Supply", FullyQualifiedName = "Acme Supply", Phone = "217-555-0199", ListID = acme.ListID, EditSequence = acme.EditSequence };
			Assert.Equal("217-555-0199", web.Update(ref msg).Phone.GetValue());
			// The first update changed the EditSequence, so sending the old value again is
			// refused.
			Assert.Null(web.Update(ref msg));
			Assert.Contains("out-of-date", msg);
		}

		[Fact]
		public void GetItemTellsTheTypeOfTheItemWithThatName() {
			string msg = "";
			Assert.NotNull(QBItem.GetItem(ref msg, "consulting").ItemServiceRet);
			Assert.Equal("service", msg);
			Assert.NotNull(QBItem.GetItem(ref msg, "Loyalty Discount").ItemDiscountRet);
			Assert.Equal("discount", msg);
			// A name that matches no item returns null and leaves msg empty.
			Assert.Null(QBItem.GetItem(ref msg, "Bolt Pack"));
			Assert.Equal("", msg);

			QBItem bolts = new() { Name = "Bolt Pack", Price = 5, Cost = 3, QuantityOnHand = 200 };
			Assert.Equal("Bolt Pack", bolts.AddItemInventory(ref msg, _standIns.Company).FullName.GetValue());
			Assert.NotNull(QBItem.GetItem(ref msg, "bolt pack").ItemInventoryRet);
			Assert.Equal("inventory", msg);
		}

		[Fact]
		public void ANameThatAnotherItemTypeHoldsIsRefused() {
			string msg = "";
			QBItem widget = new() { Name = "Widget", Price = 20 };
			Assert.Null(widget.AddItemService(ref msg, _standIns.Company));
			Assert.Contains("already in use", msg);
		}

		[Fact]
		public void CustomersAndItemsSyncedSinceTheirLastChangeAreLeftOut() {
			// Deleting the synced-customer file means only the record saved below counts.
			File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QBCompany", "CustomerSynced.xml"));
			QBCustomerSynced.Save(new QBCustomerSynced { QBID = "30000001-1", SyncedDate = DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss") });
			// 30000001-1 is left out because it was marked synced after its last change.
			Assert.Equal(new[] { "30000002-1", "30000003-1" }, QBCustomer.GetQBCustomers().Keys.Cast<string>().OrderBy(k => k));

			QBItemSynced.Save(new QBItemSynced { QBID = "40000001-1", SyncedDate = DateTime.Now.ToString() });
			Hashtable items = QBItem.GetQBItems();
			Assert.Equal(new[] { "40000002-1", "40000003-1" }, items.Keys.Cast<string>().OrderBy(k => k));
			// GetQBItems keys items by list ID and fills Price from the company data, here 12.5.
			Assert.Equal(12.5, ((QBItem)items["40000002-1"]).Price);
		}

		[Fact]
		public void CustomerNotesAreListedUntilTheyAreSynced() {
			List<CustomerNote> notes = QBCustomer.GetQBCustomerNotes();
			CustomerNote note = Assert.Single(notes);
			// QBDID combines a leading part with the customer's list ID, separated by "|".
			Assert.Equal("1|30000003-1", note.QBDID);
			Assert.Equal("Deliveries before noon only.", note.Note);

			CustomerNoteSynced.Save(new CustomerNoteSynced { QBID = note.QBDID, Notes = note.Note });
			// Once a note with the same QBID and text is saved as synced, it no longer appears in
			// the list.
			Assert.Empty(QBCustomer.GetQBCustomerNotes());
		}
	}
}
