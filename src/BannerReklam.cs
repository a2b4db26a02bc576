/*
 * Builds a bottom-left banner ad as soon as the object starts, loads one ad through a request that
 * flags a simulator and a test device, and keeps the banner hidden after loading.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds;

public class BannerReklam : MonoBehaviour
{

    public BannerView reklamObjesi; // Adında da anlaşılacağı üzere, reklamı yöneten nesnemiz.
    AdRequest reklamiAl; // Reklam talebi

    void Start()
    {
        reklamObjesi = new BannerView("YOUR_AD_UNIT_ID", AdSize.Banner, AdPosition.BottomLeft);
        reklamiAl = new AdRequest.Builder().AddTestDevice("SIMULATOR")
                                           .AddTestDevice("YOUR_TEST_DEVICE_ID")
                                           .Build(); // Reklam talebi oluşturma.
        reklamObjesi.LoadAd(reklamiAl);
        reklamObjesi.Hide();
    }

    



}
