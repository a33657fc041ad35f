using SydaTia.Game;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
	public class UnlockHarborPanel : AbstractPanel
	{
		[SerializeField] private UnlockHarborPanelBody m_UnlockHarborPanelBody;

		private int m_ToUnlockHarborId;
		
		protected override void OnUIInit()
		{
			base.OnUIInit();

			m_UnlockHarborPanelBody.Init();
		}

		protected override void OnPanelOpen(params object[] args)
		{
			base.OnPanelOpen(args);

			// When no args are given, the harbor id from the previous opening is shown again.
			if (args != null && args.Length > 0)
			{
				m_ToUnlockHarborId = (int) args[0];
			}
			
			InitWidgets();
		}

		private void InitWidgets()
		{
			m_UnlockHarborPanelBody.Show(m_ToUnlockHarborId);
		}
	}
}
