namespace ChartboostSDK
{
    /// <summary>
    /// Defines the level type constants that are required by SetPlayerLevel()
    /// </summary>
    public enum CBLevelType
    {
        /// <summary>
        /// The values are explicit and start at 1, so a zero-initialized CBLevelType matches no
        /// member and must be assigned before use. Changing a number here changes which constant
        /// SetPlayerLevel receives.
        /// </summary>
        HIGHEST_LEVEL_REACHED = 1,
        CURRENT_AREA = 2,
        CHARACTER_LEVEL = 3,
        OTHER_SEQUENTIAL = 4,
        OTHER_NONSEQUENTIAL = 5
    }

    /// <summary>
    /// Defines the Status bar behavior to use with in the Chartboost SDK.
    /// </summary>
    public enum CBStatusBarBehavior
    {
        /// <summary>
        /// Ignore any status bar display on regardless of the device version.
        /// </summary>
        Ignore,

        /// <summary>
        /// Automatically show the devices status bar of the app is running on iOS 7.x+ or Android 4.1+
        /// </summary>
        RespectButtons,

        /// <summary>
        /// Always show the status bar if the app is running on either iOS 7.x+ or Android 4.1+
        /// </summary>
        Respect
    }

    /// <summary>
    /// Defines the errors which occur after processing click from Ad. Listen to {@link ChartboostDelegate#didFailToRecordClick(String, CBClickError)} to know where the error occured
    /// </summary>
    public enum CBClickError
    {
        /*
         * URI had invalid protocol
         */
        UriInvalid,

        /*
         * URI does not recognized by any external Activity.
         */
        UriUnrecognized,

        /*
         * Age Gate validation failed
         */
        AgeGateFailure,

        /*
         * Internal error - check logcat
         */
        Internal
    }
}
