namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Various formats for one or more ads served through a mediation adapter.
    /// </summary>
    public enum NativeAdType
    {
        // Indicates a custom native template ad.
        CustomTemplate = 0,
    }
}
