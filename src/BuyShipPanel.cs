/*
 * Hosts the ship shop list. On opening it rolls the lucky-ad pick and sizes the list to the
 * current world's ship count. The list view then calls back per cell to bind each row by index.
 * Each bound row component is remembered once, so a ship-bought event can refresh every row's
 * button state. Icon textures are loaded through one loader created on first use.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SydaTia.Game;

public class BuyShipPanel : AbstractPanel
{
	#region declaration

	[SerializeField]
	private USimpleListView m_listView;
	[SerializeField]
	private Button m_quitButton;
    [SerializeField]
    private Text m_Title;

    ResLoader m_resLoader;

    List<BuyShipListUIItem> m_ItemList = new List<BuyShipListUIItem>();

	#endregion

	protected override void OnUIInit()
	{
		base.OnUIInit();
        m_ItemList.Clear();
        m_Title.GetComponent<AutoTranslation>().SetKey("ShipPanel_Title");
        m_listView.SetCellRenderer(OnCellRender);
        m_quitButton.onClick.AddListener(delegate () {

            TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
            CloseSelfPanel();
        });
        RegisterEvent(EventID.OnNewShipBought, UpdateAllItem);
    }

    protected void OnCellRender(Transform root, int index)
    {
        root.name = "item" + index;
        var comp = root.GetComponent<BuyShipListUIItem>();
        // Recycled cells call this again for new indexes, so each component is added only once.
        if (!m_ItemList.Contains(comp))
        {
            m_ItemList.Add(comp);
        }
        comp.SetItemUI(this, index);
    }

    protected override void OnPanelOpen(params object[] args)
    {
        base.OnPanelOpen(args);
        // This must run before the rows bind, because each row reads the chosen ad ship id.
        BuyShipDataHandler.S.CalcLuckyAD();
        //区分世界进入
        m_listView.SetDataCount(TDShipTable.GetWorldShipCount(GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex));
    } 

    public Texture GetTextureByName(string _strIconName)
    {
        if (m_resLoader == null)
        {
            // The loader is created on the first texture request and reused for every later icon.
            m_resLoader = ResLoader.Allocate("ShipItemResLoader");
        }

        return m_resLoader.LoadSync(_strIconName) as Texture;
    }

    public void UpdateAllItem(int key, params object[] param)
    {
        Log.w("=====items update=======");
        foreach (var item in m_ItemList)
        {
            item.UpdateUI();
            item.SetADButton();
        }
    }

}
