/*
 * Bank and currency keys as const strings, which the compiler copies into each call site, so
 * callers must be rebuilt to see a changed value.
 */
namespace FrameworkOverlay
{
    public class OverlayBankIdentifiers
    {
        // currencies & groups
        public const string k_currencyHint = "Hint";
        public const string k_overlayBank = "OverlayBank";
        public const string k_realMoney = "RM";
        public const string k_keyConversion = "Conversion";
        public const string k_keyBank = "Bank";
        public const string k_currencyAP = "AP";
        public const string k_currencyCredits = "credits";
    }
}
