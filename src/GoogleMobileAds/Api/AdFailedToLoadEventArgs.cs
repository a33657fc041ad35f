using System;
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Base EventArgs object for ad failure events.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Ad error message.
        /// </summary>
        public string Message { get; set; }
    }
}
