/*
 * Extends the framework's add-services startup step: after the base services, it registers the
 * game's settings and progress services, then gives LocalNotificationService an Android activity
 * name and cancels all its notifications.
 */
using CoreFramework;
using FrameworkOverlay;

namespace WordBling
{
    public sealed class WordblingGlobalDirector : OverlayGlobalDirector
    {
        const string k_startupScene = "Startup";

        protected override void OnStartAddServicesState()
        {
            base.OnStartAddServicesState();

            // game specific services
            m_serviceSupplier.RegisterService<WordblingSettingsService>();
            m_serviceSupplier.RegisterService<GameProgressService>();

            var localNotifService = GetService<LocalNotificationService>();
            localNotifService.SetActivityName("com.google.firebase.MessagingUnityPlayerActivity");
            localNotifService.CancelAll();
        }
    }
}
