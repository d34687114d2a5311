/*
 * Keeps two XML stores in a QBCompany folder under the program's base directory.
 * CustomerSynced.xml records a synced date for each customer QBID, and the company settings file
 * holds each company's connection and account settings. Most operations load the whole file into
 * an XmlDocument, read or edit elements by name, and save the whole file back. No state is kept
 * between calls except the MaxID setting: GetCompanies refreshes it from the highest stored
 * company ID, and Insert hands out MaxID plus one, so a full read should come before a company is
 * added. Failures go to Log.Add instead of being thrown, and callers get null, an empty list or a
 * blank object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using QBHelpers;
using System.Collections;
using System.Text;
using Logs;

namespace QuickBooksSync
{
    /// <summary>
    /// One synced customer, stored as a Customer element in CustomerSynced.xml under the program
    /// folder.
    /// </summary>
    public class QBCustomerSynced
    {
        /// <summary>
        /// This is the entry's key. The loader indexes the Hashtable by this text, and Save
        /// compares it with the QBID element by exact string equality, so case and spacing count.
        /// </summary>
        public string QBID { get; set; }
        /// <summary>
        /// Stored as the SyncedDate element text without change. Nothing here parses or formats it
        /// as a date, so the format is whatever the caller passes in.
        /// </summary>
        public string SyncedDate { get; set; }

        /// <summary>
        /// The empty defaults let Save call ToString on both values. They also let Insert write
        /// empty elements for an object whose properties were never set.
        /// </summary>
        public QBCustomerSynced()
        {
            QBID = "";
            SyncedDate = "";
        }

        /// <summary>
        /// Returns the synced customers keyed by QBID. Returns null when the file is missing or
        /// unreadable and also when it holds no Customer entries.
        /// </summary>
        public static Hashtable GetQBCustomersSynced()
        {
            try
            {
                // The path is built by concatenating strings, so it relies on BaseDirectory ending
                // in a separator. The same path is rebuilt in every method, so renaming the folder
                // or file means changing each copy.
                string path = AppDomain.CurrentDomain.BaseDirectory + "QBCompany\\" + "CustomerSynced.xml";
                // Reading the text first means a missing file or folder throws here, and the outer
                // catch turns that into a null result. Unlike the company methods, this method
                // never creates the folder or the file.
                string xmlCustomers = File.ReadAllText(path);
                XmlDocument objDocument = new XmlDocument();
                // Clearing XmlResolver stops the parser from fetching any external DTD or entity
                // that the file refers to.
                objDocument.XmlResolver = null;
                // An existing but empty file fails here with a missing-root error. That error is
                // logged and the caller gets null.
                objDocument.LoadXml(xmlCustomers);

                // GetElementsByTagName searches the whole tree, so a Customer element at any depth
                // is picked up, not only the direct children of Customers.
                XmlNodeList oNodeList = objDocument.GetElementsByTagName("Customer");
                if (oNodeList != null && oNodeList.Count > 0)
                {
                    // Keys are QBID strings and values are QBCustomerSynced objects. Looking up a
                    // QBID that was never synced through the Hashtable indexer gives null.
                    Hashtable customers = new Hashtable();

                    for (int i = 0; i < oNodeList.Count; i++)
                    {
                        try
                        {
                            // A Customer entry without a QBID or SyncedDate child throws here, and
                            // the catch below skips that entry only.
                            if (oNodeList[i]["QBID"].InnerText != null)
                            {
                                QBCustomerSynced cus = new QBCustomerSynced();
                                // An empty QBID element still produces an entry, keyed by the
                                // empty string, because InnerText of an empty element is an empty
                                // string.
                                cus.QBID = oNodeList[i]["QBID"].InnerText;
                                if (oNodeList[i]["SyncedDate"].InnerText != null)
                                    cus.SyncedDate = oNodeList[i]["SyncedDate"].InnerText;

                                // A repeated QBID overwrites the earlier entry, so the last one in
                                // the file wins.
                                customers[cus.QBID] = cus;
                            }
                        }
                        catch
                        {
                        }
                    }

                    // If every Customer entry fails to parse, the result is an empty Hashtable
                    // rather than null, unlike a file with no entries at all.
                    return customers;
                }
                else
                {
                    // With no Customer entries, the root's children and attributes are cleared and
                    // the file is rewritten before null is returned.
                    XmlNode dom = objDocument.SelectSingleNode("Customers");

                    dom.RemoveAll();

                    // The save rewrites the file with a bare Customers root, so the next Insert
                    // finds that root and appends to it on its normal path.
                    objDocument.Save(path);
                }
            }
            catch (Exception ex)
            {
                Log.Add(ex);
            }

            // Callers cannot tell an error from an empty store by this result; only the log shows
            // which one happened.
            return null;
        }

        /// <summary>
        /// Appends one Customer entry. A missing or empty file has no root, so Load fails and the
        /// catch below writes a new file holding only this customer.
        /// </summary>
        private static void Insert(QBCustomerSynced CusSync)
        {
            try
            {
                string path = AppDomain.CurrentDomain.BaseDirectory + "QBCompany\\" + "CustomerSynced.xml";
                if (!System.IO.File.Exists(path))
                {
                    // The new file is empty, so the Load below throws the missing-root error that
                    // the catch handles.
                    System.IO.File.Create(path).Close();
                }

                XmlDocument objDocument = new XmlDocument();
                objDocument.XmlResolver = null;
                // For a file that already holds a Customers root, Load succeeds and the append
                // path below runs.
                objDocument.Load(path);

                // SelectSingleNode with a bare name matches only a root element called Customers.
                // A file with any other root gives null here, the AppendChild below throws, and
                // the catch logs it.
                XmlNode objRoot = objDocument.SelectSingleNode("Customers");
                XmlNode objCustomerNode = objDocument.CreateNode(XmlNodeType.Element, "Customer", null);
                // The new entry is attached before its children are filled in. Nothing reaches
                // disk until Save, so the order of these calls does not change the file.
                objRoot.AppendChild(objCustomerNode);

                XmlNode objQBID = objDocument.CreateNode(XmlNodeType.Element, "QBID", null);
                objCustomerNode.AppendChild(objQBID);

                XmlNode objSyncedDate = objDocument.CreateNode(XmlNodeType.Element, "SyncedDate", null);
                objCustomerNode.AppendChild(objSyncedDate);

                // InnerText escapes markup characters, so a QBID or date containing < or & is
                // stored as text and not parsed as XML.
                objQBID.InnerText = CusSync.QBID;
                objSyncedDate.InnerText = CusSync.SyncedDate;

                // Save writes the whole document back, including every earlier entry.
                objDocument.Save(path);
            }
            catch (Exception ex)
            {
                // The recovery is chosen by matching the exception's English message text; any
                // other failure, or a message in another language, is logged.
                if (ex.Message == "Root element is missing.")
                {
                    try
                    {
                        string path = AppDomain.CurrentDomain.BaseDirectory + "QBCompany\\" + "CustomerSynced.xml";
                        // The writer creates the file or overwrites it at path, replacing the
                        // empty file left by File.Create or by the failed load.
                        XmlTextWriter tw = new XmlTextWriter(path, System.Text.Encoding.UTF8);
                        // Passing true writes standalone="yes" into the XML declaration.
                        tw.WriteStartDocument(true);
                        // Formatting is set after the declaration but before the first element,
                        // which is early enough for the elements to be indented by two spaces.
                        tw.Formatting = Formatting.Indented;
                        tw.Indentation = 2;
                        tw.WriteStartElement("Customers");
                        tw.WriteStartElement("Customer");
                        tw.WriteStartElement("QBID");
                        tw.WriteString(CusSync.QBID);
                        tw.WriteEndElement();
                        tw.WriteStartElement("SyncedDate");
                        tw.WriteString(CusSync.SyncedDate);
                        tw.WriteEndElement();
                        // The last two WriteEndElement calls close Customer and then Customers,
                        // giving a file with one Customer that later Inserts can append to.
                        tw.WriteEndElement();
                        tw.WriteEndElement();
                        tw.WriteEndDocument();
                        // Close flushes the writer's buffered output to the file. Until it runs,
                        // the file can be empty or only partly written.
                        tw.Close();
                    }
                    catch (Exception Ex1)
                    {
                        // Both errors are logged: the original missing-root error and the failure
                        // of the rewrite. The log therefore shows why the rewrite was attempted.
                        Log.Add(ex);
                        Log.Add(Ex1);
                    }
                }
                else
                    Log.Add(ex);
            }
        }

        /// <summary>
        /// Updates the SyncedDate of the customer with the same QBID, or appends a new entry when
        /// none matches. A missing file is left to Insert, which creates it.
        /// </summary>
        public static void Save(QBCustomerSynced CusSync)
        {
            try
            {
                // Records whether the loop found a match, so that the fallback to Insert runs
                // once, after the loop, and only when nothing matched.
                Boolean isExist = false;

                string path = AppDomain.CurrentDomain.BaseDirectory + "QBCompany\\" + "CustomerSynced.xml";
                if (!File.Exists(path))
                {
                    // Insert creates the file, and the early return skips loading a file that does
                    // not exist.
                    Insert(CusSync);
                    return;
                }
                XmlDocument objDocument = new XmlDocument();
                objDocument.XmlResolver = null;
                // An existing but empty file throws the missing-root error here. Unlike Insert,
                // this catch only logs it, so the customer is not recorded.
                objDocument.Load(path);

                XmlNode dom = objDocument.SelectSingleNode("Customers");
                // Only the direct children of Customers are checked. Text or comment nodes have no
                // QBID child and are passed over.
                foreach (XmlNode node in dom)
                {
                    XmlNode objQBID = node.SelectSingleNode("QBID");
                    // Matching is exact string equality, and the loop stops at the first entry
                    // whose QBID matches.
                    if (objQBID != null && objQBID.InnerText == CusSync.QBID.ToString())
                    {
                        isExist = true;
                        XmlNode objDate = node.SelectSingleNode("SyncedDate");
                         
                        // An entry that has a QBID but no SyncedDate leaves objDate null, so this
                        // line throws. The catch logs it and the file is left unchanged.
                        objDate.InnerText = CusSync.SyncedDate.ToString();

                        // The file is saved only when a match is found; the Insert path saves it
                        // separately.
                        objDocument.Save(path);

                        break;
                    }
                }

                if (!isExist)
                {
                    // Insert loads and saves the file again itself, so the document loaded here is
                    // discarded without being saved.
                    Insert(CusSync);
                }

            }
            catch (Exception ex)
            {
                Log.Add(ex);
            }
        }
    }

    /// <summary>
    /// One accounting company file's settings, stored as a Company element in QuickBooks.xml under
    /// the program folder.
    /// </summary>
    public class QBCompany
    {
        /// <summary>
        /// An ID of 0 marks a company that has not been stored yet, and Save uses it to choose
        /// between Insert and Update. Stored IDs are matched against the ID element as text.
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// Written as "True" or "False" by bool.ToString and read back with bool.Parse. bool.Parse
        /// accepts either case but rejects other text such as "1" or "yes".
        /// </summary>
        public Boolean IsSelected { get; set; }
        public string Path { get; set; }
        /// <summary>
        /// When the element is absent, both loaders substitute the same fixed default address, and
        /// Update adds the element the next time it runs for that company.
        /// </summary>
        public string URL { get; set; }
        public string Key { get; set; }
        public string Token { get; set; }
        public string IncomeAccount { get; set; }
        public string COGSAccount { get; set; }
        public string AssetAccount { get; set; }
        /// <summary>
        /// Stored under the element name AccountReceiveable, spelled as written, in GetCompany,
        /// GetCompanies, Insert and Update alike.
        /// </summary>
        public string ARAccount { get; set; }
        public string ServiceExpenseAccount { get; set; }
        public string ServiceIncomeAccount { get; set; }
        public string NonInventoryExpAccount { get; set; }
        public string NonInventoryIncomeAccount { get; set; }
        public string Taxable { get; set; }
        public string NonTaxable { get; set; }
        public string DiscountAccount { get; set; }
        /// <summary>
        /// Read with bool.Parse after the other required fields. A stored value it cannot parse
        /// leaves GetCompany's result partly filled and drops the company from GetCompanies.
        /// </summary>
        public bool IsUpdateCustomer { get; set; }
        public bool IsUpdateItem { get; set; }
        /// <summary>
        /// Stored as integer text. On load, a value that int.Parse rejects is ignored and the
        /// property stays 0.
        /// </summary>
        public int ClassImportType { get; set; }
        public string ItemDefaultLine { get; set; }
        public string AccountDefaultLine { get; set; }

        /// <summary>
        /// Every string starts empty rather than null. Insert and Update can then write each one
        /// into InnerText, and Update's ToString calls on ItemDefaultLine and AccountDefaultLine do
        /// not throw for a fresh object.
        /// </summary>
        public QBCompany()
        {
            Path = "";
            URL = "";
            Key = "";
            Token = "";
            IncomeAccount = "";
            COGSAccount = "";
            AssetAccount = "";
            ARAccount = "";
            ServiceExpenseAccount = "";
            ServiceIncomeAccount = "";
            NonInventoryExpAccount = "";
            NonInventoryIncomeAccount = "";
            Taxable = "";
            NonTaxable = "";
            ID = 0;
            IsSelected = false;
            DiscountAccount = "";
            IsUpdateCustomer = false;
            IsUpdateItem = false;
            ClassImportType = 0;
            ItemDefaultLine = "";
            AccountDefaultLine = "";
        }

        public static QBCompany GetCompany(int id)
        {
            try
            {
                // The folder and a bare Companies file are created on first use. A first call
                // therefore finds no Company elements and returns a blank company instead of
                // failing.
                if (!Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "QBCompany"))
                {
                    Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "QBCompany");
                }

                string path = AppDomain.CurrentDomain.BaseDirectory + "QBCompany\\" + "QuickBooks.xml";

                if (!System.IO.File.Exists(path))
                {
                    // File.Create makes an empty file, and Close releases its handle at once so
                    // that the writer on the next line can open the same path.
                    System.IO.File.Create(path).Close();
                     
                    XmlTextWriter tw = new XmlTextWriter(path, System.Text.Encoding.UTF8);
                    // Writes the same bare Companies document that GetCompanies, Insert, Update
                    // and UpdateSelected write when the file is missing.
                    tw.WriteStartDocument(true);
                    tw.Formatting = Formatting.Indented;
                    tw.Indentation = 2;
                    tw.WriteStartElement("Companies");                    
                    tw.WriteEndElement();
                    tw.WriteEndDocument();
                    tw.Close();
                }


                XmlDocument objDocument = new XmlDocument();
                objDocument.XmlResolver = null;
                // Load throws if the file exists but is empty or malformed. The catch logs the
                // error and the method returns null.
                objDocument.Load(path);

                // Company elements are collected from the whole document, so matching does not
                // depend on their sitting directly under Companies.
                XmlNodeList oNodeList = objDocument.GetElementsByTagName("Company");
                if (oNodeList != null)
                {
                    // A blank QBCompany is returned when no company matches, so callers get ID 0
                    // rather than null in that case. Null comes back only when the file cannot be
                    // read.
                    QBCompany comp = new QBCompany();
                    for (int i = 0; i < oNodeList.Count; i++)
                    {
                        try
                        {
                            // Only the Company element whose ID text equals the requested id fills
                            // the result; if several match, the last one wins.
                            if (oNodeList[i]["ID"].InnerText != null && oNodeList[i]["ID"].InnerText == id.ToString())
                            {
                                // The ID text has already matched id.ToString(), so this Parse
                                // gives back id. Stored text such as "07" never gets this far for
                                // id 7.
                                comp.ID = oNodeList[i]["ID"] != null ? int.Parse(oNodeList[i]["ID"].InnerText) : 0;
                                // bool.Parse throws on any text other than True or False in some
                                // casing. The outer catch then skips the rest of this element, so
                                // the returned company keeps its ID but has blank settings.
                                comp.IsSelected = oNodeList[i]["IsSelected"] != null ? bool.Parse(oNodeList[i]["IsSelected"].InnerText) : false;
                                comp.Path = oNodeList[i]["Path"] != null ? oNodeList[i]["Path"].InnerText : "";
                                // A company stored without a URL element falls back to the default
                                // service address.
                                comp.URL = oNodeList[i]["URL"] != null ? oNodeList[i]["URL"].InnerText : "https://admin.sync-host.example/api/qbd/v1/";
                                // The Key and Token properties are stored under the element names
                                // User and Pass.
                                comp.Key = oNodeList[i]["User"] != null ? oNodeList[i]["User"].InnerText : "";
                                comp.Token = oNodeList[i]["Pass"] != null ? oNodeList[i]["Pass"].InnerText : "";
                                comp.IncomeAccount = oNodeList[i]["IncomeAccount"] != null ? oNodeList[i]["IncomeAccount"].InnerText : "";
                                comp.COGSAccount = oNodeList[i]["COGSAccount"] != null ? oNodeList[i]["COGSAccount"].InnerText : "";
                                comp.AssetAccount = oNodeList[i]["AssetAccount"] != null ? oNodeList[i]["AssetAccount"].InnerText : "";
                                comp.ServiceExpenseAccount = oNodeList[i]["ServiceExpenseAccount"] != null ? oNodeList[i]["ServiceExpenseAccount"].InnerText : "";
                                comp.ServiceIncomeAccount = oNodeList[i]["ServiceIncomeAccount"] != null ? oNodeList[i]["ServiceIncomeAccount"].InnerText : "";
                                comp.NonInventoryExpAccount = oNodeList[i]["NonInventoryExpAccount"] != null ? oNodeList[i]["NonInventoryExpAccount"].InnerText : "";
                                comp.NonInventoryIncomeAccount = oNodeList[i]["NonInventoryIncomeAccount"] != null ? oNodeList[i]["NonInventoryIncomeAccount"].InnerText : "";
                                comp.Taxable = oNodeList[i]["Taxable"] != null ? oNodeList[i]["Taxable"].InnerText : "";
                                comp.NonTaxable = oNodeList[i]["NonTaxable"] != null ? oNodeList[i]["NonTaxable"].InnerText : "";
                                comp.DiscountAccount = oNodeList[i]["DiscountAccount"] != null ? oNodeList[i]["DiscountAccount"].InnerText : "";
                                // The two flags are parsed after the other required fields. A bad
                                // flag value leaves every field above it filled, but not
                                // IsUpdateCustomer or the settings read below.
                                comp.IsUpdateItem = oNodeList[i]["IsUpdateItem"] != null ? bool.Parse(oNodeList[i]["IsUpdateItem"].InnerText) : false;
                                comp.IsUpdateCustomer = oNodeList[i]["IsUpdateCustomer"] != null ? bool.Parse(oNodeList[i]["IsUpdateCustomer"].InnerText) : false;
                                // These newer settings are read in their own try blocks so that a
                                // missing or bad value leaves its default without dropping the
                                // rest of the company.
                                try
                                {
                                    comp.ARAccount = oNodeList[i]["AccountReceiveable"] != null ? oNodeList[i]["AccountReceiveable"].InnerText : "";
                                }
                                catch
                                {
                                }
                                try
                                {
                                    // int.Parse throws on empty or non-numeric text, which leaves
                                    // ClassImportType at 0. An element written by Insert always
                                    // holds integer text.
                                    comp.ClassImportType = oNodeList[i]["ClassImportType"] != null ? int.Parse(oNodeList[i]["ClassImportType"].InnerText) : 0;
                                }
                                catch
                                {
                                }
                                try
                                {
                                    comp.ItemDefaultLine = oNodeList[i]["ItemDefaultLine"] != null ? oNodeList[i]["ItemDefaultLine"].InnerText : "";
                                }
                                catch
                                {
                                }
                                try
                                {
                                    comp.AccountDefaultLine = oNodeList[i]["AccountDefaultLine"] != null ? oNodeList[i]["AccountDefaultLine"].InnerText : "";
                                }
                                catch
                                {
                                }
                            }
                        }
                        catch
                        {                            
                        }
                    }

                    // A matched company carries its stored ID, so a later Save on it takes the
                    // Update path.
                    return comp;
                }
            }
            catch (Exception ex)
            {
                Log.Add(ex);
            }

            // Reached after a directory, file or parse failure has been logged.
            return null;
        }

        public static List<QBCompany> GetCompanies()
        {
            try
            {
                // The list is built entry by entry. A company that throws part way through is
                // never added, so no half-filled object reaches the caller.
                List<QBCompany> comps = new List<QBCompany>();

                if (!Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "QBCompany"))
                {
                    Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "QBCompany");
                }

                string path = AppDomain.CurrentDomain.BaseDirectory + "QBCompany\\" + "QuickBooks.xml";

                if (!System.IO.File.Exists(path))
                {
                    // File.Create leaves an empty file, and the writer below overwrites it with a
                    // bare Companies root so the Load that follows has a root element to parse.
                    System.IO.File.Create(path).Close();

                    XmlTextWriter tw = new XmlTextWriter(path, System.Text.Encoding.UTF8);
                    tw.WriteStartDocument(true);
                    tw.Formatting = Formatting.Indented;
                    tw.Indentation = 2;
                    tw.WriteStartElement("Companies");
                    tw.WriteEndElement();
                    tw.WriteEndDocument();
                    tw.Close();
                }

                XmlDocument objDocument = new XmlDocument();
                objDocument.XmlResolver = null;
                // An existing empty or malformed file throws here. The catch logs it and an empty
                // list is returned, and MaxID keeps its previous value.
                objDocument.Load(path);

                XmlNodeList oNodeList = objDocument.GetElementsByTagName("Company");
                if (oNodeList != null)
                {
                    // Starts at 0, so a file with no companies resets MaxID to 0 and the first
                    // company inserted afterwards gets ID 1.
                    int maxID = 0;

                    for (int i = 0; i < oNodeList.Count; i++)
                    {
                        // A company entry that fails to parse is left out of the list, and the
                        // loop goes on to the next one.
                        try
                        {
                            QBCompany comp = new QBCompany();
                            // A company with no ID element reads as 0, which Save later treats as
                            // not yet stored.
                            comp.ID = oNodeList[i]["ID"] != null ? int.Parse(oNodeList[i]["ID"].InnerText) : 0;
                            // maxID is raised as soon as the ID parses, before the other fields
                            // are read, so an entry dropped later for a bad flag still counts. For
                            // example, with IDs 3, 7 and 5, maxID ends at 7 even if the company
                            // with ID 7 is dropped.
                            if (comp.ID > maxID)
                            {
                                maxID = comp.ID;
                            }
                            comp.Path = oNodeList[i]["Path"] != null ? oNodeList[i]["Path"].InnerText : "";
                            // This is the same default address as in GetCompany, so a change to it
                            // has to be made in both places.
                            comp.URL = oNodeList[i]["URL"] != null ? oNodeList[i]["URL"].InnerText : "https://admin.sync-host.example/api/qbd/v1/";
                            comp.Key = oNodeList[i]["User"] != null ? oNodeList[i]["User"].InnerText : "";
                            comp.Token = oNodeList[i]["Pass"] != null ? oNodeList[i]["Pass"].InnerText : "";
                            // IsSelected is parsed earlier here than in GetCompany, but a bad
                            // value here drops the whole entry from the list.
                            comp.IsSelected = oNodeList[i]["IsSelected"] != null ? bool.Parse(oNodeList[i]["IsSelected"].InnerText) : false;
                            comp.IncomeAccount = oNodeList[i]["IncomeAccount"] != null ? oNodeList[i]["IncomeAccount"].InnerText : "";
                            comp.COGSAccount = oNodeList[i]["COGSAccount"] != null ? oNodeList[i]["COGSAccount"].InnerText : "";
                            comp.AssetAccount = oNodeList[i]["AssetAccount"] != null ? oNodeList[i]["AssetAccount"].InnerText : "";
                            comp.ServiceExpenseAccount = oNodeList[i]["ServiceExpenseAccount"] != null ? oNodeList[i]["ServiceExpenseAccount"].InnerText : "";
                            comp.ServiceIncomeAccount = oNodeList[i]["ServiceIncomeAccount"] != null ? oNodeList[i]["ServiceIncomeAccount"].InnerText : "";
                            comp.NonInventoryExpAccount = oNodeList[i]["NonInventoryExpAccount"] != null ? oNodeList[i]["NonInventoryExpAccount"].InnerText : "";
                            comp.NonInventoryIncomeAccount = oNodeList[i]["NonInventoryIncomeAccount"] != null ? oNodeList[i]["NonInventoryIncomeAccount"].InnerText : "";
                            comp.Taxable = oNodeList[i]["Taxable"] != null ? oNodeList[i]["Taxable"].InnerText : "";
                            comp.NonTaxable = oNodeList[i]["NonTaxable"] != null ? oNodeList[i]["NonTaxable"].InnerText : "";
                            comp.DiscountAccount = oNodeList[i]["DiscountAccount"] != null ? oNodeList[i]["DiscountAccount"].InnerText : "";
                            try
                            {
                                comp.ARAccount = oNodeList[i]["AccountReceiveable"] != null ? oNodeList[i]["AccountReceiveable"].InnerText : "";
                            }
                            catch
                            {                                
                            }
                            try
                            {
                                comp.ClassImportType = oNodeList[i]["ClassImportType"] != null ? int.Parse(oNodeList[i]["ClassImportType"].InnerText) : 0;
                            }
                            catch
                            {
                            }
                            try
                            {
                                comp.ItemDefaultLine = oNodeList[i]["ItemDefaultLine"] != null ? oNodeList[i]["ItemDefaultLine"].InnerText : "";
                            }
                            catch
                            {
                            }
                            try
                            {
                                comp.AccountDefaultLine = oNodeList[i]["AccountDefaultLine"] != null ? oNodeList[i]["AccountDefaultLine"].InnerText : "";
                            }
                            catch
                            {
                            }
                            // A bad flag value here also drops the entry, even though the optional
                            // fields above were read in their own try blocks.
                            comp.IsUpdateItem = oNodeList[i]["IsUpdateItem"] != null ? bool.Parse(oNodeList[i]["IsUpdateItem"].InnerText) : false;
                            comp.IsUpdateCustomer = oNodeList[i]["IsUpdateCustomer"] != null ? bool.Parse(oNodeList[i]["IsUpdateCustomer"].InnerText) : false;

                            // Entries that reach this line are listed in the order they appear in
                            // the file.
                            comps.Add(comp); 
                        }
                        catch
                        {
                        }
                    }

                    // MaxID is rewritten from the highest ID found in the file on every full read,
                    // so IDs stay above every stored company even after deletes.
                    Settings1.Default.MaxID = maxID;
                    // MaxID is saved through Settings1 because Insert reads only that setting, not
                    // the file, when it picks a new ID.
                    Settings1.Default.Save();

                    return comps;
                }

                Settings1.Default.MaxID = 0;
                Settings1.Default.Save();
            }
            catch (Exception ex)
            {
                Log.Add(ex);
            }
            
            // An empty list, never null, is returned on failure so callers can enumerate the
            // result directly.
            return new List<QBCompany>();
        }

        /// <summary>
        /// Writes every property as its own element, so a company added here already has all the
        /// elements Update expects. The new ID goes only into the file and this object's ID stays
        /// 0, so a second Save on the same object appends another company unless the company is
        /// reloaded first.
        /// </summary>
        private void Insert()
        {
            try
            {
                // The folder and file are created on demand, as in GetCompany, so the first
                // company can be added without any earlier setup.
                if (!Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "QBCompany"))
                {
                    Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "QBCompany");
                }

                string path = AppDomain.CurrentDomain.BaseDirectory + "QBCompany\\" + "QuickBooks.xml";

                if (!System.IO.File.Exists(path))
                {
                    System.IO.File.Create(path).Close();

                    XmlTextWriter tw = new XmlTextWriter(path, System.Text.Encoding.UTF8);
                    tw.WriteStartDocument(true);
                    tw.Formatting = Formatting.Indented;
                    tw.Indentation = 2;
                    tw.WriteStartElement("Companies");
                    tw.WriteEndElement();
                    tw.WriteEndDocument();
                    tw.Close();
                }

                XmlDocument objDocument = new XmlDocument();
                objDocument.XmlResolver = null;
                objDocument.Load(path);

                // Companies is the root written by the creation step above. Any other root makes
                // objRoot null and the append throw, and the catch logs that.
                XmlNode objRoot = objDocument.SelectSingleNode("Companies");
                XmlNode objCompNode = objDocument.CreateNode(XmlNodeType.Element, "Company", null);
                objRoot.AppendChild(objCompNode);

                XmlNode objCompID = objDocument.CreateNode(XmlNodeType.Element, "ID", null);
                // New IDs come from the cached MaxID plus one, so this relies on GetCompanies
                // having refreshed MaxID from the file first; with three companies whose highest
                // ID is 7, the new company gets ID 8.
                objCompID.InnerText = (Settings1.Default.MaxID + 1).ToString();
                objCompNode.AppendChild(objCompID);

                XmlNode objCompPath = objDocument.CreateNode(XmlNodeType.Element, "Path", null);
                // InnerText escapes markup characters, so paths and account names containing & or
                // < are stored as text.
                objCompPath.InnerText = Path;
                objCompNode.AppendChild(objCompPath);

                XmlNode objCompURL = objDocument.CreateNode(XmlNodeType.Element, "URL", null);
                objCompURL.InnerText = URL;
                objCompNode.AppendChild(objCompURL);

                XmlNode objCompUser = objDocument.CreateNode(XmlNodeType.Element, "User", null);
                objCompUser.InnerText = Key;
                objCompNode.AppendChild(objCompUser);

                XmlNode objCompPassword = objDocument.CreateNode(XmlNodeType.Element, "Pass", null);
                objCompPassword.InnerText = Token;
                objCompNode.AppendChild(objCompPassword);

                XmlNode objIncomeAcc = objDocument.CreateNode(XmlNodeType.Element, "IncomeAccount", null);
                objIncomeAcc.InnerText = IncomeAccount;
                objCompNode.AppendChild(objIncomeAcc);

                XmlNode objCOGSAcc = objDocument.CreateNode(XmlNodeType.Element, "COGSAccount", null);
                objCOGSAcc.InnerText = COGSAccount;
                objCompNode.AppendChild(objCOGSAcc);

                XmlNode objAssetAcc = objDocument.CreateNode(XmlNodeType.Element, "AssetAccount", null);
                objAssetAcc.InnerText = AssetAccount;
                objCompNode.AppendChild(objAssetAcc);

                XmlNode objServiceExpAcc = objDocument.CreateNode(XmlNodeType.Element, "ServiceExpenseAccount", null);
                objServiceExpAcc.InnerText = ServiceExpenseAccount;
                objCompNode.AppendChild(objServiceExpAcc);

                XmlNode objServiceIncomeAcc = objDocument.CreateNode(XmlNodeType.Element, "ServiceIncomeAccount", null);
                objServiceIncomeAcc.InnerText = ServiceIncomeAccount;
                objCompNode.AppendChild(objServiceIncomeAcc);

                XmlNode objNonIncomeAcc = objDocument.CreateNode(XmlNodeType.Element, "NonInventoryIncomeAccount", null);
                objNonIncomeAcc.InnerText = NonInventoryIncomeAccount;
                objCompNode.AppendChild(objNonIncomeAcc);

                XmlNode objNonExpAcc = objDocument.CreateNode(XmlNodeType.Element, "NonInventoryExpAccount", null);
                objNonExpAcc.InnerText = NonInventoryExpAccount;
                objCompNode.AppendChild(objNonExpAcc);

                XmlNode objAccountReceiveableAcc = objDocument.CreateNode(XmlNodeType.Element, "AccountReceiveable", null);
                objAccountReceiveableAcc.InnerText = ARAccount;
                objCompNode.AppendChild(objAccountReceiveableAcc);

                XmlNode objTaxable = objDocument.CreateNode(XmlNodeType.Element, "Taxable", null);
                objTaxable.InnerText = Taxable;
                objCompNode.AppendChild(objTaxable);

                XmlNode objNonTaxable = objDocument.CreateNode(XmlNodeType.Element, "NonTaxable", null);
                objNonTaxable.InnerText = NonTaxable;
                objCompNode.AppendChild(objNonTaxable);

                XmlNode objDiscount = objDocument.CreateNode(XmlNodeType.Element, "DiscountAccount", null);
                objDiscount.InnerText = DiscountAccount;
                objCompNode.AppendChild(objDiscount);

                XmlNode objIselected = objDocument.CreateNode(XmlNodeType.Element, "IsSelected", null);
                // bool.ToString gives True or False, which is the form the loaders' bool.Parse
                // reads back.
                objIselected.InnerText = IsSelected.ToString();
                objCompNode.AppendChild(objIselected);

                XmlNode objIUpdatecust = objDocument.CreateNode(XmlNodeType.Element, "IsUpdateCustomer", null);
                objIUpdatecust.InnerText = IsUpdateCustomer.ToString();
                objCompNode.AppendChild(objIUpdatecust);

                XmlNode objIUpdateitem = objDocument.CreateNode(XmlNodeType.Element, "IsUpdateItem", null);
                objIUpdateitem.InnerText = IsUpdateItem.ToString();
                objCompNode.AppendChild(objIUpdateitem);

                XmlNode objClassType = objDocument.CreateNode(XmlNodeType.Element, "ClassImportType", null);
                // Written as plain integer text, the form the loaders' int.Parse expects.
                objClassType.InnerText = ClassImportType.ToString();
                objCompNode.AppendChild(objClassType);

                XmlNode objItemDefaultLine = objDocument.CreateNode(XmlNodeType.Element, "ItemDefaultLine", null);
                objItemDefaultLine.InnerText = ItemDefaultLine;
                objCompNode.AppendChild(objItemDefaultLine);

                XmlNode objAccountDefaultLine = objDocument.CreateNode(XmlNodeType.Element, "AccountDefaultLine", null);
                objAccountDefaultLine.InnerText = AccountDefaultLine;
                objCompNode.AppendChild(objAccountDefaultLine);

                // The whole document is written back, including every other company.
                objDocument.Save(path);

                // The cached MaxID is raised only after the file is saved, so if the save throws,
                // the next insert tries the same ID again.
                Settings1.Default.MaxID = Settings1.Default.MaxID + 1;
                Settings1.Default.Save();
            }
            catch (Exception ex)
            {
                Log.Add(ex);
            }
        }

        /// <summary>
        /// Finds the Company element whose ID text equals this.ID and overwrites its elements with
        /// this object's properties. It first adds any optional elements that the stored node
        /// lacks.
        /// </summary>
        private void Update()
        {
            try
            {
                if (!Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "QBCompany"))
                {
                    Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "QBCompany");
                }

                string path = AppDomain.CurrentDomain.BaseDirectory + "QBCompany\\" + "QuickBooks.xml";
                if (!System.IO.File.Exists(path))
                {
                    System.IO.File.Create(path).Close();

                    XmlTextWriter tw = new XmlTextWriter(path, System.Text.Encoding.UTF8);
                    tw.WriteStartDocument(true);
                    tw.Formatting = Formatting.Indented;
                    tw.Indentation = 2;
                    tw.WriteStartElement("Companies");
                    tw.WriteEndElement();
                    tw.WriteEndDocument();
                    tw.Close();
                }

                XmlDocument objDocument = new XmlDocument();
                objDocument.XmlResolver = null;
                objDocument.Load(path);

                // Only direct children of the Companies root are checked here, while the loaders
                // search the whole document.
                XmlNode dom = objDocument.SelectSingleNode("Companies");
                foreach (XmlNode node in dom)
                {
                    XmlNode objCompID = node.SelectSingleNode("ID");
                    // IDs are matched as text, so the stored ID must be the plain integer form
                    // written by Insert; padded text such as "07" never matches 7.
                    if (objCompID != null && objCompID.InnerText == ID.ToString())
                    {
                        XmlNode objCompPath = node.SelectSingleNode("Path");

                        // Older files may lack the URL element, so it is added to the company node
                        // here before the value is written.
                        XmlNode objCompURL = null;
                        // for update purpose
                        try 
                        {
                            objCompURL = node.SelectSingleNode("URL");
                            if (objCompURL == null)
                            {
                                objCompURL = objDocument.CreateNode(XmlNodeType.Element, "URL", null);
                                // The new URL element goes at the end of the company node. The
                                // loaders read elements by name, so its position does not matter.
                                node.AppendChild(objCompURL);
                            }
                        }
                        catch 
                        {
                            objCompURL = objDocument.CreateNode(XmlNodeType.Element, "URL", null);
                            node.AppendChild(objCompURL);
                        }

                        XmlNode objCompUser = node.SelectSingleNode("User");
                        XmlNode objCompPassword = node.SelectSingleNode("Pass");
                        XmlNode objIncomeAcc = node.SelectSingleNode("IncomeAccount");
                        XmlNode objCOGSAcc = node.SelectSingleNode("COGSAccount");
                        XmlNode objAssetAcc = node.SelectSingleNode("AssetAccount");
                        XmlNode objServiceExpenseAcc = node.SelectSingleNode("ServiceExpenseAccount");
                        XmlNode objServiceIncomeAcc = node.SelectSingleNode("ServiceIncomeAccount");
                        XmlNode objNonExpAcc = node.SelectSingleNode("NonInventoryExpAccount");
                        XmlNode objNonIncomeAcc = node.SelectSingleNode("NonInventoryIncomeAccount");
                        XmlNode objARAcc = node.SelectSingleNode("AccountReceiveable");
                        // AccountReceiveable and the elements after it may be missing from files
                        // written before those settings existed, so each one is created when
                        // absent. Path, User, Pass, the account elements, Taxable, NonTaxable and
                        // IsSelected are not created and must already be present.
                        try 
                        {
                            if (objARAcc == null)
                            {
                                objARAcc = objDocument.CreateNode(XmlNodeType.Element, "AccountReceiveable", null);
                                node.AppendChild(objARAcc);
                            }
                        }
                        catch
                        {
                        }
                        XmlNode objTaxable = node.SelectSingleNode("Taxable");
                        XmlNode objNonTaxable = node.SelectSingleNode("NonTaxable");
                        XmlNode objDiscountAcc = node.SelectSingleNode("DiscountAccount");
                        try 
                        {
                            if (objDiscountAcc == null)
                            {
                                objDiscountAcc = objDocument.CreateNode(XmlNodeType.Element, "DiscountAccount", null);
                                node.AppendChild(objDiscountAcc);
                            }
                        }
                        catch
                        {
                        }
                        XmlNode objIselected = node.SelectSingleNode("IsSelected");
                        XmlNode objIUpdatecust = node.SelectSingleNode("IsUpdateCustomer");
                        try
                        {
                            if (objIUpdatecust == null)
                            {
                                objIUpdatecust = objDocument.CreateNode(XmlNodeType.Element, "IsUpdateCustomer", null);
                                node.AppendChild(objIUpdatecust);
                            }
                        }
                        catch
                        {
                        }
                        XmlNode objIUpdateItem = node.SelectSingleNode("IsUpdateItem");
                        try
                        {
                            if (objIUpdateItem == null)
                            {
                                objIUpdateItem = objDocument.CreateNode(XmlNodeType.Element, "IsUpdateItem", null);
                                node.AppendChild(objIUpdateItem);
                            }
                        }
                        catch
                        {
                        }
                        XmlNode objClassType = node.SelectSingleNode("ClassImportType");
                        try
                        {
                            if (objClassType == null)
                            {
                                objClassType = objDocument.CreateNode(XmlNodeType.Element, "ClassImportType", null);
                                node.AppendChild(objClassType);
                            }
                        }
                        catch
                        {
                        }
                        XmlNode objItemDefaultLine = node.SelectSingleNode("ItemDefaultLine");
                        try
                        {
                            if (objItemDefaultLine == null)
                            {
                                objItemDefaultLine = objDocument.CreateNode(XmlNodeType.Element, "ItemDefaultLine", null);
                                node.AppendChild(objItemDefaultLine);
                            }
                        }
                        catch
                        {
                        }
                        XmlNode objAccountDefaultLine = node.SelectSingleNode("AccountDefaultLine");
                        try
                        {
                            if (objAccountDefaultLine == null)
                            {
                                objAccountDefaultLine = objDocument.CreateNode(XmlNodeType.Element, "AccountDefaultLine", null);
                                node.AppendChild(objAccountDefaultLine);
                            }
                        }
                        catch
                        {
                        }
                        // Every value is written only after all elements are found or created, so
                        // a company node ends up holding every current setting.
                        objCompID.InnerText = ID.ToString();
                        // If Path, User, Pass, any account element, Taxable, NonTaxable or
                        // IsSelected is missing, one of the assignments from here on throws on a
                        // null node. The catch logs it and skips the Save below, so nothing is
                        // written to disk.
                        objCompPath.InnerText = Path;
                        objCompURL.InnerText = URL;
                        objCompUser.InnerText = Key;
                        objCompPassword.InnerText = Token;
                        objIncomeAcc.InnerText = IncomeAccount;
                        objCOGSAcc.InnerText = COGSAccount;
                        objAssetAcc.InnerText = AssetAccount;
                        objServiceExpenseAcc.InnerText = ServiceExpenseAccount;
                        objServiceIncomeAcc.InnerText = ServiceIncomeAccount;
                        objNonExpAcc.InnerText = NonInventoryExpAccount;
                        objNonIncomeAcc.InnerText = NonInventoryIncomeAccount;
                        objARAcc.InnerText = ARAccount;
                        objIselected.InnerText = IsSelected.ToString();
                        objIUpdatecust.InnerText = IsUpdateCustomer.ToString();
                        objIUpdateItem.InnerText = IsUpdateItem.ToString();
                        objTaxable.InnerText = Taxable;
                        objNonTaxable.InnerText = NonTaxable;
                        objDiscountAcc.InnerText = DiscountAccount;
                        objClassType.InnerText = ClassImportType.ToString();
                        // These two lines call ToString, so they throw if the property was set to
                        // null. The constructor starts both empty.
                        objItemDefaultLine.InnerText = ItemDefaultLine.ToString();
                        objAccountDefaultLine.InnerText = AccountDefaultLine.ToString();

                        // The loop stops after the first match, so a repeated ID leaves any later
                        // company with that ID untouched.
                        break;
                    }
                }

                // The file is saved even when no company matches the ID, leaving the content
                // unchanged.
                objDocument.Save(path);
            }
            catch (Exception ex)
            {
                Log.Add(ex);
            }
        }

        public void Save()
        {
            // A company with ID 0, the constructor default, has never been stored, so it is
            // inserted; any positive ID is updated in place.
            if (ID > 0)
            {
                // Any positive ID, including one read through GetCompany or GetCompanies, updates
                // the stored entry. A negative ID takes the Insert path just as 0 does.
                Update();
            }
            else
            {
                Insert();
            }
        }

        /// <summary>
        /// Rewrites only the IsSelected flag of the matching company and leaves its other settings
        /// as they are.
        /// </summary>
        public void UpdateSelected()
        {
            try
            {
                // Like Update, this creates the folder and a bare file when they are absent.
                // Against such a file no company matches and the empty document is saved.
                if (!Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "QBCompany"))
                {
                    Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "QBCompany");
                }

                string path = AppDomain.CurrentDomain.BaseDirectory + "QBCompany\\" + "QuickBooks.xml";
                if (!System.IO.File.Exists(path))
                {
                    System.IO.File.Create(path).Close();

                    XmlTextWriter tw = new XmlTextWriter(path, System.Text.Encoding.UTF8);
                    tw.WriteStartDocument(true);
                    tw.Formatting = Formatting.Indented;
                    tw.Indentation = 2;
                    tw.WriteStartElement("Companies");
                    tw.WriteEndElement();
                    tw.WriteEndDocument();
                    tw.Close();
                }

                XmlDocument objDocument = new XmlDocument();
                objDocument.XmlResolver = null;
                objDocument.Load(path);

                XmlNode dom = objDocument.SelectSingleNode("Companies");
                foreach (XmlNode node in dom)
                {
                    XmlNode objCompID = node.SelectSingleNode("ID");
                    if (objCompID != null && objCompID.InnerText == ID.ToString())
                    {
                        // The company node must already have an IsSelected element.
                        XmlNode objIselected = node.SelectSingleNode("IsSelected");

                        // A company node without IsSelected leaves objIselected null, so this line
                        // throws. The catch logs it and the file is not saved.
                        objIselected.InnerText = IsSelected.ToString();

                        // Only the first company with this ID changes. The IsSelected values of
                        // other companies are not touched here.
                        break;
                    }
                }

                objDocument.Save(path);
            }
            catch (Exception ex)
            {
                Log.Add(ex);
            }
        }

        /// <summary>
        /// Removes the first company with this ID. The loop breaks right after RemoveChild, so the
        /// node list is not enumerated again after being changed.
        /// </summary>
        public static void Delete(int id)
        {
            try
            {
                // Unlike the other company methods, Delete does not create the folder or the file.
                // If either is missing, Load throws and the error is only logged.
                string path = AppDomain.CurrentDomain.BaseDirectory + "QBCompany\\" + "QuickBooks.xml";
                XmlDocument objDocument = new XmlDocument();
                objDocument.XmlResolver = null;
                objDocument.Load(path);

                XmlNode dom = objDocument.SelectSingleNode("Companies");
                foreach (XmlNode node in dom)
                {
                    XmlNode objCompID = node.SelectSingleNode("ID");
                    // The id is compared as text with the stored ID element, the same way Update
                    // and UpdateSelected match.
                    if (objCompID != null && objCompID.InnerText == id.ToString())
                    {
                        dom.RemoveChild(node);

                        break;
                    }
                }

                // Deleting does not lower MaxID right away. For example, after deleting the
                // company with the highest ID 8, the next GetCompanies sets MaxID to 7, and the
                // next Insert hands out 8 again.
                objDocument.Save(path);
            }
            catch (Exception ex)
            {
                Log.Add(ex);
            }
        }
    }
}
