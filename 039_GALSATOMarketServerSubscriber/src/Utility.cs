/*
 * Maps the core search enums to short operator tokens. Comparison operators become symbols and the
 * text-style operators become two-letter codes. An unmatched value does not throw: it fails a
 * debug assertion and returns an "invalid enum" message that names the value.
 */
using System.Diagnostics;

namespace GALSATO.MarketServer.Subscriber {
    using GALSATO.MarketServer.Core;

    public class Utility {
        //----------------------------------------------------------------------
        // Class : Utility
        // Contains Subscriber-specific utility functions.
        //----------------------------------------------------------------------
        public Utility() {
        }

        public static string enum2strSearchLogicalOperator(enumLogicalSearchOperator op) {
            switch (op) {
                case enumLogicalSearchOperator.And  : return "&";
                case enumLogicalSearchOperator.Or   : return "|";
                // Joins the And token and the Not token with a space.
                case enumLogicalSearchOperator.AndNot  : return "& !";
                case enumLogicalSearchOperator.Not  : return "!";
            }

            // Reached only when no case matches, for example an integer cast to the enum.
            // Debug.Assert is compiled out of release builds, so there the message string is
            // simply returned.
            Debug.Assert(false);
            return "invalid enum : enumLogicalSearchOperator : " + op.ToString();
        } // enum2strSearchLogicalOperator

        public static string enum2strSearchOperator(enumSearchOperator op) {
            switch (op) {
                case enumSearchOperator.Between       : return "bw";
                case enumSearchOperator.Contains      : return "ct";
                case enumSearchOperator.Equality      : return "=";
                case enumSearchOperator.Greater       : return ">";
                case enumSearchOperator.GreaterOrEqual: return ">=";
                case enumSearchOperator.Lower         : return "<";
                case enumSearchOperator.LowerOrEqual  : return "<=";
                case enumSearchOperator.Similar       : return "lk";
                case enumSearchOperator.Unequal       : return "nr";
            }

            // Follows the same fallback as the logical operator mapping: assert in debug builds,
            // then return a descriptive string instead of a token.
            Debug.Assert(false);
            return "invalid enum : enumSearchOperator : " + op.ToString();

        } // enum2strSearchOperator




    } // class Utility
} // namespace GALSATO.MarketServer.

// eof "MarketServerSubscriber/Utility.cs"
