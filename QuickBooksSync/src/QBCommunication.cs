using System;
using QBFC13Lib;

namespace QBHelpers
{
    /// <summary>
    /// Holds the one QuickBooks session shared by the program and the qbXML version its requests
    /// are built with.
    /// </summary>
    public static class QBCommunication
    {
        public static QBFC13Lib.QBSessionManager QBSessionManager { get; set; }
        public static short QBXmlMajorVersion;
        public static short QBXmlMinorVersion;

        /// <summary>
        /// Sets the request version from the one QbXml.Api.Init just read, capped at max.
        /// </summary>
        public static void CreateInstance(short max)
        {
            QBXmlMajorVersion = Math.Min(QbXml.Api.MajorVersion, max);
            QBXmlMinorVersion = 0;
        }

        /// <summary>
        /// Connects to the local host and opens a session on the company file it already has open.
        /// </summary>
        public static void InitManager(string appName)
        {
            QBSessionManager = new QBSessionManagerClass();
            QBSessionManager.OpenConnection2("{00000000-0000-0000-0000-000000000000}", appName, ENConnectionType.ctLocalQBD);
            QBSessionManager.BeginSession("", ENOpenMode.omDontCare);
        }

        /// <summary>
        /// Drops the manager; the caller has already closed its connection.
        /// </summary>
        public static void ReleaseManager()
        {
            QBSessionManager = null;
        }
    }
}
