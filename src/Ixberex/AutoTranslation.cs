using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    /// <summary>
    /// Sets the Text on its object from the language table by text key.
    /// </summary>
    public class AutoTranslation : MonoBehaviour
    {
        public void SetKey(string key)
        {
            GetComponent<Text>().text = TDLanguageTable.Get(key);
        }

        /// <summary>
        /// The key's text with value put in its {0}. Example: "for {0} seconds" with 100 gives
        /// "for 100 seconds".
        /// </summary>
        public void SetKeyValue(string key, int value)
        {
            GetComponent<Text>().text = string.Format(TDLanguageTable.Get(key), value);
        }
    }
}
