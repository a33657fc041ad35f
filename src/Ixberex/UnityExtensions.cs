using System;
using System.Collections;
using UnityEngine;

namespace Ixberex
{
    public static class UnityExtensions
    {
        /// <summary>
        /// Milliseconds since 1970-01-01 UTC, as a decimal string.
        /// </summary>
        public static string GetTimeStamp()
        {
            TimeSpan span = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return ((long)span.TotalMilliseconds).ToString();
        }

        /// <summary>
        /// Runs action after delay seconds on the behaviour's coroutines. A delay of zero or
        /// less (or none) still runs it on a later frame, never at once.
        /// </summary>
        public static void CallWithDelay(this MonoBehaviour mb, Action action, float delay = 0f)
        {
            mb.StartCoroutine(DelayCall(action, delay));
        }

        private static IEnumerator DelayCall(Action action, float delay)
        {
            if (delay > 0)
            {
                yield return new WaitForSeconds(delay);
            }
            else
            {
                yield return null;
            }
            action();
        }
    }
}
