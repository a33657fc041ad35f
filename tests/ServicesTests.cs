using System.Linq;
using GoogleMobileAds.Api;
using SydaTia.Game;
using UnityEngine;
using Xunit;

/// <summary>
/// Rewarded ads reach the game only through the ad callback: a watched ad pays, a skipped or
/// failed one pays nothing.
/// </summary>
public class ServicesTests
{
    static int ShipsOnSlots(int shipId)
    {
        return Object.FindObjectsOfType<ShipMergeBtnContainer>().Count(c => c.IsFilled && c.ShipMergeBtn.ShipID == shipId);
    }

    [Theory]
    [InlineData(AdAnswer.Rewarded, true, 1)]
    [InlineData(AdAnswer.Skipped, true, 0)]
    [InlineData(AdAnswer.Failed, false, 0)]
    public void AdShipOffer_PaysOnlyAWatchedAd(AdAnswer answer, bool shown, int shipsGained)
    {
        AdNetworkStandIn.Answer = answer;
        try
        {
            GameBoot.Start();
            int before = ShipsOnSlots(1001);

            Assert.Equal(shown, BuyShipDataHandler.S.OnAdBuyClick(1001));
            EngineLoop.Run(1f);

            Assert.Equal(before + shipsGained, ShipsOnSlots(1001));
        }
        finally
        {
            AdNetworkStandIn.Answer = AdAnswer.Rewarded;
        }
    }
}
