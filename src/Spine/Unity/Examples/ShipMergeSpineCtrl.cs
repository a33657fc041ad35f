/*
 * Starts a looping Spine animation on the attached SkeletonAnimation at startup, then waits
 * runWalkDuration seconds and only logs that duration.
 */
using UnityEngine;

namespace Spine.Unity.Examples
{
	public class ShipMergeSpineCtrl : MonoBehaviour
	{

		[SpineAnimation] public string walkAnimationName;

		SkeletonAnimation skeletonAnimation;
		public AnimationState spineAnimationState;
		public Skeleton skeleton;

		public float runWalkDuration = 1.5f;

		void Start()
		{
			// Start requires a SkeletonAnimation on the same GameObject; its state and skeleton
			// are exposed through the public fields.
			skeletonAnimation = GetComponent<SkeletonAnimation>();
			spineAnimationState = skeletonAnimation.AnimationState;
			skeleton = skeletonAnimation.Skeleton;

			StartCoroutine(DoDemoRoutine());
		}
		System.Collections.IEnumerator DoDemoRoutine()
		{
			// Track 0 with looping on, so the animation repeats until something replaces it.
			spineAnimationState.SetAnimation(0, walkAnimationName, true);
			yield return new WaitForSeconds(runWalkDuration);
			Debug.LogWarning("runWalkDuration  =" + runWalkDuration);
		}



	}

}
