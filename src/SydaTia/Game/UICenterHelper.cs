/*
 * Static helpers that centre a pair of UI elements horizontally around the parent's x = 0, using
 * each element's preferred width plus a gap.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// 总体控制UI的一些基本设置
    /// </summary>
    public class UICenterHelper
    {
        public static void CenterImageWithText(Image img, Text text, float offset)
        {
            float textWidth = text.preferredWidth;
            float imgWidth = img.preferredWidth;
            float totalWidth = textWidth + imgWidth + offset;

            // The first element is placed by its centre and the second by its left edge, so the
            // pair is centred only if their pivots match that. Example: an image of 40, a text of
            // 100 and a gap of 10 give a total of 150, left -75, image x -55 and text x -25.
            float left = -totalWidth * 0.5f;

            Vector3 imgPos = img.transform.localPosition;

            imgPos.x = left + imgWidth * 0.5f;
            img.transform.localPosition = imgPos;

            Vector3 textPos = text.transform.localPosition;
            textPos.x = left + imgWidth + offset;
            text.transform.localPosition = textPos;
        }

        public static void CenterTextWithText(Text textOne, Text textTwo, float offset)
        {
            float textWidth = textOne.preferredWidth;
            float textTwoWidth = textTwo.preferredWidth;
            float totalWidth = textWidth + textTwoWidth + offset;

            float left = -totalWidth * 0.5f;

            Vector3 textOnePos = textOne.transform.localPosition;
            // Same layout as CenterImageWithText, with textOne taking the image's place.
            textOnePos.x = left + textWidth * 0.5f;
            textOne.transform.localPosition = textOnePos;

            Vector3 textTwoPos = textTwo.transform.localPosition;
            textTwoPos.x = left + textWidth+ offset;
            textTwo.transform.localPosition = textTwoPos;
        }
    }
}
