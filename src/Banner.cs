/*
 * Initializes Unity Ads with the inspector's testMode flag, then checks every half second until
 * the banner placement is ready and shows it once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

public class Banner : MonoBehaviour
{
    public string placementId = "banner";
    private string gameId = "YOUR_GAME_ID";
    public bool testMode;
    private void Start()
    {
        Advertisement.Initialize(gameId, testMode);
        StartCoroutine(ShowBannerWhenReady());
    }
    IEnumerator ShowBannerWhenReady()
    {
        while (!Advertisement.IsReady(placementId))
        {
            yield return new WaitForSeconds(0.5f);
        }
        Advertisement.Banner.Show(placementId);
    }

}
