/*
 * Loads the achievements JSON as one file cached at Cache/Achievements.json and turns it into
 * AchievementData items. The top level maps game IDs to dictionaries keyed by achievement index.
 * Each entry becomes one item whose ID joins the game ID and the index.
 */
using System.Collections.Generic;
using CoreFramework;
using CoreFramework.Json;

namespace FrameworkOverlay
{
    // ---------------------------------------------------------------------------------------------

    public sealed class AchievementDataLoader : MetadataDownloader<AchievementData>
    {
        private const string k_jsonFileID = "Achievements.json";

        private const string k_jsonFilePath = "Cache/Achievements.json";

        protected override void Init()
        {
            this.m_resourceID = k_jsonFileID;
            this.m_dataPath = k_jsonFilePath;
            this.m_loaderBehaviour = LoaderBehaviour.LoadAllDelayed;
            this.m_fileType = FileType.SingleFile;

            // The resource, path, behaviour and file type are assigned first, so they are already
            // in place when base.Init runs.
            base.Init();
        }

        protected override void HandleDownloadedDictionary(Dictionary<string, object> dictionary)
        {
            foreach (var gameAchievements in dictionary)
            {
                string gameID = gameAchievements.Key;
                var achievements = JsonWrapper.AsDictionary(gameAchievements.Value, true);
                foreach (var achievementData in achievements)
                {
                    AchievementData data = new AchievementData();
                    data.m_gameID = gameID;
                    // int.Parse throws a FormatException for a key that is not an integer, which
                    // stops processing of the remaining entries.
                    data.m_index = int.Parse(achievementData.Key);

                    // The ID is plain concatenation, e.g. game "G" with key "3" gives "G3".
                    data.m_id = gameID + achievementData.Key;
                    data.Deserialize(achievementData.Value);

                    // An item already loaded under the same ID is removed first, so a repeated
                    // download replaces it instead of adding it twice.
                    if (IsLoaded(data.m_id))
                    {
                        RemoveItem(data.m_id);
                    }

                    AddItem(data, string.Empty);
                }
            }
        }
    }
}
