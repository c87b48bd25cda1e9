/*
 * Gives a wrapping modulo: C#'s % keeps the dividend's sign, so Mod adds the divider back to a
 * negative remainder, e.g. -1.Mod(5) gives 4.
 */
using UnityEngine;

namespace CoreFramework
{
    // ---------------------------------------------------------------------------------------------

    public static class MathsUtils
    {
        public static int Mod(this int number, int divider)
        {
            int remainder = number % divider;
            return remainder >= 0 ? remainder : remainder + divider;
        }
    }
}
