using System.Collections.Generic;
using CoreFramework;
using CoreFramework.Json;

namespace FrameworkOverlay
{
    /// <summary>
    /// One of the studio's games, keyed by its game ID.
    /// </summary>
    public sealed class GameData : IMetaDataSerializable
    {
        public string m_id { get; set; }
        public string m_name { get; set; }
        public string m_description { get; private set; }

        public object Serialize()
        {
            return null;
        }

        public void Deserialize(object data)
        {
            Dictionary<string, object> dict = JsonWrapper.AsDictionary(data, true);
            m_name = JsonWrapper.AsString(JsonWrapper.GetValueOrDefault(dict, "Name", m_id));
            m_description = JsonWrapper.AsString(JsonWrapper.GetValueOrDefault(dict, "Description", string.Empty));
        }
    }

    /// <summary>
    /// Games.json maps game ID to { "Name", "Description" }.
    /// </summary>
    public sealed class GameDataLoader : MetadataDownloader<GameData>
    {
        private const string k_jsonFileID = "Games.json";

        private const string k_jsonFilePath = "Cache/Games.json";

        protected override void Init()
        {
            this.m_resourceID = k_jsonFileID;
            this.m_dataPath = k_jsonFilePath;
            this.m_loaderBehaviour = LoaderBehaviour.LoadAllDelayed;
            this.m_fileType = FileType.SingleFile;

            base.Init();
        }

        protected override void HandleDownloadedDictionary(Dictionary<string, object> dictionary)
        {
            foreach (KeyValuePair<string, object> game in dictionary)
            {
                GameData data = new GameData();
                data.m_id = game.Key;
                data.Deserialize(game.Value);
                if (IsLoaded(data.m_id))
                {
                    RemoveItem(data.m_id);
                }
                AddItem(data, string.Empty);
            }
        }
    }
}
