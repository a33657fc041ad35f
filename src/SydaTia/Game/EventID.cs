namespace SydaTia.Game
{
    /// <summary>
    /// The game's event ids on the shared EventSystem. Values start at 1001 so they never meet
    /// the framework's EngineEventID values on the same bus. Guide data names events by member
    /// name, so the names must stay as they are.
    /// </summary>
    public enum EventID
    {
        OnAddDiamondCount = 1001,
        OnAddExp,
        OnAddGoldCount,
        OnAddTPCount,
        OnAddTalentLevel,
        OnAllHarborInThisWorldUnlocked,
        OnBeginMoveShipIcon,
        OnBoostTimeZero,
        OnBtnMaskClick,
        OnBuyIncomeTimeUpdate,
        OnCameraZoomIn,
        OnCameraZoomOut,
        OnDragShipFromMergeContainerToAnother,
        OnDragShipFromWorldToMergeContainer,
        OnEndMoveShipIcon,
        OnHarborUnlockTipInstantiated,
        OnHarborUnlocked,
        OnMergeShip,
        OnMonsterKilled,
        OnMonsterLeave,
        OnMonsterSpawned,
        OnMonsterTimePanelOpen,
        OnNewShipBought,
        OnNewShipUnlockedPanelClosed,
        OnNewShipUnlockedPanelClosedAgain,
        OnNewShipUnlockedPanelOpen,
        OnNewWorldUnlocked,
        OnNoPanelAboveMainPanel,
        OnOpenAtkSeaMonsterPanel,
        OnRemoveShipFromMergeContainer,
        OnRemoveShipFromWorld,
        OnRotateToTargetPos,
        OnShipAttackedByMonster,
        OnShipBeRecycled,
        OnShipReachHarbor,
        OnShowGuideBtn,
        OnSpawnShipInWorld,
        OnSpeedX2TimeAdd,
        OnStartAtkMonster,
        OnTalentUnlocked,
        OnTreasureBoxCollected,
        OnUnlockWorldBtnPop,
        OnWatchingAD,
        OnWorldInstantiated,
        OnWorldLoaded,
        PlayerUpgrade,

        // One event under two names: senders use the first name, listeners the second.
        /// <summary>BoostPanel sends OnSpeedX2TimeAdd when a boost starts; ships show the wind.</summary>
        OnSuperBoostActived = OnSpeedX2TimeAdd,
        /// <summary>PlayerInfoData sends OnBoostTimeZero when the boost runs out; ships drop the wind.</summary>
        OnSuperBoostDeactived = OnBoostTimeZero,
        /// <summary>A killed monster ends the attack; its trapped ship moves again.</summary>
        OnMonsterAttackFinish = OnMonsterKilled,
        /// <summary>A monster that leaves disappears; its trapped ship moves again.</summary>
        OnMonsterDisappear = OnMonsterLeave,
        /// <summary>The side button's attack reaches the monster as a hit.</summary>
        OnMonsterBeAttacked = OnStartAtkMonster,
    }
}
