// Stand-in for the ad service's Android bridge: asked for a video ad, it shows none and counts the
// asks.
using UnityEngine;

public static class AndroidModel
{
    public static int videoAdsAsked;

    public static void AdShowVideoAd()
    {
        videoAdsAsked++;
        Debug.Log("ad service stand-in: video ad asked, none shown");
    }
}
