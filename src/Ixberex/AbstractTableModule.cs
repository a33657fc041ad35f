using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// A module that loads the tables listed in TableConfig.preLoadTableArray when it is added.
    /// Each table's file is read from Resources and its bytes handed to the table's parser. All
    /// tables load at once, so isTableLoadFinish is already true when AddCom returns.
    /// </summary>
    public abstract class AbstractTableModule : AbstractModule
    {
        private bool m_IsTableLoadFinish;

        public bool isTableLoadFinish
        {
            get { return m_IsTableLoadFinish; }
        }

        #region Module
        protected override void OnComAwake()
        {
            base.OnComAwake();
            InitPreLoadTableMetaData();

            TDTableMetaData[] tables = TableConfig.preLoadTableArray;
            for (int i = 0; i < tables.Length; i++)
            {
                LoadTable(tables[i]);
            }

            m_IsTableLoadFinish = true;
            OnTableLoadFinish();
        }
        #endregion

        /// <summary>
        /// Fills TableConfig.preLoadTableArray with the tables to load.
        /// </summary>
        protected abstract void InitPreLoadTableMetaData();

        /// <summary>
        /// Runs once, after every listed table has been parsed.
        /// </summary>
        protected abstract void OnTableLoadFinish();

        private void LoadTable(TDTableMetaData metaData)
        {
            TextAsset textAsset = Resources.Load(metaData.tableName, typeof(TextAsset)) as TextAsset;
            byte[] fileData = textAsset.bytes;
            metaData.onParse(fileData);
            Log.i(string.Format("Table {0} loaded: {1} rows", metaData.tableName, new DataStreamReader(fileData).GetRowCount()));
        }
    }
}
