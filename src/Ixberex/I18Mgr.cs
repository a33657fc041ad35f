using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Holds the language the game shows. The language table carries English only, so every
    /// language reads the English text.
    /// </summary>
    public class I18Mgr : TSingleton<I18Mgr>
    {
        private SystemLanguage m_Language = SystemLanguage.English;

        public void SwitchLanguage(SystemLanguage language)
        {
            m_Language = language;
            Log.i("Switch language: " + m_Language);
        }
    }
}
