using UnityEngine;
using System.Collections;
namespace SydaTia.Game
{
    /// <summary>
    /// 处理renderhue2d下的物件
    /// </summary>
    public class MaskBgParent : MonoBehaviour
    {
        // Use this for initialization
        private IEnumerator Start()
        {
            // Waits until the end of the first frame so the Canvas is set after other setup has
            // run in that frame.
            yield return new WaitForEndOfFrame();
            SetOrder();
        }

        /// <summary>
        /// 设置minbgparent的order
        /// </summary>
        public void SetOrder()
        {
            GetComponent<Canvas>().overrideSorting = true;
            GetComponent<Canvas>().pixelPerfect = false;
            // The highest (16-bit) sort order puts this canvas above canvases using ordinary orders.
            GetComponent<Canvas>().sortingOrder = short.MaxValue;
            // Disabled afterwards since the order only needs setting once.
            enabled = false;
        }
    }
}
