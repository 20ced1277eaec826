// Stand-in for Unity Ads, an ad service: once initialised every placement is ready, and a shown
// video reports that it was watched to the end. Nothing is shown.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId) => isInitialized = true;

        public static bool IsReady(string placementId) => isInitialized;

        public static void Show(string placementId, ShowOptions showOptions) => showOptions?.resultCallback?.Invoke(ShowResult.Finished);
    }
}
