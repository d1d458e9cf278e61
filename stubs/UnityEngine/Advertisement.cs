// Stands in for Unity's ad service: no ad is fetched; Show prints a line and reports the ad finished.
using System;

namespace UnityEngine.Advertisements {

    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement {
        static bool initialized;

        public static bool isSupported { get { return true; } }

        public static void Initialize(string gameId) {
            PlayerLoop.Say("Advertisement.Initialize " + gameId);
            initialized = true;
        }

        public static bool IsReady() { return initialized; }

        public static void Show(string placementId, ShowOptions options) {
            PlayerLoop.Say("Advertisement.Show " + placementId);
            options.resultCallback(ShowResult.Finished);
        }
    }
}
