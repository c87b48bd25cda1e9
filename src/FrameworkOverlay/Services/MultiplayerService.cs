/*
 * Keeps the friend chosen for a challenge and the opponent's profile until they are replaced or
 * reset. An empty string means no friend challenge.
 */
using CoreFramework;

namespace FrameworkOverlay
{
    /// <summary>
    /// The friend challenge picked in the overlay and the current opponent's profile.
    /// </summary>
    public class MultiplayerService : Service
    {
        private string m_friendChallengeID = string.Empty;
        /// <summary>
        /// Null until SetOpponentProfileData is called; the getter returns whatever was last set.
        /// </summary>
        private ProfileData m_opponentProfile;

        public void SetFriendChallenge(string friendID)
        {
            // Null is stored as empty, so IsFriendChallenge treats null and empty alike.
            m_friendChallengeID = friendID ?? string.Empty;
        }

        public string GetFriendChallengeID()
        {
            return m_friendChallengeID;
        }

        public bool IsFriendChallenge()
        {
            return m_friendChallengeID != string.Empty;
        }

        public void ResetFriendChallenge()
        {
            m_friendChallengeID = string.Empty;
        }

        public void SetOpponentProfileData(ProfileData profile)
        {
            m_opponentProfile = profile;
        }

        public ProfileData GetOpponentProfile()
        {
            return m_opponentProfile;
        }
    }
}
