// Stand-in for the Tapjoy SDK (TapjoyUnity): the ad network. Connect succeeds; the placements have no content and the
// currency balance is 0 unless a test's own call says otherwise (TJPlacement.SetContentAvailable,
// Tapjoy.SetCurrencyBalance). Every event is raised on a later frame (Engine.Post). Tapjoy.Reset() for tests.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        const string k_CurrencyName = "Points";
        static int s_Balance;

        public static event Action OnConnectSuccess;
        public static event Action OnConnectFailure;
        public static event Action<string, int> OnGetCurrencyBalanceResponse;
        public static event Action<string> OnGetCurrencyBalanceResponseFailure;
        public static event Action<string, int> OnSpendCurrencyResponse;
        public static event Action<string> OnSpendCurrencyResponseFailure;

        public static bool IsConnected { get; private set; }

        public static void Connect()
        {
            Engine.Post(() =>
            {
                IsConnected = true;
                if (OnConnectSuccess != null) OnConnectSuccess();
            });
        }

        public static void GetCurrencyBalance()
        {
            Engine.Post(() =>
            {
                if (!IsConnected) { if (OnGetCurrencyBalanceResponseFailure != null) OnGetCurrencyBalanceResponseFailure("Not connected"); }
                else if (OnGetCurrencyBalanceResponse != null) OnGetCurrencyBalanceResponse(k_CurrencyName, s_Balance);
            });
        }

        public static void SpendCurrency(int amount)
        {
            Engine.Post(() =>
            {
                if (!IsConnected || amount > s_Balance)
                {
                    if (OnSpendCurrencyResponseFailure != null) OnSpendCurrencyResponseFailure(IsConnected ? "Balance too low" : "Not connected");
                    return;
                }
                s_Balance -= amount;
                if (OnSpendCurrencyResponse != null) OnSpendCurrencyResponse(k_CurrencyName, s_Balance);
            });
        }

        // Test hooks.
        public static void SetCurrencyBalance(int balance) { s_Balance = balance; }
        public static int CurrencyBalance { get { return s_Balance; } }

        public static void Reset()
        {
            IsConnected = false;
            s_Balance = 0;
            OnConnectSuccess = null; OnConnectFailure = null;
            OnGetCurrencyBalanceResponse = null; OnGetCurrencyBalanceResponseFailure = null;
            OnSpendCurrencyResponse = null; OnSpendCurrencyResponseFailure = null;
            TJPlacement.Reset();
        }
    }

    public class TJPlacement
    {
        static readonly Dictionary<string, bool> s_Content = new Dictionary<string, bool>();

        public static event Action<TJPlacement> OnRequestSuccess;
        public static event Action<TJPlacement, string> OnRequestFailure;
        public static event Action<TJPlacement> OnContentReady;
        public static event Action<TJPlacement> OnContentDismiss;
        public static event Action<TJPlacement> OnVideoStart;
        public static event Action<TJPlacement, string> OnVideoError;
        public static event Action<TJPlacement> OnVideoComplete;

        readonly string m_Name;
        bool m_Available, m_Ready;

        TJPlacement(string name) { m_Name = name; }

        public static TJPlacement CreatePlacement(string placementName) { return new TJPlacement(placementName); }

        public string GetName() { return m_Name; }
        public bool IsContentAvailable() { return m_Available; }
        public bool IsContentReady() { return m_Ready; }

        // The answer reflects the content a test has given this placement name at the time of the request.
        public void RequestContent()
        {
            Engine.Post(() =>
            {
                if (!Tapjoy.IsConnected)
                {
                    if (OnRequestFailure != null) OnRequestFailure(this, "Not connected");
                    return;
                }
                bool content;
                s_Content.TryGetValue(m_Name, out content);
                m_Available = m_Ready = content;
                if (OnRequestSuccess != null) OnRequestSuccess(this);
                if (content && OnContentReady != null) OnContentReady(this);
            });
        }

        // Shows ready content, which the user watches (a video plays to its end) and closes; without content nothing shows.
        public void ShowContent()
        {
            if (!m_Ready) return;
            m_Available = m_Ready = false;
            // Only a placement named exactly "Video" raises the video events here, and nothing
            // raises OnVideoError. The real SDK decides video content from what its server
            // delivers, not from the placement name.
            bool video = m_Name == "Video";
            Engine.Post(() =>
            {
                if (video && OnVideoStart != null) OnVideoStart(this);
                if (video && OnVideoComplete != null) OnVideoComplete(this);
                if (OnContentDismiss != null) OnContentDismiss(this);
            });
        }

        // Test hook: whether requests for this placement name find content.
        public static void SetContentAvailable(string placementName, bool available) { s_Content[placementName] = available; }

        internal static void Reset()
        {
            s_Content.Clear();
            OnRequestSuccess = null; OnRequestFailure = null; OnContentReady = null; OnContentDismiss = null;
            OnVideoStart = null; OnVideoError = null; OnVideoComplete = null;
        }
    }
}
