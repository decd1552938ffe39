// Stand-in for UnityEngine.Advertisements, the ad service: Load makes a placement ready, Show consumes
// it, prints it and answers Finished; the banner prints when it appears or goes.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static readonly HashSet<string> ready = new HashSet<string>();

        static bool isInitialized;

        internal static void Reset()
        {
            ready.Clear();
            isInitialized = Banner.isShowing = false;
        }

        public static void Initialize(string gameId, bool testMode) => isInitialized = true;

        public static void Load(string placementId)
        {
            if (isInitialized) ready.Add(placementId);
        }

        public static bool IsReady(string placementId) => ready.Contains(placementId);

        /// <summary>
        /// The callback runs at once, inside Show; the real service calls it only after the ad
        /// closes.
        /// </summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (!ready.Remove(placementId))
            {
                showOptions.resultCallback(ShowResult.Failed);
                return;
            }
            Console.WriteLine("ad shown: " + placementId);
            showOptions.resultCallback(ShowResult.Finished);
        }

        public static class Banner
        {
            public static bool isShowing { get; internal set; }

            public static void Show(string placementId)
            {
                if (!isShowing) Console.WriteLine("banner shown: " + placementId);
                isShowing = true;
            }

            public static void Hide()
            {
                if (isShowing) Console.WriteLine("banner hidden");
                isShowing = false;
            }
        }
    }
}
