/*
 * Copies legacy achievements into the game's global server data. It runs the getLegacyAchievements
 * cloud script and, if the result has an Achievements entry, writes that value under the same key
 * through ServerDataService for the configured game ID. The callback receives the update's success
 * flag, or false when the result is null or lacks achievements.
 */
using System;
using CoreFramework;
using FrameworkOverlay;

namespace WordBling
{
    public sealed class MigrateAccountService : Service
    {
        public void MigrateAccount(Action<bool> callback)
        {
            var cloudScriptService = GlobalDirector.Service<CloudScriptService>();
            cloudScriptService.ImmediateCloudScript("getLegacyAchievements", null,
                dictionary =>
                {
                    if (dictionary != null && dictionary.ContainsKey("Achievements"))
                    {
                        var achievements = dictionary["Achievements"];
                        var serverData = new CoreFramework.Json.JsonDictionary();
                        serverData.Add("Achievements", achievements);

                        var serverDataService = GlobalDirector.Service<ServerDataService>();
                        serverDataService.UpdateGlobalData(GameSettings.Instance().m_gameID, serverData, success =>
                        {
                            callback.SafeInvoke(success);
                        });
                    }
                    else
                    {
                        callback.SafeInvoke(false);
                    }
                },
                () =>
                {
                    // Failure handler of the cloud script, reported to the caller as false.
                    callback.SafeInvoke(false);
                });
        }
    }
}
