using System.Collections.Generic;
using CoreFramework;

namespace FrameworkOverlay
{
    /// <summary>
    /// A game's own progress as a JSON dictionary; the game's subclass says what it holds.
    /// </summary>
    public abstract class PlayerProgressionService : Service
    {
        protected abstract Dictionary<string, object> SerializeInternal();

        protected abstract void DeserializeInternal(Dictionary<string, object> jsonData);

        protected abstract void ClearInternal();
    }
}
