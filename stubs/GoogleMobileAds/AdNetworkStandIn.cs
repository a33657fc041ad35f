// Stand-in for the ad network behind the Google Mobile Ads SDK: decides what the user does with an ad and
// delivers the SDK's callbacks on the engine's frame loop, the frame after the call (a real SDK answers later,
// never inside the call).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>What happens to the ads from now on.</summary>
    public enum AdAnswer
    {
        /// <summary>Ads load, and the user watches them to the end: rewarded, then closed.</summary>
        Rewarded,
        /// <summary>Ads load, and the user closes them early: opened and closed, no reward.</summary>
        Skipped,
        /// <summary>No ad can be loaded: every Load fails.</summary>
        Failed,
    }

    /// <summary>
    /// The ad network and its user. <see cref="Answer"/> (default Rewarded) is read when an ad is loaded
    /// (Failed) and when it is shown (Rewarded/Skipped); it stays until it is set again.
    /// </summary>
    public class AdNetworkStandIn : MonoBehaviour
    {
        #region Fields
        public static AdAnswer Answer = AdAnswer.Rewarded;

        private static AdNetworkStandIn s_Runner;
        private readonly List<Action> m_Pending = new List<Action>();
        #endregion

        /// <summary>Runs the callback in the next frame's Update.</summary>
        internal static void Post(Action callback)
        {
            if (s_Runner == null)
            {
                s_Runner = new GameObject("[AdNetwork]").AddComponent<AdNetworkStandIn>();
            }
            s_Runner.m_Pending.Add(callback);
        }

        private void Update()
        {
            Action[] callbacks = m_Pending.ToArray();
            m_Pending.Clear();
            for (int i = 0; i < callbacks.Length; i++)
            {
                callbacks[i]();
            }
        }
    }
}
