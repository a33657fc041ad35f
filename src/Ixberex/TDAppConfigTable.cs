namespace Ixberex
{
    /// <summary>
    /// App settings. No code reads a row, so the parse reads nothing.
    /// </summary>
    public static class TDAppConfigTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "AppConfig");

        public static TDTableMetaData metaData
        {
            get { return m_MetaData; }
        }

        public static void Parse(byte[] fileData)
        {
            Log.i("Parse Success TDAppConfig");
        }
    }
}
