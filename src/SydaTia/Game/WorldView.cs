/*
 * Removes the optional debug body on wake, and rotates the object in world space, pitching by y
 * and yawing by minus x.
 */
using UnityEngine;

namespace SydaTia.Game
{
	public class WorldView : EntityView 
	{
		[SerializeField]
		GameObject m_InsideBodyForDebug;

		void Awake()
		{
			if (m_InsideBodyForDebug != null)
			{
				Destroy (m_InsideBodyForDebug);
			}
		}

		public void Rotate(float x, float y)
		{
			transform.Rotate(new Vector3(y, -x, 0), Space.World);
		}
	}
}
