namespace Ixberex
{
    /// <summary>
    /// The tables the table module loads at startup, set by its InitPreLoadTableMetaData.
    /// </summary>
    public static class TableConfig
    {
        private static TDTableMetaData[] m_PreLoadTableArray;

        public static TDTableMetaData[] preLoadTableArray
        {
            get { return m_PreLoadTableArray; }
            set { m_PreLoadTableArray = value; }
        }
    }
}
