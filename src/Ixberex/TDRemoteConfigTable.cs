namespace Ixberex
{
    /// <summary>
    /// Remote config defaults. No code reads a row, so the parse reads nothing.
    /// </summary>
    public static class TDRemoteConfigTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "RemoteConfig");

        public static TDTableMetaData metaData
        {
            get { return m_MetaData; }
        }

        public static void Parse(byte[] fileData)
        {
            Log.i("Parse Success TDRemoteConfig");
        }
    }
}
