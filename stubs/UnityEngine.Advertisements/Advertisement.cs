// Stand-in for the Unity Ads service: ready once initialised; showing an ad prints a line and reports
// that the ad was watched to its end.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId) => initialized = true;

        public static bool IsReady(string placementId) => initialized;

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Advertisement: " + placementId + " shown");
            options.resultCallback(ShowResult.Finished);
        }
    }
}
