namespace SydaTia.Game
{
    /// <summary>
    /// The game's panel ids. Values start at 100, clear of the framework's EngineUI ids. A panel
    /// opened under one name and closed under another has both names on one value.
    /// </summary>
    public enum UIID
    {
        MainPanel = 100,
        TopPanal,
        MainTopPanel,
        MainTopState,
        Mask,
        OncePanel,
        ShopPanel,
        TalentPanel,
        ShipListPanel,
        QuickOperationPanel,
        PlayerUpLvPanel,
        ShipFirstMergePanel,
        ShipTipsPanel,
        OfflineEarnPanel,
        PlaySeaMonsterPanel,
        ADUIPanel,
        TreasureBoxRewardPanel,
        RandomUpPanel,
        WorldUnlockPanel,
        HarborIntro,
        VacantIslandPanel,
        UIClipPanel,
        GuideWordsPanel,
        GuideSpineHandPanel,
        PlayerInfoPanel,
        RatePanel,

        PopEarnPanel = OfflineEarnPanel,
        UnlockHarborPanel = HarborIntro,
        HarborUnlockedInfoPanel = VacantIslandPanel,
        HarborUnlockedCompletePanel = WorldUnlockPanel,
    }
}
