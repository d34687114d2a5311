/*
 * Moves customers, items and customer notes between the company file and the web platform, picking
 * the direction by the selected tab. Each branch walks one grid and acts only on rows whose
 * checkbox reads true. On success it saves a synced record with the current time and hides the
 * row; on failure it turns the row red with an error tooltip. Company-file calls go through
 * QBCustomer and QBItem, and web calls go through ServiceSync with the URL, key and token held in
 * _Company. A progress dialog on a second thread runs during each branch, and that branch's
 * finally block closes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Logs;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace QuickBooksSync
{
    public partial class frmQBCompany : Form
    {

        /// <summary>
        /// Handles the import button for whichever tab is showing. Tab 3 imports web customers into
        /// the company file and tab 4 imports web items. Tabs 5 and 6 upload company customers and
        /// items to the web platform, and tab 7 uploads customer notes. Any other tab does nothing.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            // Moving focus to the button makes the grid leave edit mode, so a checkbox the user
            // just clicked is committed before its value is read below.
            btnImport.Select();
            // Only the tab index picks the branch, so moving the tab pages would route the button
            // to different work. Index 3 is the web-customer grid dgvCustomer, whose rows are
            // keyed by web ID in hashSFCustomers.
            if (tabQBCompany.SelectedIndex == 3) // customer
            {
                // This try encloses the whole branch, so the finally block closes the progress
                // dialog even when something throws before or after the row loop.
                try
                {
                    // With an empty grid the loop is skipped and no progress thread is started,
                    // yet the finally block below still calls ExitDialog.
                    if (dgvCustomer.Rows.Count > 0)
                    {
                        // progress is a form-level dialog shared with the ShowProgress thread. Its
                        // label is set here, before the thread starts, so the dialog opens showing
                        // the import wording rather than the upload wording used by tabs 5 to 7.
                        progress.label1.Text = "Importing ..";
                        // The progress dialog runs on its own thread so it stays responsive while
                        // this thread is busy in the loop. The finally block closes it on every
                        // path, including exceptions.
                        Thread t = new Thread(frmQBCompany.ShowProgress);
                        // The thread handle lives only in this local and is never joined, so the
                        // loop starts at once without waiting for the dialog to appear.
                        t.Start();
                        // Tax items, tax codes, currencies and the multicurrency and
                        // customer-tax-code settings are read from the company file once per
                        // click. This happens lazily, at the first checked row, so nothing is
                        // queried when no row is selected.
                        bool constantsInit = false;
                        // Rows.Count is read again on every pass. Rows are only hidden in this
                        // method, never removed, so index i keeps pointing at the same row
                        // throughout, hidden rows included.
                        for (int i = 0; i < dgvCustomer.Rows.Count; i++)
                        {
                            // This per-row try lets one bad row be logged while the loop goes on
                            // to the next, for example when a read cell holds null and ToString
                            // throws.
                            try
                            {
                                // An untouched checkbox cell holds null. Otherwise its value is
                                // compared as text, ignoring case, against "true".
                                if (dgvCustomer.Rows[i].Cells["colCustomerSelect"].Value != null && dgvCustomer.Rows[i].Cells["colCustomerSelect"].Value.ToString().ToLower().Equals("true"))
                                {

                                    // Passed by reference through every call for this row.
                                    // Whatever text it ends up holding becomes the red row's
                                    // tooltip.
                                    string xmlErrs = "";


                                    string customerName = dgvCustomer.Rows[i].Cells["colCustomerName"].Value.ToString();

                                    // The flag is local to this click, so each new click reads the
                                    // settings again, and a click with no checked rows never
                                    // queries them.
                                    if (!constantsInit)
                                    {
                                        // Constants is static, so these results outlive this
                                        // click. They are replaced the next time a click reaches a
                                        // checked row.
                                        Constants.HashQBItemsSalesTax = QBItem.GetItemSalesTaxs();
                                        Constants.HashQBSalesTaxCode = QBSalesTaxCode.GetTaxCodes();
                                        Constants.HashQBCurrencies = QBCurrency.GetQBCurrency();
                                        Constants.IsMultiCurrency = QBCurrency.CheckSetCurrency();

                                        Constants.IsUsingCustomerTaxCode = QBCustomer.CheckUsingCustomerTaxCode();
                                        // The flag is set only after all five reads return. If one
                                        // of them throws, the row catch logs it, the flag stays
                                        // false, and the next checked row tries all five reads
                                        // again.
                                        constantsInit = true;
                                    }


                                    // Everything from the hash lookup to the synced record sits in
                                    // this try. A throw partway through, for example after Add
                                    // created the customer but before the write-back returned,
                                    // leaves the company-file change in place while the row shows
                                    // no result.
                                    try
                                    {
                                        // colCustomerID holds the web record's ID. It is both the
                                        // key into hashSFCustomers and the ID handed to
                                        // UpdateCustomerQBID with the ListID.
                                        string sfID = dgvCustomer.Rows[i].Cells["colCustomerID"].Value.ToString();
                                        // A checked row whose ID has no entry in hashSFCustomers
                                        // is skipped without any mark. It stays visible and
                                        // uncoloured.
                                        if (hashSFCustomers != null && hashSFCustomers[sfID] != null)
                                        {

                                            // ADD NEW ----
                                            QBCustomer customer = hashSFCustomers[sfID] as QBCustomer;

                                            // Looks for the customer in the company file by fully
                                            // qualified name and ListID. A null result means it
                                            // must be added.
                                            QBCustomer qbCustomer = QBCustomer.Exist(ref xmlErrs, customer.FullyQualifiedName, customer.ListID, true);

                                            // bool.ToString gives "True" or "False", so the log
                                            // reads, for example, "Customer exists False" before
                                            // the add path runs.
                                            Log.Add("Customer exists " + (qbCustomer != null).ToString());

                                            // Only null is tested here. xmlErrs is not inspected,
                                            // so any text Exist left in it is still there when Add
                                            // receives the same reference.
                                            if (qbCustomer == null) // customer not exist
                                            {

                                                    
                                                    // Add is called on the web-side customer object. Its
                                                    // return value is the created record or null, and
                                                    // null is the only failure signal this code reads
                                                    // from it.
                                                    QBFC13Lib.ICustomerRet customerRet = customer.Add(ref xmlErrs);
                                                    // The ListID that links the two sides is read from
                                                    // this returned record, never from the web-side
                                                    // object.
                                                    if (customerRet != null)
                                                    {
                                                        // if customer created
                                                        // update SF id for that customer
                                                        Log.Add("Customer created");

                                                   // IsJob is read from the web-side customer and
                                                   // passed as the last argument of UpdateCustomerQBID,
                                                   // next to the new ListID and the web ID.
                                                   bool isJob = customer.IsJob;

                                                        // The new ListID is written back to the web record
                                                        // so later syncs link the two. Only after the web
                                                        // side reports "Success" is the sync time saved and
                                                        // the row hidden.
                                                        string updateRes = ServiceSync.UpdateCustomerQBID(ref xmlErrs, customerRet.ListID.GetValue(), sfID, _Company.URL, _Company.Key, _Company.Token, isJob);

                                                        // A failed write-back leaves the customer created in
                                                        // the company file but unlinked on the web side. The
                                                        // row is shown red with xmlErrs as the tooltip.
                                                        if (updateRes != "Success")
                                                        {
                                                            // Red background plus the tooltip is the only
                                                            // failure mark. The row stays visible with its
                                                            // checkbox still set, so another click tries it
                                                            // again.
                                                            dgvCustomer.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                            dgvCustomer.Rows[i].Cells["colCustomerName"].ToolTipText = xmlErrs;
                                                        }
                                                        else
                                                        {
                                                            // save current time for this customer
                                                            QBCustomerSynced customerSync = new QBCustomerSynced();
                                                            // The synced record is keyed by the company-file
                                                            // ListID from the add response, not by the web ID.
                                                            customerSync.QBID = customerRet.ListID.GetValue();
                                                            // The sync time is local time in month-day-year,
                                                            // 24-hour form. It is stored as text, not as a
                                                            // DateTime.
                                                            customerSync.SyncedDate = DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                            // Save runs only after the web side answered
                                                            // "Success", so in this branch every synced record
                                                            // matches a completed write-back.
                                                            QBCustomerSynced.Save(customerSync);

                                                            // Hiding rather than removing keeps the loop index
                                                            // valid and takes the finished row out of the user's
                                                            // view.
                                                            dgvCustomer.Rows[i].Visible = false;
                                                        }

                                                    }
                                                    else
                                                    {
                                                        // Logged without any exception detail; the reason is
                                                        // carried only in xmlErrs.
                                                        Log.Add("Customer not created");
                                                        // With no created record there is no ListID to send,
                                                        // so the web call is skipped and the tooltip shows
                                                        // whatever Add wrote into xmlErrs.
                                                        dgvCustomer.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                        dgvCustomer.Rows[i].Cells["colCustomerName"].ToolTipText = xmlErrs;
                                                    }
                                                
                                            }
                                            else // customer exist
                                            {
                                                // UPDATE
                                                if (_Company.IsUpdateCustomer)
                                                {
                                                    // Reached when Exist found the customer and the
                                                    // company setting IsUpdateCustomer is on. The
                                                    // web-side object is prepared and then sent as a
                                                    // modify.
                                                    Log.Add("Try to update Customer");
                                                    // The company file only accepts a modify that
                                                    // carries the record's ListID and its current
                                                    // EditSequence, so both are taken from the existing
                                                    // customer.
                                                    customer.ListID = qbCustomer.ListID;
                                                    // These assignments overwrite whatever ListID and
                                                    // EditSequence the web-side object held, so the
                                                    // modify always names the record Exist returned.
                                                    customer.EditSequence = qbCustomer.EditSequence;

                                                    // If either value is empty, no update is attempted
                                                    // and the row is left unmarked.
                                                    if (customer.ListID != "" && customer.EditSequence != "")
                                                    {
                                                        // Logged only when both identifiers are present,
                                                        // just before the modify is sent.
                                                        Log.Add("Customer has id");
                                                        // Update returns the modified record or null. Null
                                                        // is handled like a failed add: red row, xmlErrs as
                                                        // tooltip, no web call.
                                                        QBFC13Lib.ICustomerRet customerRet = customer.Update(ref xmlErrs);
                                                        if (customerRet != null)
                                                        {
                                                            Log.Add("Customer updated");

                                                            // update SF id for matched customer


                                                            bool isJob = customer.IsJob;

                                                            // The write-back sends the ListID from the modify
                                                            // response together with the same web ID and IsJob
                                                            // flag used on the add path.
                                                            string updateRes = ServiceSync.UpdateCustomerQBID(ref xmlErrs, customerRet.ListID.GetValue(), sfID, _Company.URL, _Company.Key, _Company.Token, isJob);

                                                            // Any reply other than the exact text "Success"
                                                            // counts as failure, including an empty string.
                                                            if (updateRes != "Success")
                                                            {
                                                                dgvCustomer.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                                dgvCustomer.Rows[i].Cells["colCustomerName"].ToolTipText = xmlErrs;
                                                            }
                                                            else
                                                            {
                                                                // save current time for this customer
                                                                QBCustomerSynced customerSync = new QBCustomerSynced();
                                                                // The same synced-record step as the add path, keyed
                                                                // by the ListID of the record the modify returned.
                                                                customerSync.QBID = customerRet.ListID.GetValue();
                                                                customerSync.SyncedDate = DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                                QBCustomerSynced.Save(customerSync);
                                                                // Hidden only after both the company-file update and
                                                                // the web write-back succeeded.
                                                                dgvCustomer.Rows[i].Visible = false;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // A failed modify leaves the company-file customer
                                                            // as it was, and the web record is not relinked.
                                                            Log.Add("Customer not updated");
                                                            // The tooltip shows the text Update wrote into
                                                            // xmlErrs, which may follow earlier text left by
                                                            // Exist.
                                                            dgvCustomer.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                            dgvCustomer.Rows[i].Cells["colCustomerName"].ToolTipText = xmlErrs;
                                                        }
                                                    }

                                                }
                                                else // UPDATE NOT CHECKED 
                                                {

                                                    // Logged when an existing customer is found but
                                                    // IsUpdateCustomer is off.
                                                    Log.Add("Customer not updating");
                                                    // IsJob comes from the web-side object, not from the
                                                    // customer found in the company file.
                                                    bool isJob = customer.IsJob;

                                                    // With updating switched off, the existing customer
                                                    // is only linked to the web record through its
                                                    // ListID. Its data in the company file is not
                                                    // changed.
                                                    string updateRes = ServiceSync.UpdateCustomerQBID(ref xmlErrs, qbCustomer.ListID, sfID, _Company.URL, _Company.Key, _Company.Token, isJob);

                                                    // A failed link marks the row red the same way as a
                                                    // failed add or update.
                                                    if (updateRes != "Success")
                                                    {
                                                        dgvCustomer.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                        dgvCustomer.Rows[i].Cells["colCustomerName"].ToolTipText = xmlErrs;
                                                    }
                                                    else
                                                    {
                                                        // save current time for this customer
                                                        QBCustomerSynced customerSync = new QBCustomerSynced();
                                                        // QBCustomer.ListID is a plain string, unlike the
                                                        // ListID on the returned ICustomerRet records above,
                                                        // so no GetValue call is needed here.
                                                        customerSync.QBID = qbCustomer.ListID;
                                                        customerSync.SyncedDate = DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                        QBCustomerSynced.Save(customerSync);
                                                        // The row is hidden even though no company-file data
                                                        // changed; linking alone counts as a completed sync.
                                                        dgvCustomer.Rows[i].Visible = false;
                                                    }
                                                }


                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Exceptions here are only logged. The row keeps its
                                        // colour and visibility, so a failed row can look as if it
                                        // was never tried.
                                        Log.Add(ex);
                                    }


                                }
                            }
                            catch (Exception ex)
                            {
                                // Catches throws from reading this row's cells or from the
                                // one-time settings reads, so the loop continues with the next
                                // row.
                                Log.Add(ex);
                            }
                        }

                    }
                }
                catch (Exception ex)
                {
                    // Reached only by throws outside the row loop, such as reading the row count
                    // or starting the progress thread.
                    Log.Add(ex);
                }
                finally
                {
                    // Runs on every path through this branch, including an empty grid where no
                    // dialog was started.
                    progress.ExitDialog();
                }
            }
            
            else if (tabQBCompany.SelectedIndex == 4) // item
            {
                // Index 4 is the web-item grid dgvItems, whose rows are keyed by web item ID in
                // hashSFItems.
                try
                {
                    // An empty grid skips everything, including the no-selection warning, which
                    // appears only after the loop runs.
                    if (dgvItems.Rows.Count > 0)
                    {
                        // The same import wording as the customer branch, set before the dialog
                        // thread starts.
                        progress.label1.Text = "Importing ..";
                        Thread t = new Thread(frmQBCompany.ShowProgress);
                        // The same unjoined dialog thread as in the customer branch; it is closed
                        // in the finally block.
                        t.Start();

                        // Records whether any row was checked, so the user can be warned after the
                        // loop when nothing was selected.
                        bool isChecked = false;


                        // Rows are only hidden, never removed, so i stays aligned with the grid as
                        // the loop goes on.
                        for (int i = 0; i < dgvItems.Rows.Count; i++)
                        {
                            try
                            {

                                // The same checkbox rule as the customer grid: null means
                                // unchecked, otherwise the cell text must equal true ignoring
                                // case, so a stored True passes.
                                if (dgvItems.Rows[i].Cells["colItemCheck"].Value != null && dgvItems.Rows[i].Cells["colItemCheck"].Value.ToString().ToLower().Equals("true"))
                                {

                                    // Set before any lookup, so a checked row that later fails
                                    // still counts as a selection and suppresses the warning after
                                    // the loop.
                                    isChecked = true;

                                    // Fresh for each row, so one item's errors never appear in
                                    // another item's tooltip.
                                    string xmlErrs = "";

                                    // The company file is searched by this display name, not by
                                    // ID, so any company-file item with the same name counts as
                                    // existing, whatever its kind.
                                    string itemName = dgvItems.Rows[i].Cells["colItemName"].Value.ToString();
                                    // colItemID holds the web item ID. It keys hashSFItems and is
                                    // sent back with the ListID in every write-back below.
                                    string itemID = dgvItems.Rows[i].Cells["colItemID"].Value.ToString();

                                    // GetItem returns a holder with one typed record per item
                                    // kind. The branches below decide what to do by testing which
                                    // of those records is non-null.
                                    QBFC13Lib.IORItemRet ORItem = QBItem.GetItem(ref xmlErrs, itemName);
                                    // An item is created only when the name lookup returned
                                    // nothing and reported no error. A lookup error marks the row
                                    // red; a found item goes to the existing-item branch.
                                    if (ORItem == null && xmlErrs == "")
                                    {
                                        //Item not exist
                                        if (hashSFItems != null && hashSFItems[itemID] != null)
                                        {

                                            // The as cast gives null for an entry of another type;
                                            // reading ItemType below would then throw, and the row
                                            // catch only logs it.
                                            QBItem sfItem = hashSFItems[itemID] as QBItem;

                                            // ItemType must match one of these lower-case strings
                                            // exactly. Any other value leaves the row untouched:
                                            // not red and not hidden.
                                            if (sfItem.ItemType == "inventory")
                                            {
                                                // Each Add method takes _Company as well as xmlErrs.
                                                // A non-null return is the created record and
                                                // carries the new ListID.
                                                QBFC13Lib.IItemInventoryRet ItemRet = sfItem.AddItemInventory(ref xmlErrs, _Company);
                                                // A null return means the item was not created, and
                                                // no write-back is attempted for it.
                                                if (ItemRet != null)
                                                {
                                                    // update sync id
                                                    string updateRes = ServiceSync.UpdateItemQBID(ref xmlErrs, ItemRet.ListID.GetValue(), itemID, _Company.URL, _Company.Key, _Company.Token, true);
                                                    // Only the exact reply "Success" counts. Any other
                                                    // reply leaves the item created in the company file
                                                    // but unlinked on the web side.
                                                    if (updateRes != "Success")
                                                    {
                                                        dgvItems.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                        dgvItems.Rows[i].Cells["colItemName"].ToolTipText = xmlErrs;
                                                    }
                                                    else
                                                    {
                                                        // save current time for this item
                                                        QBItemSynced ItemSync = new QBItemSynced();
                                                        // The synced record uses the company-file ListID
                                                        // from the add response, matching the key used by
                                                        // the customer records.
                                                        ItemSync.QBID = ItemRet.ListID.GetValue();
                                                        ItemSync.SyncedDate = DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                        QBItemSynced.Save(ItemSync);

                                                        // Hidden only after both the add and the write-back
                                                        // succeeded.
                                                        dgvItems.Rows[i].Visible = false;
                                                    }


                                                }
                                                else
                                                {
                                                    // not created
                                                    dgvItems.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                    // Whatever AddItemInventory wrote into xmlErrs
                                                    // becomes the tooltip.
                                                    dgvItems.Rows[i].Cells["colItemName"].ToolTipText = xmlErrs;
                                                }
                                            }
                                            else if (sfItem.ItemType == "service")
                                            {
                                                // Service items are added through their own method
                                                // and return an IItemServiceRet, which carries the
                                                // ListID.
                                                QBFC13Lib.IItemServiceRet ItemRet = sfItem.AddItemService(ref xmlErrs, _Company);
                                                if (ItemRet != null)
                                                {
                                                    // update sync id
                                                    string updateRes = ServiceSync.UpdateItemQBID(ref xmlErrs, ItemRet.ListID.GetValue(), itemID, _Company.URL, _Company.Key, _Company.Token, false);
                                                    if (updateRes != "Success")
                                                    {
                                                        dgvItems.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                        // A failed write-back after a successful add leaves
                                                        // an unlinked service item in the company file and a
                                                        // red row.
                                                        dgvItems.Rows[i].Cells["colItemName"].ToolTipText = xmlErrs;
                                                    }
                                                    else
                                                    {
                                                        // save current time for this item
                                                        QBItemSynced ItemSync = new QBItemSynced();
                                                        // Keyed by the ListID of the service item just
                                                        // created.
                                                        ItemSync.QBID = ItemRet.ListID.GetValue();
                                                        ItemSync.SyncedDate = DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                        QBItemSynced.Save(ItemSync);

                                                        dgvItems.Rows[i].Visible = false;
                                                    }


                                                }
                                                else
                                                {
                                                    // not created
                                                    dgvItems.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                    // The add failed, so the tooltip shows the text
                                                    // AddItemService left in xmlErrs.
                                                    dgvItems.Rows[i].Cells["colItemName"].ToolTipText = xmlErrs;
                                                }
                                            }
                                            else if (sfItem.ItemType == "noninventory")
                                            {
                                                // Non-inventory items use AddItemNonInventory and,
                                                // like inventory items, send true as the write-back
                                                // flag.
                                                QBFC13Lib.IItemNonInventoryRet ItemRet = sfItem.AddItemNonInventory(ref xmlErrs, _Company);
                                                if (ItemRet != null)
                                                {
                                                    // update sync id
                                                    string updateRes = ServiceSync.UpdateItemQBID(ref xmlErrs, ItemRet.ListID.GetValue(), itemID, _Company.URL, _Company.Key, _Company.Token, true);
                                                    if (updateRes != "Success")
                                                    {
                                                        dgvItems.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                        // Red with xmlErrs after a failed non-inventory
                                                        // write-back; the created item stays in the company
                                                        // file.
                                                        dgvItems.Rows[i].Cells["colItemName"].ToolTipText = xmlErrs;
                                                    }
                                                    else
                                                    {
                                                        // save current time for this item
                                                        QBItemSynced ItemSync = new QBItemSynced();
                                                        // Keyed by the new non-inventory item's ListID.
                                                        ItemSync.QBID = ItemRet.ListID.GetValue();
                                                        ItemSync.SyncedDate = DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                        QBItemSynced.Save(ItemSync);

                                                        dgvItems.Rows[i].Visible = false;
                                                    }


                                                }
                                                else
                                                {
                                                    // not created
                                                    dgvItems.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                    // Shows the text AddItemNonInventory left in
                                                    // xmlErrs.
                                                    dgvItems.Rows[i].Cells["colItemName"].ToolTipText = xmlErrs;
                                                }
                                            }
                                            else if (sfItem.ItemType == "discount")
                                            {
                                                // Discount items are added through AddItemDiscount
                                                // and linked with the flag set to false.
                                                QBFC13Lib.IItemDiscountRet ItemRet = sfItem.AddItemDiscount(ref xmlErrs, _Company);
                                                if (ItemRet != null)
                                                {
                                                    // update sync id
                                                    string updateRes = ServiceSync.UpdateItemQBID(ref xmlErrs, ItemRet.ListID.GetValue(), itemID, _Company.URL, _Company.Key, _Company.Token, false);
                                                    if (updateRes != "Success")
                                                    {
                                                        dgvItems.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                        // A failed discount write-back marks the row red
                                                        // while the item stays created.
                                                        dgvItems.Rows[i].Cells["colItemName"].ToolTipText = xmlErrs;
                                                    }
                                                    else
                                                    {
                                                        // save current time for this item
                                                        QBItemSynced ItemSync = new QBItemSynced();
                                                        // Keyed by the new discount item's ListID.
                                                        ItemSync.QBID = ItemRet.ListID.GetValue();
                                                        ItemSync.SyncedDate = DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                        QBItemSynced.Save(ItemSync);

                                                        dgvItems.Rows[i].Visible = false;
                                                    }


                                                }
                                                else
                                                {
                                                    // not created
                                                    dgvItems.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                    // Shows the text AddItemDiscount left in xmlErrs.
                                                    dgvItems.Rows[i].Cells["colItemName"].ToolTipText = xmlErrs;
                                                }
                                            }
                                            else if (sfItem.ItemType == "sales tax item")
                                            {
                                                // Sales tax items are added through AddItemSalesTax
                                                // and linked with the flag set to false.
                                                QBFC13Lib.IItemSalesTaxRet ItemRet = sfItem.AddItemSalesTax(ref xmlErrs, _Company);
                                                if (ItemRet != null)
                                                {
                                                    // update sync id
                                                    string updateRes = ServiceSync.UpdateItemQBID(ref xmlErrs, ItemRet.ListID.GetValue(), itemID, _Company.URL, _Company.Key, _Company.Token, false);
                                                    if (updateRes != "Success")
                                                    {
                                                        dgvItems.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                        // A failed sales tax write-back marks the row red
                                                        // while the item stays created.
                                                        dgvItems.Rows[i].Cells["colItemName"].ToolTipText = xmlErrs;
                                                    }
                                                    else
                                                    {
                                                        // save current time for this item
                                                        QBItemSynced ItemSync = new QBItemSynced();
                                                        // Keyed by the new sales tax item's ListID.
                                                        ItemSync.QBID = ItemRet.ListID.GetValue();
                                                        ItemSync.SyncedDate = DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                        QBItemSynced.Save(ItemSync);

                                                        dgvItems.Rows[i].Visible = false;
                                                    }
                                                }
                                                else
                                                {
                                                    // not created
                                                    dgvItems.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                    // Shows the text AddItemSalesTax left in xmlErrs.
                                                    dgvItems.Rows[i].Cells["colItemName"].ToolTipText = xmlErrs;
                                                }

                                            }

                                        }
                                    }
                                    else if (ORItem == null)
                                    {
                                        // The lookup returned nothing but left text in xmlErrs, so
                                        // this counts as a failed lookup rather than a missing
                                        // item, and no add is tried.
                                        dgvItems.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                        // The tooltip shows the lookup's own error text.
                                        dgvItems.Rows[i].Cells["colItemName"].ToolTipText = xmlErrs;
                                    }
                                    else // item exist
                                    {
                                        // When updating is switched off, an existing item is only
                                        // linked to the web record by its ListID. Its fields in
                                        // the company file are left as they are.
                                        if (_Company.IsUpdateItem)
                                        {
                                            // update
                                            if (hashSFItems != null && hashSFItems[itemID] != null)
                                            {
                                                // When hashSFItems has no entry for the ID, this row
                                                // is left unmarked, even though the company file
                                                // holds the item.
                                                QBItem sfItem = hashSFItems[itemID] as QBItem;

                                                // The same five ItemType strings as the add path
                                                // choose which typed record of the lookup result
                                                // must be present.
                                                if (sfItem.ItemType == "inventory")
                                                {
                                                    // A company-file item with the same name but a
                                                    // different kind cannot be updated in place. The row
                                                    // is marked red with an explanatory tooltip instead.
                                                    if (ORItem.ItemInventoryRet != null)
                                                    {
                                                        // If reading the ID or edit sequence throws, the
                                                        // exception is swallowed. The update then goes ahead
                                                        // with whatever ListID and Editsequence the item
                                                        // already held.
                                                        try
                                                        {
                                                            sfItem.ListID = ORItem.ItemInventoryRet.ListID.GetValue();
                                                            sfItem.Editsequence = ORItem.ItemInventoryRet.EditSequence.GetValue();
                                                        }
                                                        catch
                                                        { }

                                                        // The modify is sent from sfItem after its ListID
                                                        // and Editsequence were taken from the found
                                                        // company-file record.
                                                        QBFC13Lib.IItemInventoryRet ItemRet = sfItem.UpdateItemInventory(ref xmlErrs, _Company);
                                                        if (ItemRet != null)
                                                        {
                                                            // update sync id
                                                            string updateRes = ServiceSync.UpdateItemQBID(ref xmlErrs, ItemRet.ListID.GetValue(), itemID, _Company.URL, _Company.Key, _Company.Token, true);
                                                            if (updateRes != "Success")
                                                            {
                                                                dgvItems.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                                dgvItems.Rows[i].Cells["colItemName"].ToolTipText = xmlErrs;
                                                            }
                                                            else
                                                            {
                                                                // save current time for this item
                                                                QBItemSynced ItemSync = new QBItemSynced();
                                                                // Keyed by the ListID of the updated record, so the
                                                                // sync time is refreshed for an item already linked
                                                                // before.
                                                                ItemSync.QBID = ItemRet.ListID.GetValue();
                                                                ItemSync.SyncedDate = DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                                QBItemSynced.Save(ItemSync);

                                                                dgvItems.Rows[i].Visible = false;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // not updated
                                                            dgvItems.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                            // The modify failed, so xmlErrs from
                                                            // UpdateItemInventory becomes the tooltip and no
                                                            // write-back is sent.
                                                            dgvItems.Rows[i].Cells["colItemName"].ToolTipText = xmlErrs;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        dgvItems.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                        // For example, a web inventory item named Widget
                                                        // facing a company-file service item named Widget
                                                        // gets the tooltip "Can not import Item Widget.
                                                        // Because of same name of different type already
                                                        // exists."
                                                        dgvItems.Rows[i].Cells["colItemName"].ToolTipText = "Can not import Item " + sfItem.Name  + ". Because of same name of different type already exists.";
                                                    }
                                                }
                                                else if (sfItem.ItemType == "service")
                                                {
                                                    // Unlike the inventory branch, reading the service
                                                    // record's ListID and EditSequence is not wrapped in
                                                    // its own try, so a throw there goes to the row
                                                    // catch and is only logged.
                                                    if (ORItem.ItemServiceRet != null)
                                                    {
                                                        // The ListID and edit sequence are copied from the
                                                        // record just read, so the modify request names the
                                                        // current revision of the company-file item.
                                                        sfItem.ListID = ORItem.ItemServiceRet.ListID.GetValue();
                                                        sfItem.Editsequence = ORItem.ItemServiceRet.EditSequence.GetValue();
                                                        // UpdateItemService returns the modified service
                                                        // record or null.
                                                        QBFC13Lib.IItemServiceRet ItemRet = sfItem.UpdateItemService(ref xmlErrs, _Company);
                                                        if (ItemRet != null)
                                                        {
                                                            // update sync id
                                                            string updateRes = ServiceSync.UpdateItemQBID(ref xmlErrs, ItemRet.ListID.GetValue(), itemID, _Company.URL, _Company.Key, _Company.Token, false);
                                                            if (updateRes != "Success")
                                                            {
                                                                dgvItems.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                                dgvItems.Rows[i].Cells["colItemName"].ToolTipText = xmlErrs;
                                                            }
                                                            else
                                                            {
                                                                // save current time for this item
                                                                QBItemSynced ItemSync = new QBItemSynced();
                                                                // Keyed by the ListID from the modify response.
                                                                ItemSync.QBID = ItemRet.ListID.GetValue();
                                                                ItemSync.SyncedDate = DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                                QBItemSynced.Save(ItemSync);

                                                                dgvItems.Rows[i].Visible = false;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // not updated
                                                            dgvItems.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                            // A null modify result leaves the company-file item
                                                            // unchanged and the row red.
                                                            dgvItems.Rows[i].Cells["colItemName"].ToolTipText = xmlErrs;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        dgvItems.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                        // The same tooltip wording as the other
                                                        // kind-mismatch cases, built from the web item's
                                                        // Name.
                                                        dgvItems.Rows[i].Cells["colItemName"].ToolTipText = "Can not import Item " + sfItem.Name + ". Because of same name of different type already exists.";
                                                    }
                                                }
                                                else if (sfItem.ItemType == "noninventory")
                                                {
                                                    // The company-file record found by name must be a
                                                    // non-inventory item for this update to proceed.
                                                    if (ORItem.ItemNonInventoryRet != null)
                                                    {
                                                        sfItem.ListID = ORItem.ItemNonInventoryRet.ListID.GetValue();
                                                        sfItem.Editsequence = ORItem.ItemNonInventoryRet.EditSequence.GetValue();
                                                        // The modify names the current revision through the
                                                        // Editsequence just copied from the found record.
                                                        QBFC13Lib.IItemNonInventoryRet ItemRet = sfItem.UpdateItemNonInventory(ref xmlErrs, _Company);
                                                        if (ItemRet != null)
                                                        {
                                                            // update sync id
                                                            string updateRes = ServiceSync.UpdateItemQBID(ref xmlErrs, ItemRet.ListID.GetValue(), itemID, _Company.URL, _Company.Key, _Company.Token, true);
                                                            if (updateRes != "Success")
                                                            {
                                                                dgvItems.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                                dgvItems.Rows[i].Cells["colItemName"].ToolTipText = xmlErrs;
                                                            }
                                                            else
                                                            {
                                                                // save current time for this item
                                                                QBItemSynced ItemSync = new QBItemSynced();
                                                                // Keyed by the ListID of the updated non-inventory
                                                                // record.
                                                                ItemSync.QBID = ItemRet.ListID.GetValue();
                                                                ItemSync.SyncedDate = DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                                QBItemSynced.Save(ItemSync);

                                                                dgvItems.Rows[i].Visible = false;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // not updated
                                                            dgvItems.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                            // Shows the text UpdateItemNonInventory left in
                                                            // xmlErrs.
                                                            dgvItems.Rows[i].Cells["colItemName"].ToolTipText = xmlErrs;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        dgvItems.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                        // The name matched a company-file item of some other
                                                        // kind, so no modify is sent.
                                                        dgvItems.Rows[i].Cells["colItemName"].ToolTipText = "Can not import Item " + sfItem.Name + ". Because of same name of different type already exists.";
                                                    }
                                                }
                                                else if (sfItem.ItemType == "discount")
                                                {
                                                    // The company-file record found by name must be a
                                                    // discount item for this update to proceed.
                                                    if (ORItem.ItemDiscountRet != null)
                                                    {
                                                        sfItem.ListID = ORItem.ItemDiscountRet.ListID.GetValue();
                                                        sfItem.Editsequence = ORItem.ItemDiscountRet.EditSequence.GetValue();
                                                        // UpdateItemDiscount returns the modified discount
                                                        // record or null.
                                                        QBFC13Lib.IItemDiscountRet ItemRet = sfItem.UpdateItemDiscount(ref xmlErrs, _Company);
                                                        if (ItemRet != null)
                                                        {
                                                            // update sync id
                                                            string updateRes = ServiceSync.UpdateItemQBID(ref xmlErrs, ItemRet.ListID.GetValue(), itemID, _Company.URL, _Company.Key, _Company.Token, false);
                                                            if (updateRes != "Success")
                                                            {
                                                                dgvItems.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                                dgvItems.Rows[i].Cells["colItemName"].ToolTipText = xmlErrs;
                                                            }
                                                            else
                                                            {
                                                                // save current time for this item
                                                                QBItemSynced ItemSync = new QBItemSynced();
                                                                // Keyed by the ListID of the updated discount
                                                                // record.
                                                                ItemSync.QBID = ItemRet.ListID.GetValue();
                                                                ItemSync.SyncedDate = DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                                QBItemSynced.Save(ItemSync);

                                                                dgvItems.Rows[i].Visible = false;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // not updated
                                                            dgvItems.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                            // Shows the text UpdateItemDiscount left in xmlErrs.
                                                            dgvItems.Rows[i].Cells["colItemName"].ToolTipText = xmlErrs;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        dgvItems.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                        // The name matched a company-file item of some other
                                                        // kind, so no modify is sent.
                                                        dgvItems.Rows[i].Cells["colItemName"].ToolTipText = "Can not import Item " + sfItem.Name + ". Because of same name of different type already exists.";
                                                    }
                                                }
                                                else if (sfItem.ItemType == "sales tax item")
                                                {
                                                    // The company-file record found by name must be a
                                                    // sales tax item for this update to proceed.
                                                    if (ORItem.ItemSalesTaxRet != null)
                                                    {
                                                        sfItem.ListID = ORItem.ItemSalesTaxRet.ListID.GetValue();
                                                        sfItem.Editsequence = ORItem.ItemSalesTaxRet.EditSequence.GetValue();
                                                        // UpdateItemSalesTax returns the modified sales tax
                                                        // record or null.
                                                        QBFC13Lib.IItemSalesTaxRet ItemRet = sfItem.UpdateItemSalesTax(ref xmlErrs, _Company);
                                                        if (ItemRet != null)
                                                        {
                                                            // update sync id
                                                            string updateRes = ServiceSync.UpdateItemQBID(ref xmlErrs, ItemRet.ListID.GetValue(), itemID, _Company.URL, _Company.Key, _Company.Token, false);
                                                            if (updateRes != "Success")
                                                            {
                                                                dgvItems.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                                dgvItems.Rows[i].Cells["colItemName"].ToolTipText = xmlErrs;
                                                            }
                                                            else
                                                            {
                                                                // save current time for this item
                                                                QBItemSynced ItemSync = new QBItemSynced();
                                                                // Keyed by the ListID of the updated sales tax
                                                                // record.
                                                                ItemSync.QBID = ItemRet.ListID.GetValue();
                                                                ItemSync.SyncedDate = DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                                QBItemSynced.Save(ItemSync);

                                                                dgvItems.Rows[i].Visible = false;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // not updated
                                                            dgvItems.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                            // Shows the text UpdateItemSalesTax left in xmlErrs.
                                                            dgvItems.Rows[i].Cells["colItemName"].ToolTipText = xmlErrs;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        dgvItems.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                        // The name matched a company-file item of some other
                                                        // kind, so no modify is sent.
                                                        dgvItems.Rows[i].Cells["colItemName"].ToolTipText = "Can not import Item " + sfItem.Name + ". Because of same name of different type already exists.";
                                                    }
                                                }
                                            }
                                        }
                                        else // UPDATE NOT CHECKED
                                        {
                                            //don't update

                                            string ListID = "";
                                            // Stays empty unless one of the typed records below is
                                            // found, which makes the success test after the chain
                                            // fail.
                                            string uploadRes = "";

                                            // An existing item can be of any kind, not only the
                                            // five this form creates, so every kind is tested. The
                                            // first non-null one supplies the ListID. If none
                                            // matches, ListID and uploadRes stay empty, and the
                                            // row turns red with whatever xmlErrs holds.
                                            if (ORItem.ItemDiscountRet != null)
                                            {
                                                ListID = ORItem.ItemDiscountRet.ListID.GetValue();
                                                uploadRes = ServiceSync.UpdateItemQBID(ref xmlErrs, ListID, itemID, _Company.URL, _Company.Key, _Company.Token,false);
                                            }
                                            else if (ORItem.ItemFixedAssetRet != null)
                                            {
                                                // Fixed asset, group, assembly, other charge,
                                                // payment, subtotal and sales tax group items can
                                                // only be linked here, because the create and update
                                                // paths handle just five kinds.
                                                ListID = ORItem.ItemFixedAssetRet.ListID.GetValue();
                                                uploadRes = ServiceSync.UpdateItemQBID(ref xmlErrs, ListID, itemID, _Company.URL, _Company.Key, _Company.Token,false);
                                            }
                                            else if (ORItem.ItemGroupRet != null)
                                            {
                                                ListID = ORItem.ItemGroupRet.ListID.GetValue();
                                                uploadRes = ServiceSync.UpdateItemQBID(ref xmlErrs, ListID, itemID, _Company.URL, _Company.Key, _Company.Token,false);
                                            }
                                            else if (ORItem.ItemInventoryAssemblyRet != null)
                                            {
                                                ListID = ORItem.ItemInventoryAssemblyRet.ListID.GetValue();
                                                uploadRes = ServiceSync.UpdateItemQBID(ref xmlErrs, ListID, itemID, _Company.URL, _Company.Key, _Company.Token,false);
                                            }
                                            else if (ORItem.ItemInventoryRet != null)
                                            {
                                                ListID = ORItem.ItemInventoryRet.ListID.GetValue();
                                                // The last argument is true for inventory and
                                                // non-inventory items and false for every other
                                                // kind. This matches the create and update branches
                                                // above.
                                                uploadRes = ServiceSync.UpdateItemQBID(ref xmlErrs, ListID, itemID, _Company.URL, _Company.Key, _Company.Token,true);
                                            }
                                            else if (ORItem.ItemNonInventoryRet != null)
                                            {
                                                ListID = ORItem.ItemNonInventoryRet.ListID.GetValue();
                                                uploadRes = ServiceSync.UpdateItemQBID(ref xmlErrs, ListID, itemID, _Company.URL, _Company.Key, _Company.Token,true);
                                            }
                                            else if (ORItem.ItemOtherChargeRet != null)
                                            {
                                                ListID = ORItem.ItemOtherChargeRet.ListID.GetValue();
                                                uploadRes = ServiceSync.UpdateItemQBID(ref xmlErrs, ListID, itemID, _Company.URL, _Company.Key, _Company.Token,false);
                                            }
                                            else if (ORItem.ItemPaymentRet != null)
                                            {
                                                ListID = ORItem.ItemPaymentRet.ListID.GetValue();
                                                uploadRes = ServiceSync.UpdateItemQBID(ref xmlErrs, ListID, itemID, _Company.URL, _Company.Key, _Company.Token,false);
                                            }
                                            else if (ORItem.ItemSalesTaxGroupRet != null)
                                            {
                                                ListID = ORItem.ItemSalesTaxGroupRet.ListID.GetValue();
                                                uploadRes = ServiceSync.UpdateItemQBID(ref xmlErrs, ListID, itemID, _Company.URL, _Company.Key, _Company.Token,false);
                                            }
                                            else if (ORItem.ItemSalesTaxRet != null)
                                            {
                                                ListID = ORItem.ItemSalesTaxRet.ListID.GetValue();
                                                uploadRes = ServiceSync.UpdateItemQBID(ref xmlErrs, ListID, itemID, _Company.URL, _Company.Key, _Company.Token,false);
                                            }
                                            else if (ORItem.ItemServiceRet != null)
                                            {
                                                ListID = ORItem.ItemServiceRet.ListID.GetValue();
                                                uploadRes = ServiceSync.UpdateItemQBID(ref xmlErrs, ListID, itemID, _Company.URL, _Company.Key, _Company.Token,false);
                                            }
                                            else if (ORItem.ItemSubtotalRet != null)
                                            {
                                                ListID = ORItem.ItemSubtotalRet.ListID.GetValue();
                                                uploadRes = ServiceSync.UpdateItemQBID(ref xmlErrs, ListID, itemID, _Company.URL, _Company.Key, _Company.Token,false);
                                            }


                                            // An empty uploadRes, left when no kind matched, fails
                                            // this test the same way a rejected web call does.
                                            if (uploadRes != "Success")
                                            {
                                                dgvItems.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                dgvItems.Rows[i].Cells["colItemName"].ToolTipText = xmlErrs;
                                            }
                                            else
                                            {
                                                // save current time for this item
                                                QBItemSynced ItemSync = new QBItemSynced();
                                                // ListID is the value picked in the chain above, so
                                                // the synced record matches the ListID that was
                                                // sent.
                                                ItemSync.QBID = ListID;
                                                ItemSync.SyncedDate = DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                QBItemSynced.Save(ItemSync);

                                                // Hidden after linking only; the company-file item
                                                // itself was not modified.
                                                dgvItems.Rows[i].Visible = false;
                                            }
                                            
                                        }

                                    }

                                }
                            }
                            catch (Exception ex)
                            {
                                // Any throw for this row, such as a null cell or a failed cast, is
                                // logged, and the loop moves on.
                                Log.Add(ex);
                            }
                        }

                        // The short pause lets the progress thread bring its dialog up before it
                        // is closed for the warning. ExitDialog is also called in the finally
                        // block, so it must tolerate a second call.
                        if (!isChecked)
                        {
                            System.Threading.Thread.Sleep(500);
                            // After this call the dialog is closed, so the modal warning below is
                            // not competing with it.
                            progress.ExitDialog();
                            // Shown on this thread after the loop has finished, only when no row
                            // in the grid was checked.
                            MessageBox.Show("Please select at least one Item to import.", "Fieldline QuickBooks Sync", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Reached only by throws outside the row loop.
                    Log.Add(ex);
                }
                finally
                {
                    // Closes the dialog on every path, so after the no-selection warning
                    // ExitDialog runs a second time.
                    progress.ExitDialog();
                    // Commits any pending cell edit in the items grid after the run.
                    dgvItems.EndEdit();
                }
            }
            else if (tabQBCompany.SelectedIndex == 5) // customer
            {
                // Index 5 is the company-customer grid dgvQBCustomer, whose rows are keyed by
                // ListID in hashQBCustomers. This branch sends data to the web platform and never
                // changes the company file.
                try
                {
                    // An empty grid starts no dialog, but the finally block still calls
                    // ExitDialog.
                    if (dgvQBCustomer.Rows.Count > 0)
                    {
                        // Upload wording, set before the dialog thread starts, so the user sees
                        // the direction of this run.
                        progress.label1.Text = "Uploading ..";
                        Thread t = new Thread(frmQBCompany.ShowProgress);
                        t.Start();
                        // The index stays valid because successful rows, including ancestor rows
                        // found by name, are hidden rather than removed.
                        for (int i = 0; i < dgvQBCustomer.Rows.Count; i++)
                        {
                            try
                            {
                                // The same checkbox rule as the other grids, read from
                                // colQBCusCheck.
                                if (dgvQBCustomer.Rows[i].Cells["colQBCusCheck"].Value != null && dgvQBCustomer.Rows[i].Cells["colQBCusCheck"].Value.ToString().ToLower().Equals("true"))
                                {
                                    // resp receives the web service's reply text and becomes the
                                    // tooltip when a create fails.
                                    string resp = "";
                                    try
                                    {
                                        // The ListID column is the key into hashQBCustomers. Rows
                                        // without an entry are skipped without any mark.
                                        string listID = dgvQBCustomer.Rows[i].Cells["colQBCusListID"].Value.ToString();
                                        if (hashQBCustomers != null && hashQBCustomers[listID] != null)
                                        {
                                            // A direct cast, so an entry of another type throws
                                            // InvalidCastException, which the catch below logs.
                                            QBCustomer customer = (QBCustomer)hashQBCustomers[listID];
                                            // The hash entry was already tested for null above.
                                            if (customer != null)
                                            {
                                                // A sublevel above zero marks a job or sub-customer.
                                                // Zero, or any negative value, takes the
                                                // single-upload path below.
                                                if (customer.Sublevel > 0)
                                                {
                                                    try
                                                    {
                                                        // The list starts with the selected customer; its
                                                        // ancestors are appended by the climb below.
                                                        List<QBCustomer> customers = new List<QBCustomer>();
                                                        customers.Add(customer);
                                                        try
                                                        {
                                                            // Climbs from the selected job to its top-level
                                                            // customer through ParentListID. Each parent is
                                                            // looked up in hashQBCustomers and appended, so the
                                                            // list runs from child to root.
                                                            while (!string.IsNullOrEmpty(customer.ParentListID))
                                                            {
                                                                try
                                                                {
                                                                    string parentID = customer.ParentListID;
                                                                    // A parent missing from hashQBCustomers gives null,
                                                                    // which is still appended. The next test of the
                                                                    // while condition then throws, and the outer catch
                                                                    // ends the climb with the list as built.
                                                                    customer = (QBCustomer)hashQBCustomers[parentID];
                                                                    customers.Add(customer);
                                                                }
                                                                catch { }
                                                            }
                                                        }
                                                        catch { }
                                                        // Walks the list backwards, root first, so each
                                                        // parent is created on the web side before any job
                                                        // that hangs under it.
                                                        for (int j = customers.Count - 1; j > -1; j--)
                                                        {
                                                            try
                                                            {
                                                                // For example, a selected job J under sub-customer S
                                                                // under root R gives the list [J, S, R], and the
                                                                // uploads run R, then S, then J.
                                                                customer = customers[j];
                                                                // Cleared on each pass so a failure tooltip carries
                                                                // only the reply for the customer that just failed.
                                                                resp = "";
                                                                // The company key and token go inside the JSON body;
                                                                // the URL is passed to the service separately.
                                                                string json = WriteJson.ConvertCustomertoJson(customer, _Company.Key, _Company.Token);
                                                                // Every ancestor in the list is sent again on each
                                                                // such upload, whether or not it was sent on an
                                                                // earlier click.
                                                                if (ServiceSync.CreateCustomer(ref resp, _Company.URL, json))
                                                                {
                                                                    // save current time for this customer
                                                                    QBCustomerSynced customerSync = new QBCustomerSynced();
                                                                    // Keyed by each uploaded customer's own ListID, so a
                                                                    // single selection can save several synced records,
                                                                    // one per level.
                                                                    customerSync.QBID = customer.ListID;
                                                                    customerSync.SyncedDate = DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                                    QBCustomerSynced.Save(customerSync);

                                                                    // The customer just uploaded may be an ancestor
                                                                    // shown on another row. That row is found by full
                                                                    // name and hidden, and only the first matching row
                                                                    // is hidden.
                                                                    for (int k = 0; k < dgvQBCustomer.Rows.Count; k++)
                                                                    {
                                                                        // The name test is exact and case-sensitive, and a
                                                                        // null name cell is passed over. The selected row is
                                                                        // normally hidden through this search too, when its
                                                                        // own customer is uploaded.
                                                                        if (dgvQBCustomer.Rows[k].Cells["colQBCusName"].Value != null && dgvQBCustomer.Rows[k].Cells["colQBCusName"].Value.ToString() == customer.FullName)
                                                                        {
                                                                            dgvQBCustomer.Rows[k].Visible = false;
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // not created
                                                                    dgvQBCustomer.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                                    // A failure at any level marks the selected row i,
                                                                    // not the ancestor's own row, and the loop still
                                                                    // goes on to the lower levels.
                                                                    dgvQBCustomer.Rows[i].Cells["colQBCusName"].ToolTipText = resp;
                                                                }
                                                            }
                                                            catch (Exception ex)
                                                            {
                                                                // A throw for one level is logged, and the remaining
                                                                // levels are still tried.
                                                                Log.Add(ex);
                                                            }
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        // Logs a throw from building the ancestor list or
                                                        // from the upload loop as a whole.
                                                        Log.Add(ex);
                                                    }
                                                }
                                                else
                                                {
                                                    // A customer with no parent levels is sent on its
                                                    // own, so nothing else in the grid is touched.
                                                    resp = "";
                                                    // The same JSON conversion as the job path, carrying
                                                    // the company key and token.
                                                    string json = WriteJson.ConvertCustomertoJson(customer, _Company.Key, _Company.Token);
                                                    // CreateCustomer reports success as a bool and
                                                    // leaves the reply text in resp.
                                                    if (ServiceSync.CreateCustomer(ref resp, _Company.URL, json))
                                                    {
                                                        // save current time for this customer
                                                        QBCustomerSynced customerSync = new QBCustomerSynced();
                                                        // Keyed by this customer's company-file ListID.
                                                        customerSync.QBID = customer.ListID;
                                                        customerSync.SyncedDate = DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                                        QBCustomerSynced.Save(customerSync);

                                                        // A top-level customer is on the selected row
                                                        // itself, so that row is hidden directly without
                                                        // searching by name.
                                                        dgvQBCustomer.Rows[i].Visible = false;
                                                    }
                                                    else
                                                    {
                                                        // not created
                                                        dgvQBCustomer.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                                        // The web reply, not an xmlErrs string, becomes the
                                                        // tooltip on this tab.
                                                        dgvQBCustomer.Rows[i].Cells["colQBCusName"].ToolTipText = resp;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Logs throws from reading the ListID cell or from the
                                        // hash lookup and cast.
                                        Log.Add(ex);
                                    }
                                }
                            }
                            catch { }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Reached only by throws outside the row loop.
                    Log.Add(ex);
                }
                finally
                {
                    // Closes the dialog on every path through this branch.
                    progress.ExitDialog();
                }
            }
            else if (tabQBCompany.SelectedIndex == 6) // items
            {
                // Index 6 is the company-item grid dgvQBItems. It uploads items to the web
                // platform and leaves the company file unchanged.
                try
                {
                    // An empty grid starts no dialog, and no warning is shown when nothing is
                    // checked.
                    if (dgvQBItems.Rows.Count > 0)
                    {
                        // Upload wording, set before the dialog thread starts.
                        progress.label1.Text = "Uploading ..";
                        Thread t = new Thread(frmQBCompany.ShowProgress);
                        t.Start();
                        // Unlike the customer upload, each item is sent on its own with no parent
                        // chain.
                        for (int i = 0; i < dgvQBItems.Rows.Count; i++)
                        {
                            try
                            {
                                // The same checkbox rule as the other grids, read from
                                // colQBItemSelect.
                                if (dgvQBItems.Rows[i].Cells["colQBItemSelect"].Value != null && dgvQBItems.Rows[i].Cells["colQBItemSelect"].Value.ToString().ToLower().Equals("true"))
                                {

                                    // Receives the reply text from CreateItem, used as the tooltip
                                    // on failure.
                                    string resp = "";

                                    string itemName = dgvQBItems.Rows[i].Cells["colQBItemName"].Value.ToString();
                                    // colQBItemListID is the company-file ListID. It is used as
                                    // the hash key and, on success, as the synced record's key.
                                    string listID = dgvQBItems.Rows[i].Cells["colQBItemListID"].Value.ToString();

                                    // The grid's ListID is the key into hashQBItems. If no entry
                                    // exists, item is null and is handed to the JSON converter as
                                    // is.
                                    QBItem item = hashQBItems[listID] as QBItem;

                                    // The company key and token are embedded in the JSON body, as
                                    // with customers.
                                    string json = WriteJson.ConvertItemtoJson(item, _Company.Key, _Company.Token);
                                    // On success the item's ListID and the current time are saved
                                    // as synced and the row is hidden. On failure the service
                                    // response becomes the tooltip.
                                    if (ServiceSync.CreateItem(ref resp, _Company.URL, json))
                                    {
                                        // save current time for this item
                                        QBItemSynced ItemSync = new QBItemSynced();
                                        // Keyed by the grid's ListID, not by anything the web
                                        // reply returns.
                                        ItemSync.QBID = listID;
                                        ItemSync.SyncedDate = DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                                        QBItemSynced.Save(ItemSync);

                                        // Hidden only when CreateItem returned true.
                                        dgvQBItems.Rows[i].Visible = false;
                                    }
                                    else
                                    {
                                        // not created
                                        dgvQBItems.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                                        // The service's reply text becomes the tooltip.
                                        dgvQBItems.Rows[i].Cells["colQBItemName"].ToolTipText = resp;
                                    }
                                }
                            }
                            catch { }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Reached only by throws outside the row loop; throws inside a row are dropped
                    // by the empty row catch.
                    Log.Add(ex);
                }
                finally
                {
                    // Closes the dialog on every path through this branch.
                    progress.ExitDialog();
                }
            }
            else if (tabQBCompany.SelectedIndex == 7) // customer notes
            {
                try
                {
                    // Nothing happens, not even the progress dialog, when the notes grid has no
                    // rows.
                    if (dgvCustomerNote.Rows.Count > 0)
                    {
                        // Upload wording, set before the dialog thread starts.
                        progress.label1.Text = "Uploading ..";
                        Thread t = new Thread(frmQBCompany.ShowProgress);
                        t.Start();

                        if (listCustomerNote != null || listCustomerNote.Count > 0)
                        {
                            // Rows are only hidden here, so i stays aligned with the grid.
                            for (int i = 0; i < dgvCustomerNote.Rows.Count; i++)
                            {
                                string resp = "";
                                // This try covers reading the cells, the upload and the save for
                                // one note, so one failing note does not stop the rest.
                                try
                                {
                                    // The same checkbox rule as the other grids, read from
                                    // colSelectCustomerNotes.
                                    if (dgvCustomerNote.Rows[i].Cells["colSelectCustomerNotes"].Value != null && dgvCustomerNote.Rows[i].Cells["colSelectCustomerNotes"].Value.ToString().ToLower().Equals("true"))
                                    {
                                        // colCusNoteListID holds the note's full key, the same
                                        // value held in QBDID on the entries of listCustomerNote.
                                        string qbdid = dgvCustomerNote.Rows[i].Cells["colCusNoteListID"].Value.ToString();

                                        
                                        // Notes are matched on their full QBDID key, which holds a
                                        // "|" separator. The key is kept in qbdid because the
                                        // note's own QBDID is rewritten below.
                                        CustomerNote cNote = listCustomerNote.Where(o => o.QBDID == qbdid).FirstOrDefault();
                                        
                                        // A row with no matching entry in listCustomerNote is
                                        // skipped without any mark.
                                        if (cNote != null)
                                        {
                                            // Only the part after the first "|" is sent as the
                                            // customer ID. For "A|B" this gives "B". With no "|",
                                            // IndexOf gives -1 and Substring(0) keeps the whole
                                            // string.
                                            string customerID = cNote.QBDID.Substring(cNote.QBDID.IndexOf("|") + 1);
                                            // This changes the note object inside listCustomerNote
                                            // itself, not a copy, so the list holds the original
                                            // key again only after a failed upload.
                                            cNote.QBDID = customerID;
                                            // The company key and token are written onto the note
                                            // object itself before it is passed to the upload.
                                            cNote.QBDKEY = _Company.Key;
                                            cNote.QBDToken = _Company.Token;

                                            // A note that fails to upload is neither coloured nor
                                            // given a tooltip. It simply stays visible and
                                            // checked.
                                            string uploadRes = ServiceSync.UploadCustomerNote(ref resp, _Company.URL, cNote);
                                            // Only the exact text "Success" counts; any other
                                            // reply, including an empty one, restores the key
                                            // below.
                                            if (uploadRes == "Success")
                                            {
                                                CustomerNoteSynced cNoteSync = new CustomerNoteSynced();
                                                // The sync record stores the original full key and
                                                // the note text that was uploaded.
                                                cNoteSync.QBID = qbdid;
                                                // cNote.Note is the text that was just uploaded, so
                                                // the synced record reflects exactly what the web
                                                // side received.
                                                cNoteSync.Notes = cNote.Note;
                                                // Saved only after a successful upload, so a note in
                                                // the synced store always matches a completed
                                                // upload.
                                                CustomerNoteSynced.Save(cNoteSync);

                                                // The checkbox is cleared before the row is hidden,
                                                // so a later pass over the grid will not pick this
                                                // row up again.
                                                dgvCustomerNote.Rows[i].Cells["colSelectCustomerNotes"].Value = false;
                                                dgvCustomerNote.Rows[i].Visible = false;
                                            }
                                            else
                                            {
                                                // The note gets its full key back, so a retry finds it.
                                                cNote.QBDID = qbdid;
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Logs a throw for this note. If it came after QBDID was
                                    // rewritten but before the restore, the list entry keeps the
                                    // shortened ID.
                                    Log.Add(ex);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Reached only by throws outside the per-note try, such as reading the row
                    // count or starting the thread.
                    Log.Add(ex);
                }
                finally
                {
                    // Closes the dialog on every path, including an empty notes grid where none
                    // was started.
                    progress.ExitDialog();
                }
            }
        }
    }
}
