namespace GoogleMobileAds.Api
{
    /// <summary>
    /// PurchaseResolutionType is an enum that represents every type from Success to
    /// InvalidProduct which exists as a possible enum to RecordResolution
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// Failure is first, so an unset value reads as Failure.
        /// </summary>
        Failure,

        Success,

        Cancelled,

        InvalidProduct
    }
}
