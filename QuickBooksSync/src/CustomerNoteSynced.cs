using System.Collections;

namespace QuickBooksSync
{
    /// <summary>
    /// One uploaded customer note and the text it had, stored as a CustomerNote element in
    /// CustomerNoteSynced.xml under the program folder.
    /// </summary>
    public class CustomerNoteSynced
    {
        public string QBID { get; set; }
        public string Notes { get; set; }

        public CustomerNoteSynced()
        {
            QBID = "";
            Notes = "";
        }

        /// <summary>
        /// Returns the uploaded notes keyed by QBID; null when the file cannot be read.
        /// </summary>
        public static Hashtable GetQBCustomerNotesSynced()
        {
            return SyncedFile.Load("CustomerNoteSynced.xml", "CustomerNote", "Notes",
                (qbid, value) => new CustomerNoteSynced { QBID = qbid, Notes = value });
        }

        /// <summary>
        /// Updates the Notes of the entry with the same QBID, or appends a new entry.
        /// </summary>
        public static void Save(CustomerNoteSynced NoteSync)
        {
            SyncedFile.Save("CustomerNoteSynced.xml", "CustomerNotes", "CustomerNote", NoteSync.QBID, "Notes", NoteSync.Notes);
        }
    }
}
