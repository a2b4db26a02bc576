namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The interface that encapsulate the in-app purchase task that needs to be performed.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Used to verify, store, and acknowledge the in-app purchase event.
        /// </summary>
        void FinishPurchase();

        /// <summary>
        ///  Returns the product id
        /// </summary>
        string ProductId { get; }
    }
}
