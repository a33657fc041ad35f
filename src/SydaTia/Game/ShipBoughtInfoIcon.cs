/*
 * One ship slot in a bought-ships grid. The owner sets ShipId, then calls ShowUnlocked with a
 * bought count to show the ship's image, or ShowLocked to show the lock icon with 0. The image is
 * loaded through a ResLoader that is created on first use and kept by the icon.
 */
using Ixberex;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class ShipBoughtInfoIcon : MonoBehaviour
    {
        [SerializeField]
        private Text m_ShipBoughtNumText;
        [SerializeField]
        private Image m_ShipIcon;
        [SerializeField]
        private Image m_ShipLockedIcon;

        /// <summary>
        /// The id is -1 until the owner assigns one, and ShowUnlocked needs a valid id for its
        /// table lookup.
        /// </summary>
        private int m_ShipId = -1;
        private ResLoader m_resLoader;

        public int ShipId
        {
            get
            {
                return m_ShipId;
            }
            set
            {
                m_ShipId = value;
            }
        }

        public void ShowUnlocked(int boughtNum)
        {
            //disable lock
            m_ShipLockedIcon.gameObject.SetActive(false);
            m_ShipIcon.gameObject.SetActive(true);
            // Each call loads the texture and builds a new Sprite, even for the same ship.
            m_ShipIcon.sprite = GetTextureByName(TDShipTable.GetShipData(m_ShipId).imageAsset);
            m_ShipBoughtNumText.text = boughtNum.ToString();
            // A count above 0 gets one colour, while zero gets the other colour, the same one
            // ShowLocked uses.
            if (boughtNum > 0)
            {
                m_ShipBoughtNumText.color = Helper.String2ColorHex("78FFB1FF");
            }
            else
            {
                m_ShipBoughtNumText.color = Helper.String2ColorHex("3D8EFDFF");
            }
        }

        public void ShowLocked()
        {
            print("locked");
            m_ShipLockedIcon.gameObject.SetActive(true);
            m_ShipIcon.gameObject.SetActive(false);
            m_ShipBoughtNumText.text = 0.ToString();
            m_ShipBoughtNumText.color = Helper.String2ColorHex("3D8EFDFF");
        }

        public Sprite GetTextureByName(string _strIconName)
        {
            if (m_resLoader == null)
            {
                // The loader is allocated once per icon and reused for every later load.
                m_resLoader = ResLoader.Allocate("ShipItemResLoader");
            }
            //加载Texture2D
            Texture2D texture = m_resLoader.LoadSync(_strIconName) as Texture2D;
            // The sprite covers the whole texture with a centred pivot. The loaded asset must be a
            // Texture2D, or texture is null and width throws.
            Sprite mySprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            return mySprite;
        }

    }
}
