// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): no ad is fetched; a placement is
// ready once initialized, and a banner shown is printed.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        public static bool IsReady(string placementId) => initialized;

        public static class Banner
        {
            public static void Show(string placementId)
            {
                Console.WriteLine("[banner] " + placementId);
            }
        }
    }
}
