using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// An interface that handles the responses from Google Mobile Ads mediation adapters.
    /// </summary>
    public interface IInAppPurchaseHandler
    {
        /// <summary>
        /// Callback fired when an in-app purchase succeeds.
        /// </summary>
        /// <param name="result"><c>IInAppPurchaseResult</c> that represents an in-app
        /// purchase event, including a <c>FinishPurchase</c> method that processes
        /// the purchase. </param>
        void OnInAppPurchaseFinished(IInAppPurchaseResult result);
        
        /// <summary>
        /// Used to verify whether the provided sku is a valid product purchase.
        /// </summary>
        /// <param name="sku">The unique key identifying the In-App product.</param>
        /// <returns>A boolean value representing whether or not the sku is a
        /// valid purchase.</returns>
        bool IsValidPurchase(String sku);
        
        /// <summary>
        /// The encoded public key that was registered in the Google
        /// Play Developer Console, which is required to validate
        /// in-app billing purchases.
        /// </summary>
        /// <value>The Google android public key.</value>
        string AndroidPublicKey { get; }
    }
}
