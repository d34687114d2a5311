using System;
using System.Collections;
using System.IO;
using System.Xml;
using Logs;

namespace QuickBooksSync
{
    /// <summary>
    /// One synced item, stored as an Item element in ItemSynced.xml under the program folder.
    /// </summary>
    public class QBItemSynced
    {
        public string QBID { get; set; }
        public string SyncedDate { get; set; }

        public QBItemSynced()
        {
            QBID = "";
            SyncedDate = "";
        }

        /// <summary>
        /// Returns the synced items keyed by QBID; null when the file cannot be read.
        /// </summary>
        public static Hashtable GetQBItemSynced()
        {
            return SyncedFile.Load("ItemSynced.xml", "Item", "SyncedDate",
                (qbid, value) => new QBItemSynced { QBID = qbid, SyncedDate = value });
        }

        /// <summary>
        /// Updates the SyncedDate of the item with the same QBID, or appends a new entry.
        /// </summary>
        public static void Save(QBItemSynced ItemSync)
        {
            SyncedFile.Save("ItemSynced.xml", "Items", "Item", ItemSync.QBID, "SyncedDate", ItemSync.SyncedDate);
        }
    }

    /// <summary>
    /// Reads and writes the small sync records kept in the program's QBCompany folder: a root
    /// element holding entries, each with a QBID and one value element.
    /// </summary>
    internal static class SyncedFile
    {
        private static string GetPath(string fileName)
        {
            return AppDomain.CurrentDomain.BaseDirectory + "QBCompany\\" + fileName;
        }

        /// <summary>
        /// Returns create(QBID, value) for every entry, keyed by QBID; a later entry with the same
        /// QBID wins. A missing file gives an empty table, an unreadable one null.
        /// </summary>
        public static Hashtable Load(string fileName, string entryName, string fieldName, Func<string, string, object> create)
        {
            try
            {
                Hashtable entries = new Hashtable();
                string path = GetPath(fileName);
                if (!File.Exists(path))
                    return entries;

                XmlDocument objDocument = new XmlDocument();
                objDocument.XmlResolver = null;
                objDocument.Load(path);

                foreach (XmlNode node in objDocument.DocumentElement.ChildNodes)
                {
                    if (node.Name == entryName && node["QBID"] != null)
                    {
                        string qbid = node["QBID"].InnerText;
                        entries[qbid] = create(qbid, node[fieldName] != null ? node[fieldName].InnerText : "");
                    }
                }

                return entries;
            }
            catch (Exception ex)
            {
                Log.Add(ex);
            }

            return null;
        }

        /// <summary>
        /// Sets the value of the entry with this QBID, or appends a new entry when none matches. A
        /// missing file is created with its root element.
        /// </summary>
        public static void Save(string fileName, string rootName, string entryName, string qbid, string fieldName, string value)
        {
            try
            {
                string path = GetPath(fileName);

                XmlDocument objDocument = new XmlDocument();
                objDocument.XmlResolver = null;
                if (File.Exists(path))
                {
                    objDocument.Load(path);
                }
                else
                {
                    objDocument.AppendChild(objDocument.CreateXmlDeclaration("1.0", "utf-8", null));
                    objDocument.AppendChild(objDocument.CreateElement(rootName));
                }

                XmlElement entry = null;
                foreach (XmlNode node in objDocument.DocumentElement.ChildNodes)
                {
                    if (node.Name == entryName && node["QBID"] != null && node["QBID"].InnerText == qbid)
                    {
                        entry = (XmlElement)node;
                        break;
                    }
                }

                if (entry == null)
                {
                    entry = objDocument.CreateElement(entryName);
                    entry.AppendChild(objDocument.CreateElement("QBID")).InnerText = qbid;
                    objDocument.DocumentElement.AppendChild(entry);
                }

                if (entry[fieldName] == null)
                    entry.AppendChild(objDocument.CreateElement(fieldName));
                entry[fieldName].InnerText = value;

                objDocument.Save(path);
            }
            catch (Exception ex)
            {
                Log.Add(ex);
            }
        }
    }
}
