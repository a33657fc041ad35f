/*
 * Forwards the panel lifecycle to its body. UI init calls Init once, and every opening calls
 * OnShow to refresh the counts, the button and the list.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{

	public class HarborUnlockedInfoPanel : AbstractPanel
	{
		
		[SerializeField]
		private HarborUnlockedInfoPanelBody m_HarborUnlockedInfoPanel;

		private bool m_IsSelected;

		protected override void OnUIInit ()
		{
			base.OnUIInit ();
			m_HarborUnlockedInfoPanel.Init ();
		}

		protected override void OnPanelOpen (params object[] args)
		{
			base.OnPanelOpen (args);
			m_HarborUnlockedInfoPanel.OnShow ();
		}

	}


}
