// Stand-in for the Facebook SDK for Unity (Facebook.Unity): init, login with read and with publish
// permissions, logout, Graph calls, app requests and link shares, answered at once by the
// in-memory Graph of GraphServer.cs. The login is kept in PlayerPrefs, as the SDK keeps its token.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public enum HttpMethod { GET, POST, DELETE }
    public enum OGActionType { SEND, ASKFOR, TURN }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }
    public interface IGraphResult : IResult { Texture2D Texture { get; } }
    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IAppRequestResult : IResult { }
    public interface IShareResult : IResult { }

    class Result : IGraphResult, ILoginResult, IAppRequestResult, IShareResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public Texture2D Texture { get; set; }
        public AccessToken AccessToken { get; set; }
        public override string ToString() { return Error ?? RawResult; }
    }

    public class AccessToken
    {
        public string UserId;
        public List<string> Permissions;
        public static AccessToken CurrentAccessToken;
    }

    public static class FB
    {
        const string KEY_LOGIN = "fb.login.permissions";
        public static bool IsInitialized;
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>Takes up the login kept from an earlier run.</summary>
        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            string kept = PlayerPrefs.GetString(KEY_LOGIN);
            // The restored token holds only UserId and Permissions, while the SDK's AccessToken
            // also carries a token string and an expiry, which this stub lacks.
            if (kept != "") AccessToken.CurrentAccessToken = new AccessToken { UserId = GraphServer.PlayerId, Permissions = kept.Split(',').ToList() };
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp() { Engine.Print("[facebook] app activated"); }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) { LogIn(permissions, callback); }
        /// <summary>
        /// Read and publish logins take one path here, with no check of which kind of permission is
        /// asked and no login dialog, while the SDK shows a dialog the person can decline.
        /// </summary>
        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) { LogIn(permissions, callback); }

        /// <summary>Logs in as the Graph's player and grants what is asked, beside what was granted.</summary>
        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Result result = GraphServer.Reachable(false);
            if (result.Error == null)
            {
                List<string> granted = IsLoggedIn ? AccessToken.CurrentAccessToken.Permissions : new List<string>();
                // Union keeps each permission once, so asking again for a granted one adds
                // nothing; nothing asked for is ever refused here.
                AccessToken.CurrentAccessToken = new AccessToken { UserId = GraphServer.PlayerId, Permissions = granted.Union(permissions).ToList() };
                PlayerPrefs.SetString(KEY_LOGIN, string.Join(",", AccessToken.CurrentAccessToken.Permissions));
                result = GraphServer.Answer(new JsonObject { ["user_id"] = GraphServer.PlayerId });
                result.AccessToken = AccessToken.CurrentAccessToken;
                Engine.Print("[facebook] logged in as " + GraphServer.PlayerId + " with " + PlayerPrefs.GetString(KEY_LOGIN));
            }
            if (callback != null) callback(result);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            PlayerPrefs.SetString(KEY_LOGIN, "");
            Engine.Print("[facebook] logged out");
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            Result result = GraphServer.Call(query, method, formData);
            if (callback != null) callback(result);
        }

        public static void AppRequest(string message, OGActionType actionType, string objectId, IEnumerable<string> to, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            // The data and title are ignored and no request dialog is shown, unlike the SDK, which
            // passes both to its dialog.
            Result result = GraphServer.Request(actionType.ToString().ToLower(), message, objectId, to);
            if (callback != null) callback(result);
        }

        /// <summary>An invite: a request with no action.</summary>
        public static void AppRequest(string message, IEnumerable<string> to, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            Result result = GraphServer.Request("invite", message, null, to);
            if (callback != null) callback(result);
        }

        /// <summary>
        /// The photo is ignored and no share dialog is shown, while the SDK opens one the person
        /// can cancel.
        /// </summary>
        public static void ShareLink(System.Uri contentURL, string contentTitle, string contentDescription, System.Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            Result result = GraphServer.Share(contentURL + " " + contentTitle + ": " + contentDescription);
            if (callback != null) callback(result);
        }
    }
}
