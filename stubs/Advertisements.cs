// Stand-in for Unity Ads, an ad service: once initialised every placement is ready, and a shown
// video ends on the next frame, watched to the end unless a test sets another result. Nothing is
// shown.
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

        /// <summary> Set by tests only: what the next shown videos report. </summary>
        public static ShowResult Result { get; set; } = ShowResult.Finished;

        public static void Show(string placementId, ShowOptions showOptions) => Engine.NextFrame(() => showOptions?.resultCallback?.Invoke(Result));
    }
}
