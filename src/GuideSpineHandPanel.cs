/*
 * Shows a hand pointer over a target Transform. OnPanelOpen reads arguments in this order: the
 * target, an optional Vector3 offset, an optional Vector3 bob delta, and an optional Spine
 * animation name, which is played on a loop. Each Update checks whether the target has moved in x
 * or y. If it has, the hand is placed on the target, the offset is added in local space, and a
 * looping one-second bob toward offset plus delta is restarted.
 */
using Ixberex;
using UnityEngine;
using DG.Tweening;
using SydaTia.Game;
using Spine.Unity;

public class GuideSpineHandPanel :AbstractPanel
{

	[SerializeField]
	private Transform m_Hand;

	[SerializeField]
	protected float m_FlySpeed = 500f;

	[SerializeField]
	protected Vector3 m_OffsetPos;

	[SerializeField]
	protected Vector3 m_MoveToPos = new Vector3 (0, 15, 0);

	protected Vector3 m_OldPos = Vector3.zero;

	private Transform m_Target;

	private string m_SpineAnimName;

	protected override void OnPanelOpen (params object[] args)
	{
		if (args.Length == 0) {
			return;
		}
		// If args[0] is not a Transform, m_Target is null and Update does nothing.
		m_Target = args [0] as Transform;
		if (args.Length > 1) {
			m_OffsetPos = (Vector3)args [1];
		}
		if (args.Length > 2) {
			m_MoveToPos = (Vector3)args [2];
		}
		m_SpineAnimName = null;
		if (args.Length > 3) {
			m_SpineAnimName = (string)args [3];
		}
		SetSpine ();
		// Update is called directly so the hand is placed without waiting a frame. m_OldPos
		// carries over from the previous opening, so a target at the same x and y as last time is
		// not repositioned.
		Update ();
	}

	private void SetSpine ()
	{
		if (string.IsNullOrEmpty (m_SpineAnimName)) {
			return;
		}
		SkeletonGraphic spine = m_Hand.GetComponent<SkeletonGraphic> ();
		spine.AnimationState.SetAnimation (0, m_SpineAnimName, true);

	}

	void Update ()
	{
		if (m_Target == null) {
			return;
		}
		Vector3 pos = GetHandPos ();
		// Only x and y are compared, so a change in z alone neither moves the hand nor restarts
		// the tween.
		if (pos.x != m_OldPos.x || pos.y != m_OldPos.y) {
			m_Hand.position = pos;
			Vector3 oldPosition = m_Hand.localPosition;
			oldPosition += m_OffsetPos;
			m_Hand.localPosition = oldPosition;
			// DOKill(false) stops the previous bob without completing it, so tweens never stack.
			m_Hand.transform.DOKill (false);
			if (m_MoveToPos != Vector3.zero) {
				// SetLoops(-1) restarts the move forever. For example, with MoveToPos (0,15,0) the
				// hand goes from local p to p+(0,15,0) in 1 s and then jumps back. A zero
				// MoveToPos leaves the hand still.
				m_Hand.transform.DOLocalMove (oldPosition + m_MoveToPos, 1f).SetLoops (-1).SetEase (Ease.Linear);
			}

			m_OldPos = pos;
		}
	}

	private Vector3 GetHandPos ()
	{
		return m_Target.position;
	}


}
