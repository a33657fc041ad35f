namespace SydaTia.Game
{
    public class ShipTipsHandler
    {
        /// <summary>
        /// Tip kinds passed as the byte tips type of ShipTipsPanelMgr.ShowShipTipsPanel.
        /// </summary>
        public static class ShipTipType
        {
            /// <summary>No merge slot is free (or diamonds are short): the "checker is full" tip.</summary>
            public const byte Warning = (byte)TipsType.ShipFullContain;
        }
    }
}
