/*
 * Keeps a UI element pinned over a world-space target. The target comes from SetTarget or from an
 * OnMonsterSpawned event carrying a Transform. Each frame the target's world position is projected
 * into the canvas, until guide 50001 is finished.
 */
using UnityEngine;
using Ixberex;

public class GuideButton : MonoBehaviour
{

	private Transform m_Target;

	[SerializeField]
	private RectTransform m_RectTransform;

	[SerializeField]
	private Canvas m_Canvas;

	private static GuideButton instance;

	public static GuideButton S {
		get {
			return instance;
		}
	}

	private void Awake ()
	{
		Log.w ("======guide button awake======");
		// Each Awake overwrites the static reference, so S returns the most recently awoken
		// instance.
		instance = this;
	}

	private void Start ()
	{
		TSingleton<EventSystem>.S.Register<SydaTia.Game.EventID> (SydaTia.Game.EventID.OnMonsterSpawned, HandleEvent);
	}

	private void OnDestroy ()
	{
		TSingleton<EventSystem>.S.UnRegister<SydaTia.Game.EventID> (SydaTia.Game.EventID.OnMonsterSpawned, HandleEvent);
	}

	private void Update ()
	{
		// Disabling takes effect from the next frame, so the positioning below still runs once
		// more in this frame.
		if (GuideMgr.S.IsGuideFinish (50001)) {
			enabled = false;
		}
		if (m_Target) {
			Vector2 pos;
			// The target goes from world to screen space through Camera.main, then from screen to
			// canvas-local space through the canvas's worldCamera.
			RectTransformUtility.ScreenPointToLocalPointInRectangle (m_Canvas.transform as RectTransform, Camera.main.WorldToScreenPoint (m_Target.position), m_Canvas.worldCamera, out pos);
			Log.w ("======pos======" + pos + m_Target.position);
			m_RectTransform.anchoredPosition3D = pos;
		}
	}

	public void SetTarget (Transform target)
	{
		m_Target = target;
	}



	void HandleEvent (int key, params object[] param)
	{
		// Events whose first parameter is not a live Transform leave the current target unchanged.
		Transform target = param [0] as Transform;
		if (target) {
			SetTarget (target);
		}
	}
}
