// Stand-in for PlayFab: the title's server, in process. It keeps accounts, user and publisher data, shared groups and
// the store (Data/Store.json), answers the cloud script functions the game calls, and saves its state to
// <Engine.DataFolder>/playfab.json. Test hooks: Unreachable (env PLAYFAB_UNREACHABLE=1), AcceptNextReceipt, Reset().
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using PlayFab.ClientModels;
using PlayFab.Json;
using UnityEngine;

namespace PlayFab
{
    public class PlayFabAccount
    {
        public string PlayFabId;
        public DateTime Created;
        public Dictionary<string, string> Links = new Dictionary<string, string>();
        public string FacebookName;
        public string DisplayName;
        public string Username;
        public string Email;
        public string Password;
        public Dictionary<string, UserDataRecord> Data = new Dictionary<string, UserDataRecord>();
        public Dictionary<string, UserDataRecord> PublisherData = new Dictionary<string, UserDataRecord>();
        public List<string> Friends = new List<string>();
        public int RM;
    }

    public class PlayFabState
    {
        public Dictionary<string, PlayFabAccount> Accounts = new Dictionary<string, PlayFabAccount>();
        public Dictionary<string, Dictionary<string, SharedGroupDataRecord>> SharedGroups = new Dictionary<string, Dictionary<string, SharedGroupDataRecord>>();
        public Dictionary<string, string[]> FacebookTokens = new Dictionary<string, string[]>();
    }

    public static class PlayFabServer
    {
        public static bool Unreachable = UnreachableByEnv();
        public static bool AcceptNextReceipt;

        class StoreFile
        {
            public string CatalogVersion;
            public string StoreId;
            public List<StoreEntry> Store;
        }

        class StoreEntry
        {
            public string ItemId;
            public Dictionary<string, uint> VirtualCurrencyPrices;
            public int Credits;
        }

        class Refusal : Exception
        {
            public PlayFabError Error;
        }

        static PlayFabState s_state;
        static string s_loadedFrom;
        static string s_sessionId;
        static StoreFile s_store;

        public static string FilePath { get { return Path.Combine(Engine.DataFolder, "playfab.json"); } }

        public static PlayFabState State
        {
            get
            {
                if (s_state == null || s_loadedFrom != FilePath)
                {
                    s_loadedFrom = FilePath;
                    s_sessionId = null;
                    s_state = File.Exists(s_loadedFrom)
                        ? JsonSerializer.Deserialize<PlayFabState>(File.ReadAllText(s_loadedFrom), JsonWrapper.Options)
                        : new PlayFabState();
                }
                return s_state;
            }
        }

        public static PlayFabAccount Player
        {
            get
            {
                PlayFabAccount account;
                return State.Accounts.TryGetValue(s_sessionId ?? "", out account) ? account : null;
            }
        }

        public static void Reset()
        {
            s_state = null;
            s_sessionId = null;
            Unreachable = UnreachableByEnv();
            AcceptNextReceipt = false;
            PlayFabSettings.TitleId = null;
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(State, JsonWrapper.Options));
        }

        static bool UnreachableByEnv()
        {
            return Environment.GetEnvironmentVariable("PLAYFAB_UNREACHABLE") == "1";
        }

        static Refusal Fail(PlayFabErrorCode code, string message)
        {
            return new Refusal { Error = new PlayFabError { Error = code, ErrorMessage = message } };
        }

        internal static void Call<T>(bool needsLogin, Action<T> resultCallback, Action<PlayFabError> errorCallback, Func<T> work)
        {
            T result = default(T);
            PlayFabError error = null;
            try
            {
                if (string.IsNullOrEmpty(PlayFabSettings.TitleId))
                    throw Fail(PlayFabErrorCode.InvalidParams, "Must have PlayFabSettings.TitleId set to call this method");
                if (Unreachable)
                    throw Fail(PlayFabErrorCode.ServiceUnavailable, "Cannot connect to the server");
                // A call made before login reaches errorCallback on a later frame here, whereas
                // the PlayFab SDK's client API throws a PlayFabException at once.
                if (needsLogin && Player == null)
                    throw Fail(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
                result = work();
                Save();
            }
            catch (Refusal refusal)
            {
                error = refusal.Error;
            }
            Engine.Post(() =>
            {
                if (error == null)
                {
                    if (resultCallback != null) resultCallback(result);
                }
                else if (errorCallback != null)
                {
                    errorCallback(error);
                }
            });
        }

        static PlayFabAccount FindBy(string kind, string id)
        {
            return State.Accounts.Values.FirstOrDefault(a => a.Links.ContainsKey(kind) && a.Links[kind] == id);
        }

        static PlayFabAccount Find(string playFabId)
        {
            if (string.IsNullOrEmpty(playFabId))
                return Player;
            PlayFabAccount account;
            if (!State.Accounts.TryGetValue(playFabId, out account))
                throw Fail(PlayFabErrorCode.AccountNotFound, "User not found");
            return account;
        }

        static LoginResult StartSession(PlayFabAccount account, bool created)
        {
            s_sessionId = account.PlayFabId;
            return new LoginResult { PlayFabId = account.PlayFabId, NewlyCreated = created, SessionTicket = account.PlayFabId + "-" + Guid.NewGuid().ToString("N") };
        }

        internal static LoginResult Login(string kind, string id, bool? createAccount)
        {
            if (string.IsNullOrEmpty(id))
                throw Fail(PlayFabErrorCode.InvalidParams, kind + " ID is required");
            PlayFabAccount account = FindBy(kind, id);
            if (account != null)
                return StartSession(account, false);
            if (createAccount != true)
                throw Fail(PlayFabErrorCode.AccountNotFound, "User not found");
            account = new PlayFabAccount { PlayFabId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant(), Created = DateTime.UtcNow };
            account.Links[kind] = id;
            State.Accounts[account.PlayFabId] = account;
            return StartSession(account, true);
        }

        static string[] FacebookUser(string accessToken)
        {
            string[] user;
            // Tokens are looked up in the saved FacebookTokens table, whose entry gives the
            // Facebook ID and then the name, instead of being checked with Facebook.
            if (accessToken == null || !State.FacebookTokens.TryGetValue(accessToken, out user))
                throw Fail(PlayFabErrorCode.InvalidFacebookToken, "Invalid Facebook token");
            return user;
        }

        internal static LoginResult LoginWithFacebook(string accessToken, bool? createAccount)
        {
            string[] user = FacebookUser(accessToken);
            LoginResult result = Login("Facebook", user[0], createAccount);
            Player.FacebookName = user[1];
            return result;
        }

        internal static LoginResult LoginWithPlayFab(string username, string password)
        {
            PlayFabAccount account = State.Accounts.Values.FirstOrDefault(a => a.Username != null && a.Username == username && a.Password == password);
            if (account == null)
                throw Fail(PlayFabErrorCode.InvalidUsernameOrPassword, "Invalid username or password");
            return StartSession(account, false);
        }

        internal static T Link<T>(string kind, string id, bool? forceLink, T result)
        {
            if (string.IsNullOrEmpty(id))
                throw Fail(PlayFabErrorCode.InvalidParams, kind + " ID is required");
            PlayFabAccount me = Player;
            PlayFabAccount owner = FindBy(kind, id);
            if (owner == me)
                return result;
            if (me.Links.ContainsKey(kind))
                throw Fail(PlayFabErrorCode.AccountAlreadyLinked, "This account is already linked to a " + kind + " ID");
            if (owner != null)
            {
                if (forceLink != true)
                    throw Fail(PlayFabErrorCode.LinkedAccountAlreadyClaimed, "This " + kind + " ID is linked to another account");
                owner.Links.Remove(kind);
            }
            me.Links[kind] = id;
            return result;
        }

        internal static LinkFacebookAccountResult LinkFacebook(string accessToken, bool? forceLink, LinkFacebookAccountResult result)
        {
            string[] user = FacebookUser(accessToken);
            Link("Facebook", user[0], forceLink, result);
            Player.FacebookName = user[1];
            return result;
        }

        internal static T Unlink<T>(string kind, string id, T result)
        {
            string linked;
            if (!Player.Links.TryGetValue(kind, out linked) || (id != null && id != linked))
                throw Fail(PlayFabErrorCode.AccountNotLinked, "This account is not linked to that " + kind + " ID");
            Player.Links.Remove(kind);
            return result;
        }

        internal static GetAccountInfoResult GetAccountInfo(string playFabId)
        {
            PlayFabAccount a = Find(playFabId);
            string id;
            return new GetAccountInfoResult
            {
                AccountInfo = new UserAccountInfo
                {
                    PlayFabId = a.PlayFabId,
                    Created = a.Created,
                    Username = a.Username,
                    TitleInfo = new UserTitleInfo { DisplayName = a.DisplayName, Created = a.Created },
                    FacebookInfo = a.Links.TryGetValue("Facebook", out id) ? new UserFacebookInfo { FacebookId = id, FullName = a.FacebookName } : null,
                    CustomIdInfo = a.Links.TryGetValue("Custom", out id) ? new UserCustomIdInfo { CustomId = id } : null,
                    AndroidDeviceInfo = a.Links.TryGetValue("Android", out id) ? new UserAndroidDeviceInfo { AndroidDeviceId = id } : null,
                    IosDeviceInfo = a.Links.TryGetValue("IOS", out id) ? new UserIosDeviceInfo { IosDeviceId = id } : null
                }
            };
        }

        internal static UpdateUserTitleDisplayNameResult SetDisplayName(string name)
        {
            if (name == null || name.Length < 3 || name.Length > 25)
                throw Fail(PlayFabErrorCode.InvalidParams, "DisplayName must be between 3 and 25 characters");
            if (State.Accounts.Values.Any(a => a != Player && a.DisplayName == name))
                throw Fail(PlayFabErrorCode.NameNotAvailable, "Name not available");
            Player.DisplayName = name;
            return new UpdateUserTitleDisplayNameResult { DisplayName = name };
        }

        internal static AddUsernamePasswordResult AddUsernamePassword(string username, string email, string password)
        {
            // Only emptiness is checked here, while PlayFab also requires an email and limits the
            // lengths of the username and password.
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
                throw Fail(PlayFabErrorCode.InvalidParams, "Username and password are required");
            if (State.Accounts.Values.Any(a => a != Player && a.Username == username))
                throw Fail(PlayFabErrorCode.UsernameNotAvailable, "Username not available");
            Player.Username = username;
            Player.Email = email;
            Player.Password = password;
            return new AddUsernamePasswordResult { Username = username };
        }

        internal static UpdateUserDataResult UpdateData(Dictionary<string, UserDataRecord> store, UpdateUserDataRequest request)
        {
            if (request.Data != null)
            {
                foreach (KeyValuePair<string, string> pair in request.Data)
                    store[pair.Key] = new UserDataRecord { Value = pair.Value, LastUpdated = DateTime.UtcNow, Permission = request.Permission ?? UserDataPermission.Private };
            }
            return new UpdateUserDataResult();
        }

        internal static GetUserDataResult GetData(GetUserDataRequest request, bool publisher)
        {
            PlayFabAccount a = Find(request.PlayFabId);
            Dictionary<string, UserDataRecord> data = new Dictionary<string, UserDataRecord>();
            foreach (KeyValuePair<string, UserDataRecord> pair in publisher ? a.PublisherData : a.Data)
            {
                if ((request.Keys == null || request.Keys.Contains(pair.Key)) && (a == Player || pair.Value.Permission == UserDataPermission.Public))
                    data[pair.Key] = pair.Value;
            }
            return new GetUserDataResult { Data = data };
        }

        internal static GetFriendsListResult GetFriends()
        {
            List<FriendInfo> friends = new List<FriendInfo>();
            foreach (string friendId in Player.Friends)
            {
                PlayFabAccount friend;
                if (!State.Accounts.TryGetValue(friendId, out friend))
                    continue;
                string facebookId;
                friends.Add(new FriendInfo
                {
                    FriendPlayFabId = friendId,
                    TitleDisplayName = friend.DisplayName,
                    FacebookInfo = friend.Links.TryGetValue("Facebook", out facebookId) ? new UserFacebookInfo { FacebookId = facebookId, FullName = friend.FacebookName } : null
                });
            }
            return new GetFriendsListResult { Friends = friends };
        }

        internal static GetPlayFabIDsFromFacebookIDsResult GetIDsFromFacebookIDs(List<string> facebookIds)
        {
            List<FacebookPlayFabIdPair> pairs = new List<FacebookPlayFabIdPair>();
            foreach (string facebookId in facebookIds ?? new List<string>())
            {
                PlayFabAccount account = FindBy("Facebook", facebookId);
                if (account != null)
                    pairs.Add(new FacebookPlayFabIdPair { FacebookId = facebookId, PlayFabId = account.PlayFabId });
            }
            return new GetPlayFabIDsFromFacebookIDsResult { Data = pairs };
        }

        static StoreFile Store()
        {
            if (s_store == null)
                s_store = JsonSerializer.Deserialize<StoreFile>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PlayFab", "Data", "Store.json")), JsonWrapper.Options);
            return s_store;
        }

        internal static GetStoreItemsResult GetStoreItems(string catalogVersion, string storeId)
        {
            StoreFile store = Store();
            if (storeId != store.StoreId || (catalogVersion != null && catalogVersion != store.CatalogVersion))
                throw Fail(PlayFabErrorCode.StoreNotFound, "Store not found");
            return new GetStoreItemsResult
            {
                CatalogVersion = store.CatalogVersion,
                StoreId = store.StoreId,
                Store = store.Store.Select(e => new StoreItem { ItemId = e.ItemId, VirtualCurrencyPrices = new Dictionary<string, uint>(e.VirtualCurrencyPrices) }).ToList()
            };
        }

        internal static GetSharedGroupDataResult GetSharedGroupData(string sharedGroupId)
        {
            Dictionary<string, SharedGroupDataRecord> group;
            State.SharedGroups.TryGetValue(sharedGroupId ?? "", out group);
            return new GetSharedGroupDataResult { Data = new Dictionary<string, SharedGroupDataRecord>(group ?? new Dictionary<string, SharedGroupDataRecord>()) };
        }

        internal static T ValidateReceipt<T>(int purchasePrice, T result)
        {
            // No receipt is examined: setting AcceptNextReceipt lets exactly one validation pass
            // and adds the price to the player's RM. PlayFab instead verifies the receipt with the
            // store.
            if (!AcceptNextReceipt)
                throw Fail(PlayFabErrorCode.InvalidReceipt, "Receipt not paid");
            AcceptNextReceipt = false;
            Player.RM += purchasePrice;
            return result;
        }

        internal static ExecuteCloudScriptResult ExecuteCloudScript(string functionName)
        {
            PlayFabAccount me = Player;
            object functionResult = null;
            // Cloud script calls are answered by this fixed switch instead of running the title's
            // uploaded script, and any other function name fails with CloudScriptNotFound.
            switch (functionName)
            {
                case "GetGameInformation":
                    functionResult = new Dictionary<string, object> { { "timestamp", (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() } };
                    break;
                case "getLegacyAchievements":
                    UserDataRecord record;
                    functionResult = new Dictionary<string, object> { { "Achievements", me.Data.TryGetValue("AchievementData", out record) ? record.Value : "" } };
                    // The server's side of the migration: the marker the game looks for in the player's user data.
                    me.Data["Migrated"] = new UserDataRecord { Value = "1", LastUpdated = DateTime.UtcNow, Permission = UserDataPermission.Private };
                    break;
                case "DeleteMultiplayerGroup":
                    State.SharedGroups.Remove(me.PlayFabId + "_" + PlayFabSettings.TitleId + "_active_mp_games_v2");
                    break;
                case "convertVirtualCurrency":
                    int credits = 0;
                    foreach (StoreEntry entry in Store().Store.OrderByDescending(e => e.VirtualCurrencyPrices["RM"]))
                    {
                        for (int price = (int)entry.VirtualCurrencyPrices["RM"]; price > 0 && me.RM >= price; me.RM -= price)
                            credits += entry.Credits;
                    }
                    // The credit check makes the PlayerData record (version,credits,hints,...) the authority for credits.
                    if (me.Data.TryGetValue("PlayerData", out record))
                    {
                        string[] fields = record.Value.Split(',');
                        fields[1] = (int.Parse(fields[1]) + credits).ToString();
                        me.Data["PlayerData"] = new UserDataRecord { Value = string.Join(",", fields), LastUpdated = DateTime.UtcNow, Permission = record.Permission };
                    }
                    functionResult = new Dictionary<string, object> { { "currency", credits } };
                    break;
                default:
                    throw Fail(PlayFabErrorCode.CloudScriptNotFound, "Cloud script function not found: " + functionName);
            }
            return new ExecuteCloudScriptResult { FunctionName = functionName, FunctionResult = functionResult };
        }
    }
}
