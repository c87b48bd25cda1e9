/*
 * Extends the global director's service-adding step. The base step runs first, then nineteen
 * framework services are registered with m_serviceSupplier in a fixed order. A game's director can
 * override this step again to add its own services after these.
 */
using CoreFramework;

namespace FrameworkOverlay
{
    /// <summary>
    /// Registers the framework's shared services. The game's director adds its own
    /// SettingsService and PlayerProgressionService subclasses after this.
    /// </summary>
    public class OverlayGlobalDirector : GlobalDirector
    {
        protected override void OnStartAddServicesState()
        {
            // The base registrations run before these, so anything the base adds comes ahead of
            // the framework's services.
            base.OnStartAddServicesState();

            m_serviceSupplier.RegisterService<LocalisationService>();
            m_serviceSupplier.RegisterService<AudioService>();
            m_serviceSupplier.RegisterService<LocalNotificationService>();
            m_serviceSupplier.RegisterService<BankService>();
            m_serviceSupplier.RegisterService<LegalService>();
            m_serviceSupplier.RegisterService<LoginService>();
            m_serviceSupplier.RegisterService<ConnectionService>();
            m_serviceSupplier.RegisterService<ServerDataService>();
            m_serviceSupplier.RegisterService<CloudScriptService>();
            m_serviceSupplier.RegisterService<ResourceDownloaderService>();
            m_serviceSupplier.RegisterService<MetadataService>();
            // AchievementService uses MetadataService, LoginService, BankService and
            // ServerDataService, and all four are registered above it.
            m_serviceSupplier.RegisterService<AchievementService>();
            m_serviceSupplier.RegisterService<MetricsService>();
            m_serviceSupplier.RegisterService<AdService>();
            m_serviceSupplier.RegisterService<AttributionService>();
            m_serviceSupplier.RegisterService<UserMessageService>();
            m_serviceSupplier.RegisterService<MultiplayerService>();
            // ProfileService uses LoginService and ResourceDownloaderService, both registered
            // above it. FriendsService, next, builds its profiles with ProfileService's helpers.
            m_serviceSupplier.RegisterService<ProfileService>();
            m_serviceSupplier.RegisterService<FriendsService>();
        }
    }
}
