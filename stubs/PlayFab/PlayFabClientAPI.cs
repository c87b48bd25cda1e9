// Stand-in for PlayFab: the client API (PlayFabClientAPI, PlayFabSettings, PlayFabError) in the Unity SDK's shape.
// Every call is answered by the in-process PlayFabServer; callbacks arrive on a later frame (Engine.Post).
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;

namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId { get; set; }
    }

    /// <summary>
    /// These members take the default values 0 to 14, unlike the real enum, whose codes are fixed
    /// numbers such as 1000 for InvalidParams, so casting a code to int gives other numbers here.
    /// </summary>
    public enum PlayFabErrorCode
    {
        Unknown, ServiceUnavailable, InvalidParams, NotAuthenticated, AccountNotFound, InvalidUsernameOrPassword,
        InvalidFacebookToken, LinkedAccountAlreadyClaimed, AccountAlreadyLinked, AccountNotLinked,
        NameNotAvailable, UsernameNotAvailable, StoreNotFound, InvalidReceipt, CloudScriptNotFound
    }

    /// <summary>
    /// The real error also carries HttpCode, HttpStatus and CustomData and offers
    /// GenerateErrorReport, which this stub leaves out; it holds only the code, message and
    /// details.
    /// </summary>
    public class PlayFabError
    {
        public PlayFabErrorCode Error;
        public string ErrorMessage;
        public Dictionary<string, List<string>> ErrorDetails;
    }

    public static class PlayFabClientAPI
    {
        /// <summary>
        /// Every call in this stub ignores customData and extraHeaders, whereas the real SDK hands
        /// customData back on the result and the error; the logins here also never read
        /// request.TitleId.
        /// </summary>
        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Call(false, resultCallback, errorCallback, () => PlayFabServer.Login("Android", request.AndroidDeviceId, request.CreateAccount));
        }

        public static void LoginWithIOSDeviceID(LoginWithIOSDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Call(false, resultCallback, errorCallback, () => PlayFabServer.Login("IOS", request.DeviceId, request.CreateAccount));
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Call(false, resultCallback, errorCallback, () => PlayFabServer.Login("Custom", request.CustomId, request.CreateAccount));
        }

        public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Call(false, resultCallback, errorCallback, () => PlayFabServer.LoginWithFacebook(request.AccessToken, request.CreateAccount));
        }

        public static void LoginWithPlayFab(LoginWithPlayFabRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Call(false, resultCallback, errorCallback, () => PlayFabServer.LoginWithPlayFab(request.Username, request.Password));
        }

        public static void LinkFacebookAccount(LinkFacebookAccountRequest request, Action<LinkFacebookAccountResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Call(true, resultCallback, errorCallback, () => PlayFabServer.LinkFacebook(request.AccessToken, request.ForceLink, new LinkFacebookAccountResult()));
        }

        public static void UnlinkFacebookAccount(UnlinkFacebookAccountRequest request, Action<UnlinkFacebookAccountResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Call(true, resultCallback, errorCallback, () => PlayFabServer.Unlink("Facebook", null, new UnlinkFacebookAccountResult()));
        }

        public static void LinkAndroidDeviceID(LinkAndroidDeviceIDRequest request, Action<LinkAndroidDeviceIDResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Call(true, resultCallback, errorCallback, () => PlayFabServer.Link("Android", request.AndroidDeviceId, request.ForceLink, new LinkAndroidDeviceIDResult()));
        }

        public static void LinkIOSDeviceID(LinkIOSDeviceIDRequest request, Action<LinkIOSDeviceIDResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Call(true, resultCallback, errorCallback, () => PlayFabServer.Link("IOS", request.DeviceId, request.ForceLink, new LinkIOSDeviceIDResult()));
        }

        public static void LinkCustomID(LinkCustomIDRequest request, Action<LinkCustomIDResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Call(true, resultCallback, errorCallback, () => PlayFabServer.Link("Custom", request.CustomId, request.ForceLink, new LinkCustomIDResult()));
        }

        public static void UnlinkAndroidDeviceID(UnlinkAndroidDeviceIDRequest request, Action<UnlinkAndroidDeviceIDResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Call(true, resultCallback, errorCallback, () => PlayFabServer.Unlink("Android", request.AndroidDeviceId, new UnlinkAndroidDeviceIDResult()));
        }

        public static void UnlinkIOSDeviceID(UnlinkIOSDeviceIDRequest request, Action<UnlinkIOSDeviceIDResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Call(true, resultCallback, errorCallback, () => PlayFabServer.Unlink("IOS", request.DeviceId, new UnlinkIOSDeviceIDResult()));
        }

        public static void UnlinkCustomID(UnlinkCustomIDRequest request, Action<UnlinkCustomIDResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Call(true, resultCallback, errorCallback, () => PlayFabServer.Unlink("Custom", request.CustomId, new UnlinkCustomIDResult()));
        }

        public static void GetAccountInfo(GetAccountInfoRequest request, Action<GetAccountInfoResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Call(true, resultCallback, errorCallback, () => PlayFabServer.GetAccountInfo(request.PlayFabId));
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Call(true, resultCallback, errorCallback, () => PlayFabServer.SetDisplayName(request.DisplayName));
        }

        public static void AddUsernamePassword(AddUsernamePasswordRequest request, Action<AddUsernamePasswordResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Call(true, resultCallback, errorCallback, () => PlayFabServer.AddUsernamePassword(request.Username, request.Email, request.Password));
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Call(true, resultCallback, errorCallback, () => PlayFabServer.UpdateData(PlayFabServer.Player.Data, request));
        }

        public static void UpdateUserPublisherData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Call(true, resultCallback, errorCallback, () => PlayFabServer.UpdateData(PlayFabServer.Player.PublisherData, request));
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Call(true, resultCallback, errorCallback, () => PlayFabServer.GetData(request, false));
        }

        public static void GetUserPublisherData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Call(true, resultCallback, errorCallback, () => PlayFabServer.GetData(request, true));
        }

        public static void GetFriendsList(GetFriendsListRequest request, Action<GetFriendsListResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            // IncludeFacebookFriends is not passed on here, while the real call uses it to decide
            // whether Facebook friends are added to the list.
            PlayFabServer.Call(true, resultCallback, errorCallback, () => PlayFabServer.GetFriends());
        }

        public static void GetPlayFabIDsFromFacebookIDs(GetPlayFabIDsFromFacebookIDsRequest request, Action<GetPlayFabIDsFromFacebookIDsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Call(true, resultCallback, errorCallback, () => PlayFabServer.GetIDsFromFacebookIDs(request.FacebookIDs));
        }

        public static void GetStoreItems(GetStoreItemsRequest request, Action<GetStoreItemsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Call(true, resultCallback, errorCallback, () => PlayFabServer.GetStoreItems(request.CatalogVersion, request.StoreId));
        }

        public static void GetSharedGroupData(GetSharedGroupDataRequest request, Action<GetSharedGroupDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Call(true, resultCallback, errorCallback, () => PlayFabServer.GetSharedGroupData(request.SharedGroupId));
        }

        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            // FunctionParameter is not passed on here, while the real call sends it to the script;
            // only FunctionName reaches PlayFabServer.
            PlayFabServer.Call(true, resultCallback, errorCallback, () => PlayFabServer.ExecuteCloudScript(request.FunctionName));
        }

        public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request, Action<ValidateGooglePlayPurchaseResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            // Only the price is passed on, and a missing price becomes 0; ReceiptJson, Signature
            // and CurrencyCode are not checked here, while the real call validates the receipt
            // with the store.
            PlayFabServer.Call(true, resultCallback, errorCallback, () => PlayFabServer.ValidateReceipt((int)(request.PurchasePrice ?? 0), new ValidateGooglePlayPurchaseResult()));
        }

        public static void ValidateIOSReceipt(ValidateIOSReceiptRequest request, Action<ValidateIOSReceiptResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Call(true, resultCallback, errorCallback, () => PlayFabServer.ValidateReceipt(request.PurchasePrice, new ValidateIOSReceiptResult()));
        }

        public static void ValidateAmazonIAPReceipt(ValidateAmazonReceiptRequest request, Action<ValidateAmazonReceiptResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Call(true, resultCallback, errorCallback, () => PlayFabServer.ValidateReceipt(request.PurchasePrice, new ValidateAmazonReceiptResult()));
        }
    }
}

namespace PlayFab.Public
{
    // src imports PlayFab.Public but uses nothing from it; a namespace needs a type to be importable from this assembly.
    public static class PlayFabPublicMarker { }
}
