namespace QuickBooksSync
{
    /// <summary>
    /// Values of QBCompany.ClassImportType, the index of the company dialog's class choice; 0 means
    /// classes are off.
    /// </summary>
    public static class QBClassImportType
    {
        public const int importLevelCompany = 1;
        public const int importLevelItem = 2;
    }
}
