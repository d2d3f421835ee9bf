// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no network. Initialize makes it
// ready; Show prints what was asked and hands the rewarded video's result (a static field that a
// test may set) to the callback.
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
        /// <summary>Finished: the video played to its end.</summary>
        public static ShowResult result = ShowResult.Finished;
        static bool ready;

        public static bool isSupported => true;

        public static void Initialize(string gameId)
        {
            ready = true;
            Console.WriteLine("[ad] initialize " + gameId);
        }

        public static bool IsReady() => ready;

        public static void Show() => Console.WriteLine("[ad] interstitial");

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine($"[ad] {placementId}: {result}");
            options.resultCallback?.Invoke(result);
        }
    }
}
