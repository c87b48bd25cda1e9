/*
 * Game-specific progression hooks that hold no state: serializing always returns an empty JSON
 * dictionary, and deserializing or clearing changes nothing here.
 */
using System.Collections.Generic;
using CoreFramework;
using CoreFramework.Json;
using FrameworkOverlay;

namespace WordBling
{
    public sealed class GameProgressService : PlayerProgressionService
    {
        #region PlayerProgressionService overrides

        protected override Dictionary<string, object> SerializeInternal()
        {
            return new JsonDictionary();
        }

        protected override void DeserializeInternal(Dictionary<string, object> jsonData)
        {
        }

        protected override void ClearInternal()
        {
        }

        #endregion
    }
}
