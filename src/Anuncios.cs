/*
 * Shows a Unity Monetization video ad no more than once every 300 seconds and logs how each
 * showing ended. Start records the current time and initializes the service. Callers run ShowAd as
 * a coroutine, and it passes the outcome to HandleShowResult.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Monetization;

public class Anuncios : MonoBehaviour
{
    private float segundosCadaAnuncioVisto = 300f;

    public float segundos;
    public string placementId = "video";

    string gameId = "YOUR_GAME_ID";
    private void Start()
    {
        segundos = Time.time;

        if (Monetization.isSupported)
        {
            Monetization.Initialize(gameId, false);
        }
    }

    public IEnumerator ShowAd()
    {
        // Example: with segundos at 10, calls before Time.time 310 do nothing. The timer restarts
        // before the readiness check, so a call made while the ad isn't ready still pushes the
        // next chance 300 seconds out.
        if (Time.time > segundos + segundosCadaAnuncioVisto)
        {
            segundos = Time.time;

            if (Monetization.IsReady(placementId))
            {
                yield return new WaitForSeconds(0.25f);
                ShowAdCallbacks options = new ShowAdCallbacks();
                options.finishCallback = HandleShowResult;
                (Monetization.GetPlacementContent(placementId) as ShowAdPlacementContent).Show(options);
            }
        }
    }

    public void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            Debug.Log("Anuncio finalizado");
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("The player skipped the video - DO NOT REWARD!");
        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
        }
    }

}
