/*
 * Shows the rewardedVideo placement on request. ShowAd starts a coroutine that checks readiness
 * every frame, then shows the content, when it is a show-ad placement, with AdFinished as the
 * callback.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Monetization;

public class RewardedAdsPlacement : MonoBehaviour
{
    public string placementId = "rewardedVideo";

    public void ShowAd()
    {
        StartCoroutine(WaitForAd());
    }

    IEnumerator WaitForAd()
    {  
        while (!Monetization.IsReady(placementId))
        {
            yield return null;
        }

        ShowAdPlacementContent ad = Monetization.GetPlacementContent(placementId) as ShowAdPlacementContent;

        if (ad != null)
        {
            ad.Show(AdFinished);
        }
    }

    void AdFinished(ShowResult result)
    {
        
    }
}
