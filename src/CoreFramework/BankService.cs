using System.Collections.Generic;

namespace CoreFramework
{
    /// <summary>
    /// Balances per currency. The game's own player data is authoritative; the bank mirrors it.
    /// </summary>
    public class BankService : Service
    {
        readonly Dictionary<string, int> m_balances = new Dictionary<string, int>();

        public void SetBalance(string currency, int amount)
        {
            m_balances[currency] = amount;
        }

        public int GetBalance(string currency)
        {
            int amount;
            return m_balances.TryGetValue(currency, out amount) ? amount : 0;
        }

        public void AddToBalance(string currency, int amount)
        {
            SetBalance(currency, GetBalance(currency) + amount);
        }
    }
}
