/*
 * Exposes typed user-scoped settings through one shared synchronized instance, so every form and
 * worker reads and writes the same in-memory values. Each property reads and writes the base
 * indexer under its own property name, and its DefaultSettingValue attribute supplies the value
 * returned before anything is stored. Changes stay in memory until Save on the base class writes
 * them out.
 */
using System;
using System.Configuration;

namespace QuickBooksSync
{
    /// <summary>
    /// The user's auto-sync schedule, auto start, last export date and last company ID, kept in
    /// the user's settings file.
    /// </summary>
    internal sealed class Settings1 : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that calls from different threads are serialized,
        /// such as the sync worker reading QBLastExportDate.
        /// </summary>
        private static Settings1 defaultInstance = (Settings1)Synchronized(new Settings1());

        public static Settings1 Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool AutoStart
        {
            get { return (bool)this["AutoStart"]; }
            set { this["AutoStart"] = value; }
        }

        /// <summary>
        /// The schedule parts are kept as text and are empty until set, so readers must parse them
        /// and handle the empty case.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string TimeEvery
        {
            get { return (string)this["TimeEvery"]; }
            set { this["TimeEvery"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string TimeHour
        {
            get { return (string)this["TimeHour"]; }
            set { this["TimeHour"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string TimeMinute
        {
            get { return (string)this["TimeMinute"]; }
            set { this["TimeMinute"] = value; }
        }

        /// <summary>
        /// Until a value is stored this reads as DateTime.MinValue, which is the date
        /// dlgSyncProgessnew passes to SyncData.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0001-01-01T00:00:00")]
        public DateTime QBLastExportDate
        {
            get { return (DateTime)this["QBLastExportDate"]; }
            set { this["QBLastExportDate"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int MaxID
        {
            get { return (int)this["MaxID"]; }
            set { this["MaxID"] = value; }
        }
    }
}
