/*
 * An empty tab whose behaviour comes entirely from TabBase.
 */
using SydaTia.Game;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ShopVipTab :TabBase
{
    #region Fields

    #endregion


    #region Methods

   
    #endregion
}
