using System;
using System.Collections.Generic;
using System.Linq;

namespace ExtensionMethods
{
    /// <summary>
    /// Flag tests on [Flags] enums, as the draw and creation filter features of AppearanceUtil use
    /// them.
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// True when every bit of flag is set in value (a zero flag is never set).
        /// </summary>
        public static bool IsFlagSet<T>(this T value, T flag) where T : struct
        {
            long flagBits = Convert.ToInt64(flag);
            return flagBits != 0 && (Convert.ToInt64(value) & flagBits) == flagBits;
        }

        /// <summary>
        /// The single-bit members of the enum that are set in value.
        /// </summary>
        public static IEnumerable<T> GetFlags<T>(this T value) where T : struct
        {
            return Enum.GetValues(typeof(T)).Cast<T>().Where(flag =>
            {
                long bits = Convert.ToInt64(flag);
                return bits != 0 && (bits & (bits - 1)) == 0 && value.IsFlagSet(flag);
            });
        }
    }
}
