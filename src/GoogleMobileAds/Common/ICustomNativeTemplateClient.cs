namespace GoogleMobileAds.Common
{
    using System.Collections.Generic;

    /// <summary>
    /// Internal, so only this assembly can implement or call it. Text and images are fetched by
    /// string key, and clicks and impressions are reported back through the same client.
    /// </summary>
    internal interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Gets the unique ID of the custom native template.
        /// </summary>
        string GetTemplateId();

        /// <summary>
        /// Gets the image associated with this custom native template ad.
        /// </summary>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Gets the available asset names.
        /// </summary>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Gets the text for the specified key.
        /// </summary>
        string GetText(string key);

        /// <summary>
        /// Performs the click for the specified asset.
        /// </summary>
        /// <param name="assetName">Asset name.</param>
        void PerformClick(string assetName);

        /// <summary>
        /// Records an impression.
        /// </summary>
        void RecordImpression();
    }
}
