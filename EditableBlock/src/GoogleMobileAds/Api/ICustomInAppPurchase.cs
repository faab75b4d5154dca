namespace GoogleMobileAds.Api
{
    /// <summary>
    /// ICustomInAppPurchase is an interface implemented by objects that correspond to InApp purchases
    /// in a public facing interface. RecordResolution should be implemented to take the input and
    /// notify any backend service of the results of an attempted purchase.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        string ProductId { get; }

        /// <summary>
        /// Receives one of four outcomes, including Cancelled and InvalidProduct.
        /// </summary>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
