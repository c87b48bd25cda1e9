using System;
using CoreFramework;

namespace FrameworkOverlay
{
    /// <summary>
    /// Install attribution. There is no attribution network, so no reward ever arrives.
    /// </summary>
    public class AttributionService : Service
    {
        public bool m_listening { get; private set; }

        public void ListenForRewards(Action<int> onReward)
        {
            m_listening = true;
        }

        public void StopListeningForRewards(Action<int> onReward)
        {
            m_listening = false;
        }
    }
}
