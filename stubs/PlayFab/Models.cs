// Stand-in for PlayFab: the request and result models of PlayFab.ClientModels that the scripts use.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public enum UserDataPermission { Private, Public }

    public class LoginWithAndroidDeviceIDRequest { public string TitleId; public string AndroidDeviceId; public bool? CreateAccount; }
    public class LoginWithIOSDeviceIDRequest { public string TitleId; public string DeviceId; public bool? CreateAccount; }
    public class LoginWithCustomIDRequest { public string TitleId; public string CustomId; public bool? CreateAccount; }
    public class LoginWithPlayFabRequest { public string TitleId; public string Username; public string Password; }
    public class LoginWithFacebookRequest { public string TitleId; public string AccessToken; public bool? CreateAccount; }
    /// <summary>
    /// The real LoginResult also carries fields such as LastLoginTime, InfoResultPayload and
    /// EntityToken, which this stub leaves out; only these three are kept.
    /// </summary>
    public class LoginResult { public string PlayFabId; public bool NewlyCreated; public string SessionTicket; }

    public class LinkFacebookAccountRequest { public string AccessToken; public bool? ForceLink; }
    public class LinkFacebookAccountResult { }
    public class UnlinkFacebookAccountRequest { }
    public class UnlinkFacebookAccountResult { }
    public class LinkAndroidDeviceIDRequest { public string AndroidDeviceId; public bool? ForceLink; }
    public class LinkAndroidDeviceIDResult { }
    public class LinkIOSDeviceIDRequest { public string DeviceId; public bool? ForceLink; }
    public class LinkIOSDeviceIDResult { }
    public class LinkCustomIDRequest { public string CustomId; public bool? ForceLink; }
    public class LinkCustomIDResult { }
    public class UnlinkAndroidDeviceIDRequest { public string AndroidDeviceId; }
    public class UnlinkAndroidDeviceIDResult { }
    public class UnlinkIOSDeviceIDRequest { public string DeviceId; }
    public class UnlinkIOSDeviceIDResult { }
    public class UnlinkCustomIDRequest { public string CustomId; }
    public class UnlinkCustomIDResult { }

    public class GetAccountInfoRequest { public string PlayFabId; }
    public class GetAccountInfoResult { public UserAccountInfo AccountInfo; }
    public class UserAccountInfo
    {
        public string PlayFabId;
        public DateTime Created;
        public string Username;
        public UserTitleInfo TitleInfo;
        public UserFacebookInfo FacebookInfo;
        public UserCustomIdInfo CustomIdInfo;
        public UserAndroidDeviceInfo AndroidDeviceInfo;
        public UserIosDeviceInfo IosDeviceInfo;
    }
    public class UserTitleInfo { public string DisplayName; public DateTime Created; }
    public class UserFacebookInfo { public string FacebookId; public string FullName; }
    public class UserCustomIdInfo { public string CustomId; }
    public class UserAndroidDeviceInfo { public string AndroidDeviceId; }
    public class UserIosDeviceInfo { public string IosDeviceId; }

    public class UpdateUserTitleDisplayNameRequest { public string DisplayName; }
    public class UpdateUserTitleDisplayNameResult { public string DisplayName; }
    public class AddUsernamePasswordRequest { public string Username; public string Email; public string Password; }
    public class AddUsernamePasswordResult { public string Username; }

    public class UpdateUserDataRequest { public Dictionary<string, string> Data; public UserDataPermission? Permission; }
    public class UpdateUserDataResult { }
    public class GetUserDataRequest { public string PlayFabId; public List<string> Keys; }
    public class GetUserDataResult { public Dictionary<string, UserDataRecord> Data; }
    public class UserDataRecord { public string Value; public DateTime LastUpdated; public UserDataPermission? Permission; }

    public class GetFriendsListRequest { public bool? IncludeFacebookFriends; }
    public class GetFriendsListResult { public List<FriendInfo> Friends; }
    public class FriendInfo { public string FriendPlayFabId; public string TitleDisplayName; public UserFacebookInfo FacebookInfo; }
    public class GetPlayFabIDsFromFacebookIDsRequest { public List<string> FacebookIDs; }
    public class GetPlayFabIDsFromFacebookIDsResult { public List<FacebookPlayFabIdPair> Data; }
    public class FacebookPlayFabIdPair { public string FacebookId; public string PlayFabId; }

    public class GetStoreItemsRequest { public string CatalogVersion; public string StoreId; }
    public class GetStoreItemsResult { public string CatalogVersion; public string StoreId; public List<StoreItem> Store; }
    /// <summary>
    /// The real StoreItem also has RealCurrencyPrices, CustomData and DisplayPosition, which this
    /// stub leaves out; only ItemId and VirtualCurrencyPrices exist here.
    /// </summary>
    public class StoreItem { public string ItemId; public Dictionary<string, uint> VirtualCurrencyPrices; }

    public class GetSharedGroupDataRequest { public string SharedGroupId; }
    public class GetSharedGroupDataResult { public Dictionary<string, SharedGroupDataRecord> Data; }
    /// <summary>
    /// This record is empty in this stub, so no shared group value can be read from it; the real
    /// record holds Value, LastUpdated, LastUpdatedBy and Permission.
    /// </summary>
    public class SharedGroupDataRecord { }

    public class ExecuteCloudScriptRequest { public string FunctionName; public object FunctionParameter; }
    /// <summary>
    /// The real result also carries Error and Logs, which this stub lacks.
    /// </summary>
    public class ExecuteCloudScriptResult { public string FunctionName; public object FunctionResult; }

    public class ValidateGooglePlayPurchaseRequest { public string CurrencyCode; public uint? PurchasePrice; public string ReceiptJson; public string Signature; }
    public class ValidateGooglePlayPurchaseResult { }
    public class ValidateIOSReceiptRequest { public string CurrencyCode; public int PurchasePrice; public string ReceiptData; }
    public class ValidateIOSReceiptResult { }
    public class ValidateAmazonReceiptRequest { public string CurrencyCode; public int PurchasePrice; public string ReceiptId; public string UserId; }
    public class ValidateAmazonReceiptResult { }
}
