// Stand-in for the Unity Monetization ad service (UnityEngine.Monetization): no ad is fetched; a
// placement is ready once the service is initialized, and showing one prints it and reports Finished.
using System;

namespace UnityEngine.Monetization
{
    public static class Monetization
    {
        static bool initialized;

        public static bool isSupported => true;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        public static bool IsReady(string placementId) => initialized;

        public static ShowAdPlacementContent GetPlacementContent(string placementId)
        {
            return new ShowAdPlacementContent { placementId = placementId };
        }
    }

    public enum ShowResult { Failed, Skipped, Finished }

    public delegate void ShowAdFinishCallback(ShowResult result);

    public class ShowAdCallbacks
    {
        public ShowAdFinishCallback finishCallback;
    }

    public class ShowAdPlacementContent
    {
        public string placementId;

        public void Show(ShowAdCallbacks options) => Show(options.finishCallback);

        public void Show(ShowAdFinishCallback finishCallback)
        {
            Console.WriteLine("[ad] " + placementId);
            finishCallback(ShowResult.Finished);
        }
    }
}
