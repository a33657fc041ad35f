using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// UI sprites by name from Resources, each loaded once and kept. A name with no art gives a
    /// blank sprite.
    /// </summary>
    public class SpriteLoader : TMonoSingleton<SpriteLoader>
    {
        private Dictionary<string, Sprite> m_SpriteMap = new Dictionary<string, Sprite>();

        public Sprite GetSpriteByName(string spriteName)
        {
            Sprite sprite;
            if (!m_SpriteMap.TryGetValue(spriteName, out sprite))
            {
                sprite = Resources.Load(spriteName, typeof(Sprite)) as Sprite;
                m_SpriteMap[spriteName] = sprite;
            }
            return sprite;
        }
    }
}
