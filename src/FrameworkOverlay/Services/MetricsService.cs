/*
 * Writes analytics events to the Unity log instead of sending them: name-value events, plus
 * currency sink and source events. The credits variants supply the credits currency identifier and
 * forward to the general methods, so all currency events share one log format.
 */
using CoreFramework;
using UnityEngine;

namespace FrameworkOverlay
{
    /// <summary>
    /// Analytics. The analytics server can't be had: each event is written to the log.
    /// </summary>
    public class MetricsService : Service
    {
        public void LogEvent(string name, string value)
        {
            Debug.Log("Metrics: " + name + " " + value);
        }

        public void LogSinkCreditsEvent(int amount, string type, string subType)
        {
            LogSinkEvent(OverlayBankIdentifiers.k_currencyCredits, amount, type, subType);
        }

        public void LogSourceCreditsEvent(int amount, string type, string subType)
        {
            LogSourceEvent(OverlayBankIdentifiers.k_currencyCredits, amount, type, subType);
        }

        public void LogSinkEvent(string currency, int amount, string type, string subType)
        {
            // Sink and source lines differ only in the word logged; type and subType are logged as
            // given.
            Debug.Log("Metrics: sink " + currency + " " + amount + " " + type + " " + subType);
        }

        public void LogSourceEvent(string currency, int amount, string type, string subType)
        {
            Debug.Log("Metrics: source " + currency + " " + amount + " " + type + " " + subType);
        }
    }
}
