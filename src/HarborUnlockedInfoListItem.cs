/*
 * Renders one row of the harbor list, identified by index. It shows the localized unlock name, on
 * or off check images, and a name colour that follow the harbor's unlock state. It also shows a
 * map icon built from the current world and the harbor id.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

public class HarborUnlockedInfoListItem : UListItemView
{
	[SerializeField]
	private Image m_CheckOnImage;

	[SerializeField]
	private Image m_CheckOffImage;

	[SerializeField]
	private Text m_HarborName;

	[SerializeField]
	private Image m_Icon;

	private Color m_UnlockedColor = new Color (2.0f / 255.0f, 167.0f / 255.0f, 233.0f / 255.0f, 255.0f / 255.0f);
	private Color m_LockedColor = Color.gray;

	private string m_MapIconName = string.Empty;

	public void Refresh (int index)
	{
		SydaTia.Game.Harbor harbor = TMonoSingleton<SydaTia.Game.HarborMgr>.S.GetHarborByIndex (index);
		// With no harbor at this index, the row keeps whatever it showed for its previous index.
		if (harbor != null) {
			string unlockHarborName = SydaTia.Game.TDHarborTable.GetHarborUnlockName (harbor.m_HarborId);
			m_HarborName.text = TDLanguageTable.Get (unlockHarborName);
			if (harbor.IsUnlocked) {
				m_CheckOnImage.gameObject.SetActive (true);
				m_CheckOffImage.gameObject.SetActive (false);
				m_HarborName.color = m_UnlockedColor;
			} else {
				m_CheckOnImage.gameObject.SetActive (false);
				m_CheckOffImage.gameObject.SetActive (true);
				m_HarborName.color = m_LockedColor;
			}

			SetMapIcon (harbor.m_HarborId);
		}  
	}

	private void SetMapIcon (int harborId)
	{
		int area = SydaTia.Game.GameDataMgr.S.GetAreaUnlockedData ().m_NewGameIndex;
		// The name joins the world index with the harbor id's last three digits minus one, padded
		// to two digits. For example, area 2 and id 1003 give 1003 % 1000 - 1 = 2, which yields
		// "Map2Icon02".
		string mapIconName = string.Format ("{0}{1}{2}{3:D2}", "Map", area, "Icon", harborId % 1000 - 1);
		// The last name is cached, so the sprite is only reloaded and natively resized when the
		// icon actually changes.
		if (m_MapIconName != mapIconName) {
			m_MapIconName = mapIconName;
			m_Icon.sprite = TMonoSingleton<SydaTia.Game.SpriteLoader>.S.GetSpriteByName (mapIconName);
			m_Icon.SetNativeSize ();
		}
	}
}
