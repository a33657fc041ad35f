// Stand-in for the platform's in-app billing store (Google Play / App Store). No payment can be made here:
// every purchase is answered unpaid, on the next frame, as a store answers later and never inside the call.
// Only a test's own call (PaysFromNowOn) makes it answer paid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Store
{
    public class StoreStandIn : MonoBehaviour
    {
        private static bool s_Pays;
        private static StoreStandIn s_Runner;
        private readonly List<Action> m_Pending = new List<Action>();

        /// <summary>Products the store sells, as the game registered them.</summary>
        public static readonly List<string> products = new List<string>();

        /// <summary>For tests only: from now on the store answers every purchase paid.</summary>
        public static void PaysFromNowOn(bool pays)
        {
            s_Pays = pays;
        }

        public static void Register(string productId)
        {
            if (!products.Contains(productId))
            {
                products.Add(productId);
            }
        }

        /// <summary>Asks the store to sell the product; the answer (paid or not) comes on the next frame.</summary>
        public static void Purchase(string productId, Action<string, bool> onResult)
        {
            bool paid = s_Pays && products.Contains(productId);
            if (s_Runner == null)
            {
                s_Runner = new GameObject("[Store]").AddComponent<StoreStandIn>();
            }
            s_Runner.m_Pending.Add(() => onResult(productId, paid));
        }

        private void Update()
        {
            Action[] answers = m_Pending.ToArray();
            m_Pending.Clear();
            for (int i = 0; i < answers.Length; i++)
            {
                answers[i]();
            }
        }
    }
}
