/*
 * Spawns damage-number items under the top UI panel and tracks each live one. It returns them to
 * UILoader's pool one at a time or all at once.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
public class DigitJumpMgr : TSingleton<DigitJumpMgr>
{

	private List<GameObject> m_Obj = new List<GameObject> ();

	public static int m_RandomSide = 0;

	public override void OnSingletonInit ()
	{
		m_Obj.Clear ();

		m_RandomSide = 0;

	}

	/// <summary>
	/// 对怪物伤害的飘血
	/// </summary>
	public void ShowJumpDigit (Vector3 worldPos, int jumpSum)
	{
		var digitItem = TSingleton<UILoader>.S.SpawnDigitJump ();

		m_Obj.Add (digitItem);
		digitItem.transform.SetParent (TSingleton<TopUIPanelMgr>.S.GetTopUIPanel ().transform);
		AtkMonsterDigitJump digitJump = digitItem.GetComponent<AtkMonsterDigitJump> ();
		Vector3 pos = TSingleton<PosTools>.S.GetUIPosBy3DPosInWorldCam (worldPos);
		digitJump.SetJumpInfo (pos, jumpSum);
	}



	public void RecycleObj (GameObject obj)
	{
		// Untracked objects are ignored, so recycling the same item a second time does nothing.
		if (m_Obj.Contains (obj)) {
			m_Obj.Remove (obj);
			TSingleton<UILoader>.S.RecycleObj (obj);
		}
	}

	public void RecycleAllObj ()
	{
		int count = m_Obj.Count;
		for (int i = 0; i < count; i++) {
			// This always takes index 0, because each RecycleObj call removes that entry and
			// shrinks the list.
			RecycleObj (m_Obj [0]);
		}
	}



}
}
