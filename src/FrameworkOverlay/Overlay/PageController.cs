using System;
using CoreFramework;

namespace FrameworkOverlay
{
    /// <summary>
    /// Drives one overlay page: the director sets the page data, then initialises and refreshes it.
    /// Back closes the overlay unless a page overrides it.
    /// </summary>
    public abstract class PageController
    {
        protected OverlayLocalDirector m_overlayDirector;
        protected PageView m_pageView;

        protected PageController(LocalDirector localDirector, PageView pageView)
        {
            m_overlayDirector = localDirector as OverlayLocalDirector;
            m_pageView = pageView;
        }

        public abstract void SetPageData(object data);

        public void Initialise(Action callback)
        {
            InitialiseInternal(callback);
        }

        public void Refresh(Action callback)
        {
            RefreshInternal(callback);
        }

        public void BackButtonPressed()
        {
            OnBackButtonPressed();
        }

        protected abstract void InitialiseInternal(Action callback);

        protected abstract void RefreshInternal(Action callback);

        protected virtual void OnBackButtonPressed()
        {
            m_overlayDirector.CloseOverlay();
        }
    }
}
