/*
 * Sets up table loading for the game. InitPreLoadTableMetaData assigns the list of table
 * descriptors to TableConfig.preLoadTableArray. OnTableLoadFinish builds the const table arrays
 * from ConstType and logs that loading is done.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class TableModule : AbstractTableModule
    {
        protected override void OnTableLoadFinish()
        {
            // Runs in the finish hook, after the preloaded tables, TDConstTable among them, have
            // been handed to the loader.
            TDConstTable.InitArrays(typeof(ConstType));
            Log.i("Load table finished");
        }

        protected override void InitPreLoadTableMetaData()
        {
            // Each entry is a table's metadata object, such as TDGlobalConfigTable's, which
            // carries that table's Parse callback.
            TableConfig.preLoadTableArray = new TDTableMetaData[] {
                TDConstTable.metaData,
                TDLanguageTable.GetLanguageMetaData(),
                //新手引导表
                TDGuideTable.metaData,
                TDGuideStepTable.metaData,

                TDSocialAdapterTable.metaData,

                TDAdConfigTable.metaData,
                TDAdPlacementTable.metaData,
                TDAppConfigTable.metaData,

                TDRemoteConfigTable.metaData,
                TDPurchaseTable.metaData,
                TDGlobalConfigTable.metaData,
                TDHarborTable.metaData,
                TDLevelTable.metaData,
                TDShipTable.metaData,
                TDTalentTable.metaData,
                TDMonsterTable.metaData,
                TDShopItemTable.metaData,
                TDUIStyleTable.metaData,
                TDTreasureBoxConfigTable.metaData,
            };
        }
    }
}
