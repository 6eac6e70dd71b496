namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Various genders.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is 0, so a default-initialized Gender is Unknown.
        /// </summary>
        Unknown = 0,    // Unknown gender.
        Male = 1,       // The user is male.
        Female = 2,     // The user is female.
    }
}
