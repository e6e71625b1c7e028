// Stand-in for the ConsoliAds ads service (ConsoliDLL and GameConsolidated are the namespaces that
// the scripts import). No ad is fetched or shown: banners and interstitials are only logged, a
// rewarded video is always ready, and showing one plays it to the end, which raises the event.
// Nothing here sets "RemoveAds".
using System;
using UnityEngine;

namespace ConsoliDLL { }

namespace GameConsolidated { }

public class ConsoliAds
{
    public enum AdSpace { Game }

    public static ConsoliAds Instance { get; } = new ConsoliAds();

    public static event Action onRewardedVideoAdCompletedEvent;

    public void ShowBanner(int sceneIndex) => Debug.Log("Ads: banner " + sceneIndex);

    public void ShowInterstitial(int sceneIndex) => Debug.Log("Ads: interstitial " + sceneIndex);

    public bool IsRewardedVideoAvailable(AdSpace space) => true;

    public void ShowRewardedVideo(AdSpace space)
    {
        Debug.Log("Ads: rewarded video " + space + " watched");
        onRewardedVideoAdCompletedEvent?.Invoke();
    }
}
