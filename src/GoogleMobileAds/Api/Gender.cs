namespace GoogleMobileAds.Api
{
    // Represents the gender of the user.
    public enum Gender
    {
        // Indicates that gender is not specified.
        Unknown = 0,

        // Indicates that the user is male.
        Male = 1,

        // Indicates that the user is female.
        Female = 2
    }
}
