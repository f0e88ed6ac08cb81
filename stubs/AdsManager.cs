// Stand-in for the game's ad service (Chartboost, AdMob, Unity Ads, ironSource): no network, it
// only prints which ad would show.
using UnityEngine;

public class AdsManager {
    public static AdsManager instance = new AdsManager();

    public void ShowChartboost() {
        Engine.Print("Ad: Chartboost interstitial");
    }

    public void ShowAdmobBanner() {
        Engine.Print("Ad: AdMob banner shown");
    }

    public void HideAdmobBanner() {
        Engine.Print("Ad: AdMob banner hidden");
    }

    public void ShowUnityAd() {
        Engine.Print("Ad: Unity ad");
    }

    public void ShowIronsourceInterstitial() {
        Engine.Print("Ad: ironSource interstitial");
    }
}
