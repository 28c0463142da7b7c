namespace GoogleMobileAds.Api {
    // Specifies a publisher user's gender.
    public enum Gender {
        /// <summary>
        /// The implicit values 0, 1 and 2 match GoogleGender's explicit ones, so keep this order.
        /// </summary>
        Unknown,
        Male,
        Female
    }
}
