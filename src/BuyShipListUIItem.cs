/*
 * Drives one row of the ship shop list. When bound to an index, the row takes the matching data
 * item from the handler and sets up its silhouette icon and level text. It then chooses a button
 * mode: locked if the ship is not yet revealed, otherwise the item's gold, diamond or locked type.
 * If the handler's lucky-ad id matches the row, an ad button replaces that mode. Each mode change
 * first clears every button graphic and click listener, so reused rows carry nothing from their
 * previous ship.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using SydaTia.Game;
using System;
using UnityEngine.Events;
using Random = UnityEngine.Random;

public class BuyShipListUIItem : UListItemView
{
    #region declaration

    [SerializeField]
    private Image m_ShipIcon;
    [SerializeField]
    private Text m_ShipName;
    [SerializeField]
    private Text m_Level;
    [SerializeField]
    private Image m_IncomeSpeed;
    [SerializeField]
    private Image m_Speed;
    [SerializeField]
    private Button m_BuyButton;
    [SerializeField]
    private Image m_BtnGold;
    [SerializeField]
    private Image m_BtnDiamond;
    [SerializeField]
    private Image m_BtnAd;
    [SerializeField]
    private Image m_BtnLocked;
    [SerializeField]
    private Text m_BtnGoldText;
    [SerializeField]
    private Text m_BtnDiamondText;
    [SerializeField]
    private Image m_GoldIcon;
    [SerializeField]
    private Image m_DiamondIcon;
    [SerializeField]
    private Image m_AdIcon;
    [SerializeField]
    private Color m_ImageSilhouetteColor;
    [SerializeField]
    private Image m_Locked;

    [SerializeField]
    private Text m_IncomText;
    [SerializeField]
    private Text m_SpeedText;

    [SerializeField]
    private Image m_DisableIcon;

    private BuyShipDataHandler.BuyShipItem m_ShipItemData;
    private BuyShipPanel m_BuyShipPanel;
    private Material m_IconMaterial;

    #endregion

    #region public methods
    /// <summary>
    /// The row makes its own icon material once, so the silhouette toggle does not affect other
    /// rows; a re-bound row reuses it and the row destroys it with itself.
    /// </summary>
    public void SetItemUI(BuyShipPanel panel, int index)
    {
        m_ShipItemData = BuyShipDataHandler.S.SetUIItemData(index);
        m_BuyShipPanel = panel;

        if (m_IconMaterial == null)
        {
            m_IconMaterial = new Material(Shader.Find("UI/ImageSilhouette2"));
        }
        m_ShipIcon.material = m_IconMaterial;
        var tex = panel.GetTextureByName(m_ShipItemData.ShipData.imageAsset);
        m_ShipIcon.material.SetTexture("_MainTex", tex);
        m_ShipIcon.material.SetColor("_SilhouetteColor", m_ImageSilhouetteColor);

        // The level is the last three digits of the id, so 2007 shows "Level:7". The current
        // world's last ship shows MAX instead.
        m_Level.text = "Level:" + (m_ShipItemData.ID % 1000).ToString();
        if (m_ShipItemData.ID == TDShipTable.GetLastShipIdInWorld(GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex))
        {
            m_Level.text = "MAX";
        }
        m_SpeedText.GetComponent<AutoTranslation>().SetKey("ShipPanel_ShipProperty1");
        m_IncomText.GetComponent<AutoTranslation>().SetKey("ShipPanel_ShipProperty2");
        // The order matters here, because SetADButton overrides the mode chosen by UpdateUI
        // whenever this row is the lucky-ad ship.
        UpdateUI();
        SetADButton();
    }

    public void SetADButton()
    {
        Log.w("ad=======\\=="+BuyShipDataHandler.S.AdShipId);
        // Rows that are not the ad ship are left as they are, so this must run after UpdateUI.
        if (BuyShipDataHandler.S.AdShipId == m_ShipItemData.ID)
        {
            SetButtonByType(ButtonType.Ad);
        }
    }

    private bool CheckGoldButtonEnable()
    {
        // Compares the item's GoldCost with the player's current gold. A tie counts as affordable.
        if (m_ShipItemData.GoldCost > GameDataMgr.S.GetPlayerInfoData().GetGoldCount())
        {
            return false;
        }
        return true;
    }

    private bool CheckDiamondEnable()
    {
        if (m_ShipItemData.DiamondCost > GameDataMgr.S.GetPlayerInfoData().m_DiamondCount)
        {
            return false;
        }
        return true;
    }

    private void ResetButton()
    {
        // Listeners are cleared so that rebinding a recycled row does not stack purchase handlers
        // from earlier ships.
        m_BuyButton.onClick.RemoveAllListeners();

        m_BtnLocked.enabled = false;
        m_BtnGold.enabled = false;
        m_GoldIcon.enabled = false;
        m_DiamondIcon.enabled = false;
        m_BtnDiamond.enabled = false;
        m_BtnAd.enabled = false;
        m_AdIcon.enabled = false;

        m_BtnGoldText.text = string.Empty;
        m_BtnDiamondText.text = string.Empty;
        m_BuyButton.GetComponent<PopButton>().enabled = true;
        m_DisableIcon.enabled = false;

        m_BuyButton.onClick.RemoveAllListeners();
    }

    public void SetButtonByType(ButtonType btnType) 
    {
        ResetButton();

        switch (btnType)
        {
            case ButtonType.Gold:
                m_BtnGold.enabled = true;
                m_GoldIcon.enabled = true;
                // The affordability check runs only when the mode is set. The row changes only
                // when UpdateUI or SetButtonByType is called again, for example after a
                // ship-bought event.
                m_BtnGoldText.text = DigitMgr.S.GetShowFormatDigitSumSign(m_ShipItemData.GoldCost);
                
                m_BuyButton.targetGraphic = m_BtnGold;
                m_BuyButton.GetComponent<PopButton>().enabled = true;
                if (CheckGoldButtonEnable())
                {
                    m_BuyButton.onClick.AddListener(delegate () {
                        
                        TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
                        if (BuyShipDataHandler.S.OnGoldBuyClick(m_ShipItemData.ID))
                        {
                            Log.i("====gold buy ship====");
                        }
                    });
                }
                else
                {
                    // An unaffordable button stays clickable but only plays a warning sound, and
                    // its pop effect is turned off.
                    m_DisableIcon.enabled = true;
                    m_BuyButton.GetComponent<PopButton>().enabled = false;
                    m_BuyButton.onClick.AddListener(delegate () {

                        TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_WARNING));
                    });
                }
                break;

            case ButtonType.Diamond:
                m_BtnDiamond.enabled = true;
                m_DiamondIcon.enabled = true;
                m_BtnDiamondText.text = m_ShipItemData.ShipData.costDiamond.ToString();

                m_BuyButton.targetGraphic = m_BtnDiamond;
                m_BuyButton.GetComponent<PopButton>().enabled = true;
                if (CheckDiamondEnable())
                {
                    m_BuyButton.onClick.AddListener(delegate () {

                        TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
                        if (BuyShipDataHandler.S.OnDiamondBuyClick(m_ShipItemData.ID))
                        {
                            Log.i("====diamond buy ship====");
                        }
                    });
                }
                else
                {
                    m_DisableIcon.enabled = true;
                    m_BuyButton.GetComponent<PopButton>().enabled = false;
                    m_BuyButton.onClick.AddListener(delegate () {

                        TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_WARNING));
                    });
                }
                break;

            case ButtonType.Ad:
                m_BtnAd.enabled = true;
                m_AdIcon.enabled = true;
                m_BuyButton.onClick.AddListener(delegate() {

                    TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
                    if (BuyShipDataHandler.S.OnAdBuyClick(m_ShipItemData.ID))
                    {
                        // Once the ad has been shown, the offer is cleared and the row redraws, so
                        // it goes back to its normal gold, diamond or locked button.
                        BuyShipDataHandler.S.AdShipId = -1;
                        UpdateUI();
                    }
                });
                m_BuyButton.targetGraphic = m_BtnAd;
                break;

            case ButtonType.Locked:
                m_BtnLocked.enabled = true;
                m_BuyButton.onClick.AddListener(delegate () {
                    Log.i("locked");
                });
                m_BuyButton.targetGraphic = m_BtnAd;
                break;
        }
    }
    #endregion

    public void UpdateUI()
    {
        // A ship that is not yet revealed is always shown as locked, whatever the item's own
        // button type.
        if (TryLightShipIcon())
        {
            SetButtonByType(m_ShipItemData.GetButtonType);
        }
        else
        {
            SetButtonByType(ButtonType.Locked);
        }
     }

    private bool TryLightShipIcon()
    {
        // Defaults to the hidden look (silhouette, lock, empty bars, "???") and then reveals only
        // unlocked ships. This way a recycled row never keeps the previous ship's details.
        m_ShipIcon.material.SetFloat("_isSilhouetteToggled", 1);
        m_Locked.enabled = true;
        m_IncomeSpeed.fillAmount = 0;
        m_Speed.fillAmount = 0;
        m_ShipName.text = "???";
        if (m_ShipItemData.LightIcon) {
            m_ShipName.GetComponent<AutoTranslation>().SetKey(m_ShipItemData.ShipData.shipName);
            // The table stores the display values as percents: 75 becomes a fill of 0.75.
            m_IncomeSpeed.fillAmount = m_ShipItemData.ShipData.incomeDisplayPercent / 100f;
            m_Speed.fillAmount = m_ShipItemData.ShipData.speedDisplayPercent / 100f;
            m_ShipIcon.material.SetFloat("_isSilhouetteToggled", 0);
            m_Locked.enabled = false;
            return true;
        }
        return false;       
    } 

    private void OnDestroy()
    {
        // Releases the material this row created in SetItemUI.
        Destroy(m_IconMaterial);
    }
}
