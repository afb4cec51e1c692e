// Stand-in for Facebook's SDK (Facebook.Unity) and the base and log of its example menus
// (Facebook.Unity.Example). Nothing reaches Facebook: each call says on standard output what it
// would do and answers its callback with a result that names the call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public interface IResult
    {
        string RawResult { get; }
    }

    public interface IShareResult : IResult { }
    public interface IAppLinkResult : IResult { }
    public interface IAccessTokenRefreshResult : IResult { }

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    class Result : IShareResult, IAppLinkResult, IAccessTokenRefreshResult
    {
        public string RawResult { get; set; }
    }

    public static class Constants
    {
        public static bool IsMobile => Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
    }

    public static class FB
    {
        public static string AppId = "0";

        static void Answer<T>(string call, FacebookDelegate<T> callback) where T : IResult
        {
            Console.WriteLine(call);
            // The stub's RawResult is the text of the call, whereas the SDK puts the response
            // Facebook sent back there.
            callback?.Invoke((T)(IResult)new Result { RawResult = call });
        }

        public static void Init(Action onInitComplete, Action<bool> onHideUnity, string authResponse)
        {
            Console.WriteLine("FB.Init");
            // Here onInitComplete runs at once inside Init and onHideUnity is never called.
            // Facebook's SDK finishes initialising asynchronously and calls onInitComplete later.
            onInitComplete?.Invoke();
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            Answer("FB.ShareLink " + contentURL + " \"" + contentTitle + "\" \"" + contentDescription + "\"", callback);
        }

        public static void LogAppEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
        {
            Console.WriteLine("FB.LogAppEvent " + logEvent + " " + string.Join(", ", parameters));
        }

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback) { Answer("FB.GetAppLink", callback); }

        public static class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback)
            {
                Answer("FB.Mobile.RefreshCurrentAccessToken", callback);
            }

            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback)
            {
                Answer("FB.Mobile.FetchDeferredAppLinkData", callback);
            }
        }
    }
}

namespace Facebook.Unity.Example
{
    public static class LogView
    {
        public static void AddLog(string log) { Console.WriteLine(log); }
    }

    public abstract class MenuBase : MonoBehaviour
    {
        protected string Status { get; set; }

        protected abstract void GetGui();

        protected void OnGUI() { GetGui(); }

        protected bool Button(string label) => GUILayout.Button(label);

        protected void HandleResult(IResult result)
        {
            Status = "Result: " + result.RawResult;
            LogView.AddLog(Status);
        }
    }
}
