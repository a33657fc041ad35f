using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Ixberex
{
    /// <summary>
    /// A Button that plays the default click sound when clicked while interactable.
    /// </summary>
    public class SoundButton : Button
    {
        /// <summary>
        /// Sound name played on click; set at start from the const table.
        /// </summary>
        public static string defaultClickSound { get; set; }

        public override void OnPointerClick(PointerEventData eventData)
        {
            if (IsInteractable())
            {
                TMonoSingleton<AudioMgr>.S.PlaySound(defaultClickSound);
            }
            base.OnPointerClick(eventData);
        }
    }
}
