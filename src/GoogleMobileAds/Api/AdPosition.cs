namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the positions on the screen that <see cref="BannerView" />
    /// can be displayed in.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Explicit numbers. Changing one changes the integer that position converts to.
        /// </summary>
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5,
        Center = 6
    }
}
