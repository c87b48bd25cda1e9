/*
 * Records game analytics events by writing each one to the Unity log through one lazily created
 * instance. Every public method formats its arguments into a single line and passes it to
 * LogEvent, which adds the "[Analytics] " prefix.
 */
using UnityEngine;

/// <summary>
/// Game analytics. The analytics service can't be reached here, so each event is written to the
/// log as "[Analytics] ...".
/// </summary>
public class AnalyticsManager
{
    static AnalyticsManager instance = null;
    public static AnalyticsManager Instance
    {
        get
        {
            // The instance is created on first access and then reused for the rest of the run.
            if (instance == null)
                instance = new AnalyticsManager();
            return instance;
        }
    }

    static void LogEvent(string line)
    {
        Debug.Log("[Analytics] " + line);
    }

    public void CreateUnityService()
    {
        LogEvent("CreateUnityService");
    }

    public void PurchaseLevelUnlock(int level)
    {
        LogEvent("PurchaseLevelUnlock level=" + level);
    }

    /// <summary>
    /// The timestamp and the UTC text are written exactly as the caller passes them, with no
    /// formatting or checking.
    /// </summary>
    public void UnlockMapLevel(int level, int timestamp, string utcTime)
    {
        LogEvent("UnlockMapLevel level=" + level + " timestamp=" + timestamp + " utc=" + utcTime);
    }

    public void WentAdFree(string productId, int timestamp, string utcTime)
    {
        LogEvent("WentAdFree product=" + productId + " timestamp=" + timestamp + " utc=" + utcTime);
    }

    public void PurchaseIAP(string productId, decimal amount, string currency, string receipt, string signature)
    {
        // Only the product, amount and currency are written to the log line.
        LogEvent("PurchaseIAP product=" + productId + " amount=" + amount + " currency=" + currency);
    }

    public void HintPurchase(int numHints, string where)
    {
        LogEvent("HintPurchase hints=" + numHints + " where=" + where);
    }
}
