/*
 * Declares internal callbacks that forward in-app purchase results and sku validity checks.
 */
using System;

namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    internal interface IInAppPurchaseListener
    {
        void FireOnInAppPurchaseFinished(IInAppPurchaseResult result);
        bool FireIsValidPurchase(String sku);
    }
}
