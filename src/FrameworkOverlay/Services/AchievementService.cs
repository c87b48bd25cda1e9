/*
 * Once the achievement loader fires, one AchievementModel is built per achievement and the
 * m_loaded trigger is fired. Logged events are routed through that trigger before they are
 * counted. After login, each game's stored state is fetched and merged into the models by taking
 * the larger value. Counting touches only models for the current game that are still locked, and
 * any matching event saves the current game's state. Saves are held back through m_dirty until the
 * current game's own data has been read, so no save goes out before the stored progress is merged.
 * A failed save sets m_dirty again.
 */
using System;
using System.Collections.Generic;
using CoreFramework;
using CoreFramework.Json;
using UnityEngine;

namespace FrameworkOverlay
{
    /// <summary>
    /// Counts the game's events against its achievements. A value event raises m_currentValue and
    /// counts a repetition once it reaches m_valueInt; plain events count repetitions. Reaching
    /// m_repetition unlocks and adds m_rewardAmount to the bank's credits. The state of each game is its global
    /// data "Achievements": { index: { "Repetitions", "Value", "Unlocked" } }, read once logged in.
    /// </summary>
    public class AchievementService : Service
    {
        private const string k_keyAchievements = "Achievements";
        private const string k_keyRepetitions = "Repetitions";
        private const string k_keyValue = "Value";
        private const string k_keyUnlocked = "Unlocked";

        /// <summary>
        /// Holds one model per loaded achievement, in loader order.
        /// </summary>
        private readonly List<AchievementModel> m_models = new List<AchievementModel>();
        /// <summary>
        /// OnDataLoaded fires this after the models are built. LogEvent and LogEventWithValue pass
        /// their counting through it.
        /// </summary>
        private readonly CallbackTrigger m_loaded = new CallbackTrigger();
        /// <summary>
        /// This is set only when the current game's data arrives non-null. Until then SaveState
        /// only marks m_dirty.
        /// </summary>
        private bool m_stateRetrieved;
        /// <summary>
        /// Means a save is owed. It is set when SaveState runs too early or an update fails, and
        /// cleared when a save is sent.
        /// </summary>
        private bool m_dirty;

        /// <summary>
        /// Registers the overlay's loaders: the achievements and the games they belong to.
        /// </summary>
        public override void Initialise()
        {
            MetadataService metadataService = GlobalDirector.Service<MetadataService>();
            metadataService.RegisterLoader(new AchievementDataLoader());
            metadataService.RegisterLoader(new GameDataLoader());
            metadataService.GetLoader<AchievementData>().OnDataLoaded.CallWhenTriggered(OnDataLoaded);
        }

        public void CallWhenLoaded(Action callback)
        {
            m_loaded.CallWhenTriggered(callback);
        }

        public List<AchievementModel> GetAchievementModels()
        {
            // Sorts a copy with AchievementModel's default comparison, so m_models keeps loader
            // order.
            List<AchievementModel> models = new List<AchievementModel>(m_models);
            models.Sort();
            return models;
        }

        public void LogEvent(string eventName, int amount)
        {
            // A null value marks a plain event, which adds amount repetitions with no value
            // threshold.
            m_loaded.CallWhenTriggered(() => CountEvent(eventName, null, amount));
        }

        public void LogEventWithValue(string eventName, int value, int amount)
        {
            // Example: with m_valueInt 100 and m_repetition 3, LogEventWithValue(e, 120, 1) raises
            // m_currentValue to at least 120 and counts one repetition. A value of 80 only raises
            // m_currentValue.
            m_loaded.CallWhenTriggered(() => CountEvent(eventName, value, amount));
        }

        private void OnDataLoaded()
        {
            foreach (AchievementData data in GlobalDirector.Service<MetadataService>().GetLoader<AchievementData>().GetItems())
            {
                AchievementModel model = new AchievementModel();
                model.SetData(data);
                m_models.Add(model);
            }
            m_loaded.Trigger();
            // State is fetched only after the models exist, because ApplyState merges into
            // m_models.
            GlobalDirector.Service<LoginService>().CallWhenConnected(RetrieveState);
        }

        private void CountEvent(string eventName, int? value, int amount)
        {
            bool changed = false;
            foreach (AchievementModel model in m_models)
            {
                AchievementData data = model.m_achievementData;
                if (!model.m_currentGame || model.m_unlocked || data.m_event != eventName)
                {
                    continue;
                }
                // Marked before the threshold check, so a value event below m_valueInt still
                // causes a save.
                changed = true;
                if (value.HasValue)
                {
                    // Keeps the best value seen; a lower value never reduces it.
                    model.m_currentValue = Math.Max(model.m_currentValue, value.Value);
                    if (value.Value < data.m_valueInt)
                    {
                        continue;
                    }
                }
                // Clamped to m_repetition. With m_repetition 5, 4 current and amount 3, the result
                // is 5, not 7, and the achievement unlocks.
                model.m_currentRepetitions = Math.Min(model.m_currentRepetitions + amount, data.m_repetition);
                if (model.m_currentRepetitions >= data.m_repetition)
                {
                    Unlock(model);
                }
            }
            if (changed)
            {
                SaveState();
            }
        }

        private void Unlock(AchievementModel model)
        {
            model.m_unlocked = true;
            // Credits are paid once per achievement, because CountEvent skips models that are
            // already unlocked.
            GlobalDirector.Service<BankService>().AddToBalance(OverlayBankIdentifiers.k_currencyCredits, model.m_achievementData.m_rewardAmount);
            Debug.Log("Achievement unlocked: " + model.m_achievementData.m_id);
        }

        private void RetrieveState()
        {
            // Collects distinct game IDs, so each game's global data is requested once however
            // many achievements it has.
            List<string> gameIDs = new List<string>();
            foreach (AchievementModel model in m_models)
            {
                string gameID = model.m_achievementData.m_gameID;
                if (!gameIDs.Contains(gameID))
                {
                    gameIDs.Add(gameID);
                    // gameID is declared inside the loop body, so each callback applies the data
                    // to its own game.
                    GlobalDirector.Service<ServerDataService>().RetrieveGlobalData(gameID, data => ApplyState(gameID, data));
                }
            }
        }

        private void ApplyState(string gameID, Dictionary<string, object> data)
        {
            // A legacy value that is not in this form (e.g. the old game's own text) is not read; the next save replaces it.
            Dictionary<string, object> achievements = JsonWrapper.GetValue(data, k_keyAchievements) as Dictionary<string, object>;
            foreach (AchievementModel model in m_models)
            {
                if (model.m_achievementData.m_gameID != gameID)
                {
                    continue;
                }
                // When no state dictionary comes back for this index, the model keeps its current
                // values.
                Dictionary<string, object> state = JsonWrapper.AsDictionary(JsonWrapper.GetValue(achievements, model.m_achievementData.m_index.ToString()));
                if (state != null)
                {
                    // Merging by maximum and OR keeps progress made locally before the stored
                    // state arrived. Example: 2 local repetitions against 1 stored keeps 2.
                    model.m_currentRepetitions = Math.Max(model.m_currentRepetitions, state.GetInt(k_keyRepetitions));
                    model.m_currentValue = Math.Max(model.m_currentValue, state.GetInt(k_keyValue));
                    model.m_unlocked |= state.GetBool(k_keyUnlocked);
                }
            }
            // Only the current game's data enables saving, because SaveState writes only that
            // game. Null data leaves saving held back.
            if (gameID == GameSettings.Instance().m_gameID && data != null)
            {
                m_stateRetrieved = true;
                if (m_dirty)
                {
                    // Sends the save that was held back, now that it includes the merged stored
                    // values.
                    SaveState();
                }
            }
        }

        /// <summary>
        /// Writes the current game's state; before its state has been read it waits for that.
        /// </summary>
        private void SaveState()
        {
            if (!m_stateRetrieved)
            {
                m_dirty = true;
                return;
            }
            // Cleared before sending; the callback sets it again if the update fails.
            m_dirty = false;
            Dictionary<string, object> achievements = new Dictionary<string, object>();
            foreach (AchievementModel model in m_models)
            {
                // Writes only the current game's achievements, keyed by index as a string, the
                // form ApplyState reads.
                if (!model.m_currentGame)
                {
                    continue;
                }
                JsonDictionary state = new JsonDictionary();
                state.Add(k_keyRepetitions, model.m_currentRepetitions);
                state.Add(k_keyValue, model.m_currentValue);
                state.Add(k_keyUnlocked, model.m_unlocked);
                achievements.Add(model.m_achievementData.m_index.ToString(), state);
            }
            JsonDictionary data = new JsonDictionary();
            data.Add(k_keyAchievements, achievements);
            GlobalDirector.Service<ServerDataService>().UpdateGlobalData(GameSettings.Instance().m_gameID, data, success =>
            {
                if (!success)
                {
                    m_dirty = true;
                }
            });
        }
    }
}
