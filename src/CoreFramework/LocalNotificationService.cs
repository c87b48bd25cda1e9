using System;
using System.Collections.Generic;

namespace CoreFramework
{
    public class LocalNotification
    {
        public string m_title;
        public string m_body;
        public DateTime m_fireTime;
    }

    /// <summary>
    /// The phone's local notifications: what is scheduled is kept in m_scheduled.
    /// </summary>
    public class LocalNotificationService : Service
    {
        static readonly int[] k_retentionDays = { 1, 3, 7 };

        public string m_activityName;
        public readonly List<LocalNotification> m_scheduled = new List<LocalNotification>();

        public void SetActivityName(string activityName)
        {
            m_activityName = activityName;
        }

        public void CancelAll()
        {
            m_scheduled.Clear();
        }

        /// <summary>
        /// Replaces the scheduled reminders with one per retention day, texts from the framework table.
        /// </summary>
        public void ScheduleAppRetention()
        {
            LocalisationService localisation = GlobalDirector.Service<LocalisationService>();
            m_scheduled.Clear();
            foreach (int days in k_retentionDays)
            {
                LocalNotification notification = new LocalNotification();
                notification.m_title = localisation.GetFrameworkText("AppRetentionTitle");
                notification.m_body = localisation.GetFrameworkText("AppRetentionBody" + days);
                notification.m_fireTime = DateTime.Now.AddDays(days);
                m_scheduled.Add(notification);
            }
        }
    }
}
