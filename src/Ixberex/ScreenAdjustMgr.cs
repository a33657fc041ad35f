using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Tells the screen shape: a screen whose long side is more than twice its short side is a
    /// notched, iPhone X-like screen.
    /// </summary>
    public class ScreenAdjustMgr : TSingleton<ScreenAdjustMgr>
    {
        public ScreenType GetScreenType()
        {
            float longSide = Mathf.Max(Screen.width, Screen.height);
            float shortSide = Mathf.Min(Screen.width, Screen.height);
            if (shortSide > 0 && longSide / shortSide > 2f)
            {
                return ScreenType.IPhoneX;
            }
            return ScreenType.Normal;
        }
    }
}
