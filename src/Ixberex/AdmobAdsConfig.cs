/*
 * Serializable adapter settings holding Android and iOS app IDs, and naming the adapter class as a
 * fully qualified string.
 */
using UnityEngine;

namespace Ixberex
{
    [System.Serializable]
    public class AdmobAdsConfig : SDKAdapterConfig
    {
        public string appIDAndroid;
        public string appIDIos;
        public override string adapterClassName
        {
            get
            {
                return "Ixberex.AdmobAdsAdapter";
            }
        }
    }
}
