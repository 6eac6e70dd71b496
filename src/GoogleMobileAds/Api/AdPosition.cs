namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The position on the screen where the <see cref="BannerView"/> will be
    /// placed. An AdView can only support positioning at the top and bottom of
    /// the screen. For arbitrary ad placement, see
    /// <see cref="GoogleMobileAds.Common.NativeExpressAdView"/>.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Only these seven fixed spots are offered. Top is 0, so a position left at its default
        /// places the banner at the top.
        /// </summary>
        Top = 0,          // Positions the banner at the top of the screen.
        Bottom = 1,       // Positions the banner at the bottom of the screen.
        TopLeft = 2,      // Positions the banner at the top left of the screen.
        TopRight = 3,     // Positions the banner at the top right of the screen.
        BottomLeft = 4,   // Positions the banner at the bottom left of the screen.
        BottomRight = 5,  // Positions the banner at the bottom right of the screen.
        Center = 6,       // Positions the banner at the center of the screen.
    }
}
