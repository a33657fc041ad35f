namespace Ixberex
{
    /// <summary>
    /// Describes one table file: the name it is loaded by and the parser that takes its bytes.
    /// </summary>
    public class TDTableMetaData
    {
        private DTableOnParse m_OnParse;
        private string m_TableName;

        public TDTableMetaData(DTableOnParse onParse, string tableName)
        {
            m_OnParse = onParse;
            m_TableName = tableName;
        }

        /// <summary>
        /// The resource name of the file, "Ship" for Resources/Ship.txt.
        /// </summary>
        public string tableName
        {
            get { return m_TableName; }
        }

        public DTableOnParse onParse
        {
            get { return m_OnParse; }
        }
    }
}
