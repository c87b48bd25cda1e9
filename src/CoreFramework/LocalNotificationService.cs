using System.Collections.Generic;

namespace CoreFramework
{
    /// <summary>
    /// Stand-in for the device's local notifications, which can't be had here: nothing reaches a device; it only
    /// records which retention days are scheduled.
    /// </summary>
    public class LocalNotificationService : Service
    {
        static readonly int[] k_retentionDays = { 1, 3, 7 };

        public readonly List<int> m_scheduledDays = new List<int>();

        public void SetActivityName(string activityName)
        {
        }

        public void CancelAll()
        {
            m_scheduledDays.Clear();
        }

        /// <summary>
        /// Replaces the scheduled reminders with one per retention day.
        /// </summary>
        public void ScheduleAppRetention()
        {
            m_scheduledDays.Clear();
            m_scheduledDays.AddRange(k_retentionDays);
        }
    }
}
