// Stand-in for the Facebook SDK and its example base: FB answers from what it is given. Nobody is
// signed in, the app was not opened from a link, and no payment is ever made.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }

    public interface IAccessTokenRefreshResult : IResult
    {
    }

    public interface IAppLinkResult : IResult
    {
    }

    public interface IPayResult : IResult
    {
    }

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    class Result : IAccessTokenRefreshResult, IAppLinkResult, IPayResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
    }

    public static class Constants
    {
        public static bool IsMobile => Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
    }

    public static class FB
    {
        // A placeholder setting: the game's Facebook app id.
        public static string AppId = "YOUR_FB_APP_ID";

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback) =>
            callback(new Result { RawResult = "{\"url\":\"\"}" });

        /// <summary>
        /// valueToSum is ignored in this stub, while the SDK sends it with the event.
        /// </summary>
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) =>
            Debug.Log("FB.LogAppEvent " + logEvent + " " + string.Join(", ", (parameters ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + p.Value)));

        public static class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback) =>
                callback(new Result { Error = "No access token: nobody is signed in" });

            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback) =>
                callback(new Result { RawResult = "{\"url\":\"\"}" });
        }

        public static class Canvas
        {
            /// <summary>
            /// Pay in this stub calls back at once with an error for any product, whereas the SDK
            /// opens the payment dialog and reports what the player did.
            /// </summary>
            public static void Pay(string product, string action, int quantity, int? quantityMin, int? quantityMax,
                string requestId, string pricepointId, string testCurrency, FacebookDelegate<IPayResult> callback) =>
                callback(new Result { Error = "Unpaid: no payment was made for product \"" + product + "\"" });
        }
    }
}

namespace Facebook.Unity.Example
{
    public static class LogView
    {
        /// <summary>
        /// In the SDK's example, AddLog adds the text to its on-screen log view; in this stub it
        /// only prints the text.
        /// </summary>
        public static void AddLog(string log) => Debug.Log("LogView: " + log);
    }

    /// <summary>
    /// An example menu drawn in OnGUI through GetGui; HandleResult shows a result in Status and logs it.
    /// </summary>
    public abstract class MenuBase : MonoBehaviour
    {
        string status = "Ready";

        protected string Status
        {
            get => status;
            set
            {
                status = value;
                Debug.Log("Status: " + value);
            }
        }

        protected abstract void GetGui();

        void OnGUI()
        {
            GetGui();
            GUILayout.Label(Status);
        }

        protected bool Button(string label) => GUILayout.Button(label);

        protected void LabelAndTextField(string label, ref string text)
        {
            GUILayout.Label(label);
            text = GUILayout.TextField(text);
        }

        protected void HandleResult(IResult result)
        {
            Status = result.Error == null ? "Success" : "Error";
            LogView.AddLog(result.Error ?? result.RawResult);
        }
    }
}
