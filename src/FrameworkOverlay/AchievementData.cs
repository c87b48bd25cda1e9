/*
 * Holds one achievement's metadata as read from JSON. The loader sets the id, game ID and index
 * before calling Deserialize. Deserialize then fills the remaining properties from the
 * achievement's dictionary, falling back to a default for each missing key. The name and
 * description IDs default to strings built from game ID and index, so those properties must be set
 * before Deserialize runs.
 */
using System.Collections.Generic;
using CoreFramework;
using CoreFramework.Json;

namespace FrameworkOverlay
{
    public sealed class AchievementData : IMetaDataSerializable
    {
        public string m_id { get; set; }
        public string m_gameID { get; set; }
        public int m_index { get; set; }
        public string m_nameID { get; private set; }
        public string m_descriptionID { get; private set; }
        public string m_pictureID { get; private set; }
        public string m_event { get; private set; }
        public string m_valueString { get; private set; }
        public int m_valueInt { get; private set; }
        public int m_rewardAmount { get; private set; }
        public int m_repetition { get; private set; }

        private const string k_nameFormat = "{0}_{1}_Name";

        private const string k_descriptionFormat = "{0}_{1}_Description";

        private const string k_keyNameID = "NameID";

        private const string k_keyDescriptionID = "DescriptionID";

        private const string k_keyPictureID = "PictureID";

        private const string k_keyRewardAmount = "RewardAmount";

        private const string k_keyEvent = "Event";

        private const string k_keyValueString = "ValueString";

        private const string k_keyValueInt = "ValueInt";

        private const string k_keyRepetition = "Repetition";

        /// <see cref="CoreFramework.Json.ISerializable.Serialize"/>
        public object Serialize()
        {
            return null;
        }

        /// <see cref="CoreFramework.Json.ISerializable.Deserialize"/>
        public void Deserialize(object data)
        {
            Dictionary<string, object> dict = JsonWrapper.AsDictionary(data, true);

            // With m_gameID "G" and m_index 3 and no NameID key, the name ID becomes "G_3_Name";
            // the description default follows the same pattern with "_Description".
            m_nameID = JsonWrapper.AsString(JsonWrapper.GetValueOrDefault(dict, k_keyNameID, string.Format(k_nameFormat, m_gameID, m_index)));
            m_descriptionID = JsonWrapper.AsString(JsonWrapper.GetValueOrDefault(dict, k_keyDescriptionID, string.Format(k_descriptionFormat, m_gameID, m_index)));
            m_pictureID = JsonWrapper.AsString(JsonWrapper.GetValueOrDefault(dict, k_keyPictureID, string.Empty));
            m_event = JsonWrapper.AsString(JsonWrapper.GetValueOrDefault(dict, k_keyEvent, string.Empty));
            m_valueString = JsonWrapper.AsString(JsonWrapper.GetValueOrDefault(dict, k_keyValueString, string.Empty));
            // ValueInt defaults to 0, and AchievementModel only measures progress by value when
            // this is above 0.
            m_valueInt = JsonWrapper.AsInt(JsonWrapper.GetValueOrDefault(dict, k_keyValueInt, 0));
            m_rewardAmount = JsonWrapper.AsInt(JsonWrapper.GetValueOrDefault(dict, k_keyRewardAmount, 0));
            // Repetition defaults to 1, a single completion; together with a positive ValueInt
            // this makes the model track progress by value rather than by repetitions.
            m_repetition = JsonWrapper.AsInt(JsonWrapper.GetValueOrDefault(dict, k_keyRepetition, 1));
        }
    }
}
