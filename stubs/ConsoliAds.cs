// Stands in for the ConsoliAds ad service: a plain stand-in that prints the interstitial that it is
// asked to show.
using UnityEngine;

public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();

    public void initialize(bool userConsent)
    {
    }

    public void ShowInterstitial(int sceneIndex)
    {
        Debug.Log("Ad: interstitial " + sceneIndex);
    }
}
