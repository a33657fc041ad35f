// Stand-in for DOTween (DG.Tweening): the hidden engine object that plays every tween.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Plays the tweens on the engine's frame loop. Made on demand on a GameObject named "[DOTween]"; when the
    /// engine destroys it (e.g. EngineLoop.Reset) its tweens go with it and the next tween makes a new one.
    /// Tweens advance by Time.deltaTime in Update, starting the frame after they were made.
    /// </summary>
    internal class TweenRunner : MonoBehaviour
    {
        #region Fields
        private static TweenRunner s_Runner;
        private readonly List<Tween> m_Tweens = new List<Tween>();
        #endregion

        /// <summary>The runner, made if there is none.</summary>
        internal static TweenRunner S
        {
            get
            {
                if (s_Runner == null)
                {
                    s_Runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
                }
                return s_Runner;
            }
        }

        /// <summary>The runner if there is one, else null.</summary>
        internal static TweenRunner Current
        {
            get { return s_Runner == null ? null : s_Runner; }
        }

        internal void Add(Tween tween)
        {
            m_Tweens.Add(tween);
        }

        /// <summary>Kills the running tweens of a target; complete = jump to the end and fire OnComplete first.</summary>
        internal int Kill(object target, bool complete)
        {
            int count = 0;
            Tween[] tweens = m_Tweens.ToArray();
            for (int i = 0; i < tweens.Length; i++)
            {
                Tween tween = tweens[i];
                if (tween.m_IsActive && !tween.m_IsNested && ReferenceEquals(tween.m_Target, target))
                {
                    tween.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        private void Update()
        {
            int frame = Time.frameCount;
            float deltaTime = Time.deltaTime;
            Tween[] tweens = m_Tweens.ToArray();
            for (int i = 0; i < tweens.Length; i++)
            {
                Tween tween = tweens[i];
                if (!tween.m_IsActive || tween.m_IsNested || !tween.m_IsPlaying || tween.m_CreatedFrame == frame)
                {
                    continue;
                }
                if (tween.IsTargetDestroyed())
                {
                    tween.m_IsActive = false;
                    continue;
                }
                try
                {
                    if (tween.Advance(deltaTime))
                    {
                        tween.m_IsActive = false;
                        tween.FireComplete();
                    }
                }
                catch (Exception e)
                {
                    tween.m_IsActive = false;
                    Debug.LogException(e);
                }
            }
            m_Tweens.RemoveAll(tween => !tween.m_IsActive || tween.m_IsNested);
        }
    }
}
