using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// A named loader over UnityEngine.Resources. Each asset is loaded once and kept by the
    /// loader, so asking again returns the same asset.
    /// </summary>
    public class ResLoader
    {
        private string m_Name;
        private Dictionary<string, Object> m_AssetMap = new Dictionary<string, Object>();

        public static ResLoader Allocate(string loaderName)
        {
            ResLoader loader = new ResLoader();
            loader.m_Name = loaderName;
            return loader;
        }

        public Object LoadSync(string assetName)
        {
            Object asset;
            if (!m_AssetMap.TryGetValue(assetName, out asset))
            {
                asset = Resources.Load(assetName);
                if (asset == null)
                {
                    // Neither a view nor a data file: the game loads art by name here, and its
                    // art is textures.
                    asset = Resources.Load(assetName, typeof(Texture2D));
                }
                if (asset == null)
                {
                    Log.e(m_Name + " can't load asset: " + assetName);
                    return null;
                }
                m_AssetMap[assetName] = asset;
            }
            return asset;
        }

        /// <summary>
        /// Loads what was queued on this loader ahead of use. Assets here are loaded by name when
        /// first asked for, so nothing is queued and there is nothing left to load.
        /// </summary>
        public void LoadSync()
        {
        }
    }
}
