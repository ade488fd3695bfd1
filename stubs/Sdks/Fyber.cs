// Stand-in for the Fyber ads SDK (FyberPlugin): a plain ad network on this machine. A request is
// answered with a blank ad of its format (or "not available" while HasFill is false); a started ad
// reports its start, then its finish. As the SDK does, callbacks come on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FyberPlugin
{
    public enum AdFormat { INTERSTITIAL, REWARDED_VIDEO }

    public class Settings
    {
    }

    public class Fyber
    {
        // Whether requests get an ad, and the message a started ad finishes with ("CLOSE_FINISHED"
        // for a view to its end, "CLOSE_ABORTED" for one closed early).
        public static bool HasFill = true;
        public static string EndMessage = "CLOSE_FINISHED";
        public static int Requests;

        public static Fyber With(string appId) { return new Fyber(); }
        public Fyber WithSecurityToken(string token) { return this; }
        public Settings Start() { return new Settings(); }

        internal static void Request(AdFormat format)
        {
            Requests++;
            if (HasFill) FyberCallback.Later(() => FyberCallback.RaiseAdAvailable(new Ad(format)));
            else FyberCallback.Later(() => FyberCallback.RaiseAdNotAvailable(format));
        }
    }

    public class Ad
    {
        public AdFormat AdFormat { get; private set; }
        public Ad(AdFormat format) { AdFormat = format; }

        public void Start()
        {
            FyberCallback.Later(() => FyberCallback.RaiseAdStarted(this));
            string message = Fyber.EndMessage;
            FyberCallback.Later(() => FyberCallback.RaiseAdFinished(new AdResult { AdFormat = AdFormat, Status = "OK", Message = message }));
        }
    }

    public class AdResult
    {
        public AdFormat AdFormat;
        public string Status;
        public string Message;
    }

    public class RequestError
    {
        public string Description;
    }

    public class InterstitialRequester
    {
        public static InterstitialRequester Create() { return new InterstitialRequester(); }
        public void Request() { Fyber.Request(AdFormat.INTERSTITIAL); }
    }

    public class RewardedVideoRequester
    {
        public static RewardedVideoRequester Create() { return new RewardedVideoRequester(); }
        public void Request() { Fyber.Request(AdFormat.REWARDED_VIDEO); }
    }

    public static class FyberCallback
    {
        public static event Action<Ad> AdStarted;
        public static event Action<AdResult> AdFinished;
        public static event Action<Ad> AdAvailable;
        public static event Action<AdFormat> AdNotAvailable;
        public static event Action<RequestError> RequestFail;
        public static event Action<string> NativeError;

        internal static void RaiseAdStarted(Ad ad) { AdStarted?.Invoke(ad); }
        internal static void RaiseAdFinished(AdResult result) { AdFinished?.Invoke(result); }
        internal static void RaiseAdAvailable(Ad ad) { AdAvailable?.Invoke(ad); }
        internal static void RaiseAdNotAvailable(AdFormat format) { AdNotAvailable?.Invoke(format); }

        private static readonly Queue<Action> pending = new Queue<Action>();
        private static Dispatcher dispatcher;

        // Tests run many programs in one process: each starts with a new SDK (default answers, no
        // requests counted, no handlers attached, nothing pending).
        public static void Reset()
        {
            Fyber.HasFill = true; Fyber.EndMessage = "CLOSE_FINISHED"; Fyber.Requests = 0;
            AdStarted = null; AdFinished = null; AdAvailable = null; AdNotAvailable = null; RequestFail = null; NativeError = null;
            pending.Clear();
        }

        internal static void Later(Action callback)
        {
            pending.Enqueue(callback);
            if (dispatcher == null) dispatcher = new GameObject("FyberDispatcher").AddComponent<Dispatcher>();
        }

        // Delivers, each frame, the callbacks queued before it.
        private class Dispatcher : MonoBehaviour
        {
            void Update()
            {
                for (int n = pending.Count; n > 0; n--) pending.Dequeue()();
            }
        }
    }
}
