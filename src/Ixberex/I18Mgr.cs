using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Holds the language the game shows. The language table carries English only, so every
    /// language reads the English text.
    /// </summary>
    public class I18Mgr : TSingleton<I18Mgr>
    {
        public void SwitchLanguage(SystemLanguage language)
        {
            Log.i("Switch language: " + language);
        }
    }
}
