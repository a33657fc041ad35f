/*
 * Builds one ad adapter per AdConfig row and maps each AdPlacement id to it, so InitAllAdData
 * needs both tables parsed first. For each config row it creates the config class named in the row
 * by reflection, then the adapter class that config names. It initialises the adapter with the
 * row's app id and starts a reward video load for every placement pointing at that row.
 * IsPlacementReady and ShowPlacement find the adapter by placement id and pass on the placement's
 * unit id.
 */
using System;
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// Sets up the ad networks of the AdConfig table, each through the adapter its config class
    /// names, and loads an ad for each placement of the AdPlacement table.
    /// </summary>
    public class AdsMgr : TSingleton<AdsMgr>
    {
        private Dictionary<string, AdmobAdsAdapter> m_PlacementAdapter = new Dictionary<string, AdmobAdsAdapter>();

        public void InitAllAdData()
        {
            m_PlacementAdapter.Clear();
            foreach (TDAdConfig adConfig in TDAdConfigTable.dataList)
            {
                // Type.GetType returns null for a name it cannot resolve, and
                // Activator.CreateInstance then throws, which stops the whole loop.
                SDKAdapterConfig config = (SDKAdapterConfig)Activator.CreateInstance(Type.GetType(adConfig.configClass));
                AdmobAdsAdapter adapter = (AdmobAdsAdapter)Activator.CreateInstance(Type.GetType(config.adapterClassName));
                adapter.Init(adConfig.appIDAndroid);
                foreach (TDAdPlacement placement in TDAdPlacementTable.dataList)
                {
                    if (placement.adConfigId == adConfig.id)
                    {
                        m_PlacementAdapter[placement.placementID] = adapter;
                        adapter.LoadRewardVideo(placement.unitIDAndroid);
                    }
                }
            }
            Log.i("AdsMgr init: " + m_PlacementAdapter.Count + " placements");
        }

        public bool IsPlacementReady(string placementID)
        {
            AdmobAdsAdapter adapter;
            return m_PlacementAdapter.TryGetValue(placementID, out adapter)
                && adapter.IsReady(TDAdPlacementTable.GetData(placementID).unitIDAndroid);
        }

        public void ShowPlacement(string placementID, Action<bool, bool, string> onResult)
        {
            AdmobAdsAdapter adapter;
            if (!m_PlacementAdapter.TryGetValue(placementID, out adapter))
            {
                Log.w("No ad placement: " + placementID);
                // An unknown placement is answered at once with (false, false, placementID) rather
                // than an exception.
                onResult(false, false, placementID);
                return;
            }
            adapter.ShowRewardVideo(TDAdPlacementTable.GetData(placementID).unitIDAndroid, placementID, onResult);
        }
    }
}
