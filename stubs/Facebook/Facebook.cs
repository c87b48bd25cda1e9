// Stand-in for the Facebook SDK: sign-in and the graph request for "me". Init completes on a later frame; a login is
// cancelled by the user unless a test's own call (FB.SetTestAccount) supplies an account, whose token the PlayFab
// stand-in then accepts, and whose id and name "me" answers. FB.Reset() for tests.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook
{
    public class AccessToken
    {
        public string UserId { get; private set; }
        public string TokenString { get; private set; }
        internal AccessToken(string userId, string tokenString) { UserId = userId; TokenString = tokenString; }
    }

    public class LoginResult
    {
        public bool Cancelled { get; internal set; }
        public AccessToken AccessToken { get; internal set; }
    }

    public enum HttpMethod { GET }

    public class GraphResult
    {
        public string Error { get; internal set; }
        public IDictionary<string, object> ResultDictionary { get; internal set; }
    }

    public static class FB
    {
        static string s_Id, s_Token, s_Name;

        public static void Init(Action onInitComplete) { Engine.Post(() => onInitComplete()); }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<LoginResult> callback)
        {
            Engine.Post(() =>
            {
                var result = new LoginResult { Cancelled = s_Id == null };
                if (!result.Cancelled) result.AccessToken = new AccessToken(s_Id, s_Token);
                callback(result);
            });
        }

        public static void LogOut() { }

        // A graph request: "me?fields=...", the fields asked for (id, name) of the account a test supplied.
        public static void API(string query, HttpMethod method, Action<GraphResult> callback)
        {
            Engine.Post(() =>
            {
                var result = new GraphResult();
                if (s_Id == null || !query.StartsWith("me?fields=")) result.Error = "Unsupported request: " + query;
                else
                {
                    var me = new Dictionary<string, object> { { "id", s_Id }, { "name", s_Name } };
                    result.ResultDictionary = query.Substring(10).Split(',').Where(me.ContainsKey).ToDictionary(f => f, f => me[f]);
                }
                callback(result);
            });
        }

        // Test hook: the user has this account and accepts the next logins (null id: the user cancels again).
        public static void SetTestAccount(string userId, string token, string name)
        {
            s_Id = userId; s_Token = token; s_Name = name;
            if (userId != null) PlayFab.PlayFabServer.State.FacebookTokens[token] = new[] { userId, name };
        }

        public static void Reset() { s_Id = s_Token = s_Name = null; }
    }
}
