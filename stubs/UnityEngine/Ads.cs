// Engine stand-in: the ads service the scripts call. It shows nothing: it tells the host which
// placement was asked for and reports every ad as finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static void Initialize(string gameId, bool testMode = false) { }
        public static bool IsReady(string placementId = null) { return true; }
        public static void Show(string placementId) { Show(placementId, null); }
        public static void Show(string placementId, ShowOptions options)
        {
            Engine.Notify("ad " + placementId);
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
        }

        public static class Banner
        {
            public static void Show(string placementId) { Engine.Notify("ad " + placementId + " shown"); }
            public static void Hide() { Engine.Notify("ad banner hidden"); }
        }
    }
}
