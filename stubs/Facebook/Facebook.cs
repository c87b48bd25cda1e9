// Stand-in for the Facebook SDK: sign-in only. Init completes on a later frame; a login is cancelled by the user unless
// a test's own call (FB.SetTestAccount) supplies an account, whose token the PlayFab stand-in then accepts. FB.Reset() for tests.
using System;
using System.Collections.Generic;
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
        public string UserName { get; internal set; }
    }

    public static class FB
    {
        static string s_Id, s_Token, s_Name;
        static AccessToken s_Current;

        public static bool IsLoggedIn { get { return s_Current != null; } }

        public static void Init(Action onInitComplete) { Engine.Post(() => onInitComplete()); }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<LoginResult> callback)
        {
            Engine.Post(() =>
            {
                var result = new LoginResult { Cancelled = s_Id == null };
                if (!result.Cancelled) { result.AccessToken = new AccessToken(s_Id, s_Token); result.UserName = s_Name; }
                s_Current = result.AccessToken;
                callback(result);
            });
        }

        public static void LogOut() { s_Current = null; }

        // Test hook: the user has this account and accepts the next logins (null id: the user cancels again).
        public static void SetTestAccount(string userId, string token, string name)
        {
            s_Id = userId; s_Token = token; s_Name = name;
            if (userId != null) PlayFab.PlayFabServer.State.FacebookTokens[token] = new[] { userId, name };
        }

        public static void Reset() { s_Id = s_Token = s_Name = null; s_Current = null; }
    }
}
