/*
 * Keeps one interstitial ad loaded: Start requests the first one, and each close triggers the load
 * of a fresh one.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InstertitialReklam : MonoBehaviour
{
    private InterstitialAd InstertitialReklamObjesi;

    private void Start()
    {
        InstertitialAdversitingLoad(null, null);
    }

    public IEnumerator InstertitialReklamiGoster()
    {
        // Polls once per frame until the current ad reports loaded, then shows it.
        while (!InstertitialReklamObjesi.IsLoaded())
        {
            yield return null;
        }
        InstertitialReklamObjesi.Show();
    }

    public void InstertitialAdversitingLoad(object sender, EventArgs args)
    {
        // The previous ad is destroyed before a new one is made, so only one is held at a time.
        // The event-handler signature lets this method double as the AdClosed callback.
        if (InstertitialReklamObjesi != null)
        {
            InstertitialReklamObjesi.Destroy();
        }
        this.InstertitialReklamObjesi = new InterstitialAd("YOUR_AD_UNIT_ID");
        InstertitialReklamObjesi.AdClosed += InstertitialAdversitingLoad;
        AdRequest request = new AdRequest.Builder()
            .AddTestDevice("SIMULATOR")
            .AddTestDevice("YOUR_TEST_DEVICE_ID")
            .Build();
        InstertitialReklamObjesi.LoadAd(request);
    }
    
}
