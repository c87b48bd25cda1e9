using System;
using CoreFramework;
using UnityEngine;

namespace FrameworkOverlay
{
    /// <summary>
    /// The menu's overlay button: opens the overlay on its page and reports opening and closing.
    /// </summary>
    public class OverlayButtonComponent : MonoBehaviour
    {
        [SerializeField]
        private PageType m_pageType = PageType.Achievements;

        public event Action OnOverlayOpened;
        public event Action OnOverlayClosed;

        public void OnButtonPressed()
        {
            OnOverlayOpened.SafeInvoke();
            OverlayLocalDirector.ShowOverlay(OverlayClosed, m_pageType, null);
        }

        private void OverlayClosed()
        {
            OnOverlayClosed.SafeInvoke();
        }
    }
}
