/*
 * Builds a per-world list of purchasable ships and works out each one's price, unlock state and
 * button mode. It handles gold, diamond and rewarded-ad purchases. Each item reads its bought
 * count and the unlocked maximum ship id live from the game data, so prices and states follow the
 * save data without being rebuilt. A purchase first looks for a free parking slot. It then sends
 * the currency change and a ship-bought event, with the target container index, through the game
 * data manager. Two timer-reset flags rate-limit the free-upgrade offer and the lucky-ad pick.
 */
using Ixberex; 
using UnityEngine; 
using System.Collections.Generic; 
using System; 
using SydaTia.Game;

public class BuyShipDataHandler : TMonoSingleton<BuyShipDataHandler>
{
    /// <summary>
    /// Wraps one ship table row and derives everything the shop row shows from it. Only the list
    /// index and two cached switches are held locally; everything else is read on demand.
    /// </summary>
    [Serializable]
    public class BuyShipItem
    {
        int m_InNextWorld;
        TDShip m_ShipData;
        int m_UIItemIndex;
        int m_GoldIncreaseChange;

        public BuyShipItem(TDShip shipTableData)
        {
            ShipData = shipTableData;
        }

        public int UIItemIndex
        {
            get
            {
                return m_UIItemIndex;
            }
            set
            {
                m_UIItemIndex = value;
            }
        }

        /// <summary>
        /// The value is used as an index into costGoldArray. Once this ship's second listed world
        /// matches the current world, the cached value becomes 1 and stays 1 for the life of this
        /// item, even if the world later changes.
        /// </summary>
        public EInt InNextWorld
        {
            get
            {
                if (ShipData.existWorldArray[1] == BuyShipDataHandler.S.CurrentWorldIndex)
                {
                    m_InNextWorld = 1;
                }
                return m_InNextWorld;
            }
        }

        public TDShip ShipData
        {
            set
            {
                m_ShipData = value;
            }
            get
            {
                return m_ShipData;
            }
        }

        public long GoldCost
        {
            get
            {  
                // After the bought count passes countThreshold, the growth factor switches from
                // costIncreaseFactorArray[0] to [1]. The switch is permanent for this item because
                // nothing sets it back to 0.
                if (ShipData.countThreshold < BoughtCount && GoldIncreaseChange != 1)
                {
                    Log.w("金币增长改变");
                    GoldIncreaseChange = 1;
                }     

                // The price grows geometrically with purchases: base 100, factor 1.1 and 2 bought
                // gives 100 * 1.21 = 121. The float result is truncated when cast to long.
                return (long)(ShipData.costGoldArray[InNextWorld] * Mathf.Pow(ShipData.costIncreaseFactorArray[GoldIncreaseChange], BoughtCount));
            }
        }

        public int DiamondCost
        {
            get
            {
                return ShipData.costDiamond;
            }
        }

        public EInt BoughtCount
        {
            get
            {
                int count = 0;
                ShipBoughtData boughtData = GameDataMgr.S.GetShipBoughtData();
                // Ships above the highest unlocked id are never looked up and count as 0 bought. A
                // missing record for an unlocked ship also yields 0.
                if (boughtData.GetUnlockedShipIdInWorld() >= ShipData.shipID)
                {
                    var boughtItem = boughtData.GetShipBoughtByGoldData(BuyShipDataHandler.S.CurrentWorldIndex, ShipData.shipID);
                    if (boughtItem == null)
                    {
                        Log.w("bought data null");
                        return 0;
                    }
                    count = (int)boughtItem.shipBoughtCount;
                }
                return count;
            }
        }

        public EInt ID
        {
            get
            {
                return ShipData.shipID;
            }
        }

        public bool LightIcon
        {
            get
            {
                return BuyShipDataHandler.S.MaxUnlockedBoughtShipId >= ShipData.shipID;
            }
        }

        public int GoldIncreaseChange
        {
            get
            {
                return m_GoldIncreaseChange;
            }
            set
            {
                m_GoldIncreaseChange = value;
            }
        }

        public ButtonType GetButtonType
        {
            get
            {
                // The checks run in priority order. The world's first ship is always gold-buyable;
                // then reaching buyUnlock gives gold. Otherwise, reaching diamondUnlockArray[0] or
                // being flagged for the next world gives diamond. Anything else is locked.
                if (ShipData.shipID == TDShipTable.GetFirstShipIdInWorld(BuyShipDataHandler.S.CurrentWorldIndex))
                {
                    return ButtonType.Gold;
                }
                if (BuyShipDataHandler.S.MaxUnlockedBoughtShipId >= ShipData.buyUnlock)
                {
                    return ButtonType.Gold;
                }
                //钻石解锁
                else if (BuyShipDataHandler.S.MaxUnlockedBoughtShipId >= ShipData.diamondUnlockArray[0] || InNextWorld == 1)
                {
                    return ButtonType.Diamond;
                }
                return ButtonType.Locked;
            }
        }

    }

    public List<BuyShipItem> shipItemList;
    private int m_LastGoldBuyID = -1;
    private int m_AdShipId;
    private int ShipId;
    private bool m_CanFreeUp = true;
    private bool m_CanAdBuy = true;

    public int CanGoldBuyMaxId
    {
        get
        {
            // Gold buying stays four levels behind the best unlocked ship. Max 1010 gives 1006,
            // but max 1003 in a world starting at 1001 gives 999, which is clamped up to 1001.
            int id = MaxUnlockedBoughtShipId - 4;

            if (id < TDShipTable.GetFirstShipIdInWorld(CurrentWorldIndex))
            {
                id = TDShipTable.GetFirstShipIdInWorld(CurrentWorldIndex);
            }

            return id;
        }
    }

    public bool IsAdReady
    {
        get
        {
            bool isFinishGuide = Ixberex.TMonoSingleton<GuideMgr>.S.IsGuideFinish(2);

            // Until guide step 2 is finished, ads are reported as ready, so the guide flow can
            // offer ad features whatever the ad provider's state.
            if (!isFinishGuide)
            {
                return true;
            }

            return AdsMgrExtend.S.CheckAdsIsReady();
        }
    }

    public int CanFreeUpMaxShipId
    {
        get
        {
            return TDShipTable.GetCanFreeUpMaxShipId(MaxUnlockedBoughtShipId, CurrentWorldIndex);
        }
    }

    public int MaxUnlockedBoughtShipId
    {
        get
        {
            return GameDataMgr.S.GetShipBoughtData().GetUnlockedShipIdInWorld();
        }
    }

    public int CurrentWorldIndex
    {
        get
        {
            return GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
        }
    }

    public int AdShipId
    {
        get
        {
            return m_AdShipId;
        }
        set
        {
            m_AdShipId = value;
        }
    }

    public int LastGoldBuyID
    {
        get
        {
            // -1 marks "not set yet", so the table's initial ship id is used on first read.
            if (m_LastGoldBuyID == -1)
            {
                m_LastGoldBuyID = TDShipTable.GetInitShipId();
            }
            return m_LastGoldBuyID;
        }
        set
        {
            m_LastGoldBuyID = value;
        }
    }

    public override void OnSingletonInit()
    {
        // The list must exist before any UI row binds by index. Later world unlocks rebuild it
        // through the event handler.
        ResetShipItemList(CurrentWorldIndex);

        TSingleton<EventSystem>.S.Register(EventID.OnNewWorldUnlocked, HandleEvent);
    }

    void HandleEvent(int key, params object[] param)
    {
        // The event carries the index of the world just unlocked, so the list is rebuilt for the
        // next world after it.
        int worldIndex = (int)param[0] + 1;
        ResetShipItemList(worldIndex);
    }

    void ResetShipItemList(int worldIndex)
    {
        // Indexes above 3 are rejected and the existing list is left unchanged.
        if (worldIndex > 3)
        {
            Log.w("=======world id out of range!=======");
            return;
        }
        if (shipItemList == null)
        {
            shipItemList = new List<BuyShipItem>();
        }
        else
        {
            // The same list instance is reused, so items from the previous world are dropped
            // before the new world's rows are added in table order.
            shipItemList.Clear();
        }
        for (int i = 0; i < TDShipTable.GetWorldShipCount(worldIndex); i++)
        {
            TDShip table = TDShipTable.GetShipDataByIndex(worldIndex, i);
            BuyShipItem item = new BuyShipItem(table);
            shipItemList.Add(item);
        }
    }

    public void CalcLuckyAD()
    {
        // The id is cleared on every call, so no row shows the ad button unless this call picks
        // one.
        AdShipId = -1;
        Log.w("===adready==="+IsAdReady+ "======"+(MaxUnlockedBoughtShipId > TDShipTable.GetFirstShipIdInWorld(CurrentWorldIndex) + 3)+"====="+m_CanAdBuy);
        // A pick needs ads ready, a max unlocked id more than three past the world's first ship,
        // and the cooldown flag. The flag is cleared here and restored by the timer after the
        // configured interval.
        if (IsAdReady && MaxUnlockedBoughtShipId > TDShipTable.GetFirstShipIdInWorld(CurrentWorldIndex) + 3 && m_CanAdBuy)
        {
            m_CanAdBuy = false;
            Log.w("====set ad buy false====");
            TMonoSingleton<Timer>.S.Post2Really(ResetAdBuyFlag, TDGlobalConfigTable.GetFreeBuyBoatIntervalTime());

            // Range with int arguments excludes the upper bound, so the result is 0 to 3. That
            // gives a 3-in-4 chance of one below the gold-buy maximum and a 1-in-4 chance of two
            // below.
            int randomNumber = UnityEngine.Random.Range(0, 4);
            if (randomNumber > 0)
            {
                AdShipId = CanGoldBuyMaxId - 1;
            }
            else
            {
                AdShipId = CanGoldBuyMaxId - 2;
            }
            // Keeps a positive pick inside the current world's id range.
            if (AdShipId > 0 && AdShipId < TDShipTable.GetFirstShipIdInWorld(CurrentWorldIndex))
            {
                AdShipId = TDShipTable.GetFirstShipIdInWorld(CurrentWorldIndex);
            }
        }
    }

    public BuyShipItem SetUIItemData(int index)
    {
        Log.w("======set item======");
        // The index is stored on the item so it knows its row. An index outside the list throws
        // from the list indexer.
        shipItemList[index].UIItemIndex = index;
        return shipItemList[index];
    }

    //判断是否12台船伪满还是真满
    public bool CheckShipPark(out int containerIndex)
    {
        // A negative index means every parking slot is taken.
        containerIndex = ShipMergeBtnContainerMgr.S.JudgeIsCanPutShip();
        if (containerIndex < 0)
        {
            Log.w("船位满了");
            return false;
        }
        return true;
    }

    public bool CheckCanFreeUpGrade(int shipId)
    {
        return IsAdReady && m_CanFreeUp && shipId < CanFreeUpMaxShipId;
    }

    //金币购买
    public bool OnGoldBuyClick(int shipId)
    {
        int containerIndex;
        if (!CheckShipPark(out containerIndex))
        {
            TSingleton<ShipTipsPanelMgr>.S.ShowShipTipsPanel(150, new Vector3(0, -250f, 0), ShipTipsHandler.ShipTipType.Warning);
            return false;
        }

        LastGoldBuyID = shipId;

        // The buy scale acts as a discount: a cost of 1000 with scale 0.2 deducts 800. The amount
        // is negated because the event adds the value to gold.
        float percentage = 1f - GameDataMgr.S.GetPlayerInfoData().GetBuyshipScale();
        Log.w("========glod buy scale========" + percentage);

        GameDataMgr.S.SendEvent(EventID.OnAddGoldCount, (long)(-GetShipItemByID(shipId).GoldCost * percentage));


        // The free upgrade is offered only when ads are ready, the cooldown flag is set, and the
        // ship is below the free-upgrade limit. The cooldown starts as soon as the panel opens.
        if (CheckCanFreeUpGrade(shipId))
        {
            m_CanFreeUp = false;
            TMonoSingleton<Timer>.S.Post2Really(ResetFreeUpFlag, TDGlobalConfigTable.GetFreeUpgradeBoatIntervalTime());

            UIMgr.S.OpenPanel(UIID.RandomUpPanel, (upPanel) =>
            {
                ((RandomUpPanel)upPanel).AddListener((i, noUp) =>
                {
                    // The bought event is deferred until the panel reports back. It then uses the
                    // ship id plus the upgrade offset i and the panel's noUp flag.
                    HandleEvent(EventID.OnNewShipBought, CurrentWorldIndex, shipId + i, containerIndex, noUp);
                });   

            }, shipId);

            return true;
        }

        // The final argument is true for a plain gold purchase and false for diamond and ad
        // purchases.
        HandleEvent(EventID.OnNewShipBought, CurrentWorldIndex, shipId, containerIndex, true);

        return true;
    }

    //钻石购买
    public bool OnDiamondBuyClick(int shipId)
    {
        Log.w(GameDataMgr.S.GetPlayerInfoData().m_DiamondCount);
        int containerIndex;
        // Both the slot and the diamond balance are checked before anything is deducted, so a
        // failed check costs nothing.
        if (!CheckShipPark(out containerIndex) || GetShipItemByID(shipId).ShipData.costDiamond > GameDataMgr.S.GetPlayerInfoData().m_DiamondCount)
        {
            TSingleton<ShipTipsPanelMgr>.S.ShowShipTipsPanel(150, new Vector3(0, -250f, 0), ShipTipsHandler.ShipTipType.Warning);
            return false;
        }

        HandleEvent(EventID.OnAddDiamondCount, -GetShipItemByID(shipId).ShipData.costDiamond);

        HandleEvent(EventID.OnNewShipBought, CurrentWorldIndex, shipId, containerIndex, false);

        return true;
    }

    //广告购买
    public bool OnAdBuyClick(int shipId)
    {
        // The ad callback receives no ship id, so the requested id is kept in this field until the
        // reward arrives. The return value means the ad was shown, not that the reward was earned.
        ShipId = shipId;
        bool adReady = AdsMgrExtend.S.AdsIsReadyByName();
        if (adReady)
        {
            AdDisplayer
                .Builder()
                .SetOnAdShowResultCallback(OnAdFinishedEvent)
                .SetForceShow(true)
                .SetPlacementID("ShopReward")
                .Show("ShopReward");
            return true;
        }
        else
        {                  
            Log.w("Reward0 =" + adReady);
        }
        return false;
    }

    /**广告播放完成后触发该事件，可获取是否成功播放视频和是否获得奖励
     isShowSuccess: 是否成功调起广告
     isRewardSuccess: true-看完了广告有奖励可领取；false-未看完广告或者没有广告
     * **/
    void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
    {
        // A ship is granted only when the ad was shown and also watched through to the reward.
        if (isShowSuccess && isRewardSuccess)
        {
            int containerIndex;
            if (!CheckShipPark(out containerIndex))
            {
                TSingleton<ShipTipsPanelMgr>.S.ShowShipTipsPanel(150, new Vector3(0, -250f, 0), ShipTipsHandler.ShipTipType.Warning);
            }
            HandleEvent(EventID.OnNewShipBought, CurrentWorldIndex, ShipId, containerIndex, false);
        }
        else
        {
            Log.i("isShowSuccess = " + isShowSuccess + "  isRewardSuccess= " + isRewardSuccess + "  rewardID=" + rewardID);
        }
    }

    /// <summary>
    /// This overload is for local calls. The int-keyed overload above is the event-system callback.
    /// </summary>
    void HandleEvent(EventID eventId, params object[] param)
    {
        switch (eventId)
        {
            case EventID.OnAddGoldCount:
                GameDataMgr.S.SendEvent(EventID.OnAddGoldCount, param[0]);
                break;

            case EventID.OnAddDiamondCount:
                GameDataMgr.S.SendEvent(EventID.OnAddDiamondCount, param[0]);
                break;
            case EventID.OnNewShipBought:
                // The outgoing parameter order is world, ship id, a fixed package index of 1,
                // container index, then the flag.
                GameDataMgr.S.SendEvent(EventID.OnNewShipBought, param[0], param[1], 1 /*packageIndex*/, param[2], param[3]);
                break;
        }
    }

    /// <summary>
    /// Does a linear search over the current world's items and returns null when the id is not in
    /// this world.
    /// </summary>
    public BuyShipItem GetShipItemByID(int ID)
    {
        foreach (var item in shipItemList)
        {
            if (item.ID == ID)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Timer callback that re-enables the free-upgrade offer after its interval.
    /// </summary>
    void ResetFreeUpFlag(int i)
    {
        print(i + "==========");
        m_CanFreeUp = true;
    }

    /// <summary>
    /// Timer callback that re-enables the lucky-ad pick after its interval.
    /// </summary>
    void ResetAdBuyFlag(int i)
    {
        Log.w("====reset ad====");
        m_CanAdBuy = true;
    }

}
