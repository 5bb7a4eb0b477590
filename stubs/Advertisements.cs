// Stand-in for the ad service (UnityEngine.Advertisements), which is not rebuilt: an ad is always
// ready, and showing one stands for an ad watched to the end. Each placement shown is added to
// shown ("" for the default one).
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static readonly List<string> shown = new List<string>();

        public static bool IsReady() => true;

        public static bool IsReady(string placementId) => true;

        public static void Show() => shown.Add("");

        public static void Show(string placementId, ShowOptions showOptions)
        {
            shown.Add(placementId);
            showOptions.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
