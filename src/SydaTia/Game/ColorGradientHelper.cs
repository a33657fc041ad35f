/*
 * Picks a colour from evenly spaced gradient stops by blending linearly between the two stops on
 * either side of a 0-to-1 position.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class ColorGradientHelper
    {
        /// <summary>
        /// Blends evenly spaced stops. With 3 colours and percent 0.75: coreFactor 0.5, preIndex 1,
        /// nextFactor 0.5, so halfway between colors[1] and colors[2]. Values below 0 are not
        /// clamped.
        /// </summary>
        public static Color CalculateColor(Color[] colors, float percent)
        {
            if (percent >= 1)
            {
                return colors[colors.Length - 1];
            }

            // This is the width of one segment between neighbouring stops; 3 colours give 0.5, and
            // 5 colours give 0.25.
            float coreFactor = 1.0f / (colors.Length - 1);

            int preIndex = (int)(percent / coreFactor);

            // Guards the colors[preIndex + 1] read below when the division lands on the last stop.
            if (preIndex >= colors.Length - 1)
            {
                return colors[colors.Length - 1];
            }

            float delta = coreFactor * preIndex;
            // Position inside the segment, running from 0 at colors[preIndex] to 1 at the next
            // stop.
            float nextFactor = (percent - delta) / coreFactor;

            Color colorTemp1 = colors[preIndex];
            Color colorTemp2 = colors[preIndex + 1];
            float factor1 = 1 - nextFactor;

            // Every channel, alpha included, is blended with the same two weights, and those
            // weights sum to 1.
            float rTempResult = colorTemp1.r * factor1 + colorTemp2.r * nextFactor;
            float gTempResult = colorTemp1.g * factor1 + colorTemp2.g * nextFactor;
            float bTempResult = colorTemp1.b * factor1 + colorTemp2.b * nextFactor;
            float aTempResult = colorTemp1.a * factor1 + colorTemp2.a * nextFactor;

            return new Color(rTempResult, gTempResult, bTempResult, aTempResult);
        }
    }
}
