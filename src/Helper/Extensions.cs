/*
 * Extension helpers: a flag test that works on any enum value, and a formatter for coin counts.
 */
using System;
using System.Globalization;

namespace Assets.Scripts.Helper
{
    public static class Extensions
    {
        public static bool HasFlag(this Enum source, Enum flag)
        {
            if (source == null)
            {
                return false;
            }
            if (flag == null)
                throw new ArgumentNullException("value");
            // The flag must be of the source's enum type; a combination of its flags is allowed.
            if (flag.GetType() != source.GetType())
                throw new ArgumentException(string.Format("Enumeration type mismatch.  The flag is of type '{0}', was expecting '{1}'.", flag.GetType(), source.GetType()));
            ulong sourceValue = Convert.ToUInt64(source);
            ulong flagValue = Convert.ToUInt64(flag);
            // Source 6 (0110) with flag 2 gives true, and with flag 10 (1010) gives false; a zero
            // flag is true for any non-null source.
            return (sourceValue & flagValue) == flagValue;
        }

        public static string CoinsToString(this int coins)
        {
            // n0 drops decimals and the Swedish culture groups digits with a space-like separator,
            // so 1234567 prints as "1 234 567".
            return coins.ToString("n0", new CultureInfo("sv-SE"));
        }
    }
}
