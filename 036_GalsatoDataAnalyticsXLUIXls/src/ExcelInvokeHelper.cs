using System;
using System.Globalization;
using System.Reflection;

namespace Galsato.DataAnalyticsXL.UI.Xls
{
    /// <summary>
    /// Provides helper methods to invoke a members (methods, properties, fields)
    /// on Excel.
    /// </summary>
    public class ExcelInvokeHelper
    {
        /// <summary>
        /// CultureInfo en=US -> LCID 1033
        /// </summary>
        private static CultureInfo ci1033 = new CultureInfo(1033);
        
        /// <summary>
        /// invoket the property to live-cycle (spells) GetProperty and return the value
        /// that can be cast by the caller into the final type
        /// </summary>
        /// <param name="target">object on which the member invocation takes place </param>
        /// <param name="name">member name</param>
        /// <param name="args">invocation arguments</param>
        /// <returns>returns the property</returns>
        public static object GetProperty1033(object target, string name, params object[] args)
        {
            // Late-bound property read; the fixed en-US culture is passed so the call does not
            // depend on the user's regional settings. Reflection exceptions propagate to the
            // caller. Optional parameters may be left out, as in a late-bound COM call.
            return target.GetType().InvokeMember(name, BindingFlags.GetProperty | BindingFlags.Public | BindingFlags.Instance | BindingFlags.OptionalParamBinding, null, target, args, ExcelInvokeHelper.ci1033);
        }

        /// <summary>
        /// invokes the method for live-cycle (spells) InvokeMethod and returns object that can be cast
        /// </summary>
        /// <param name="target">object on which the member invocation takes place </param>
        /// <param name="name">member name</param>
        /// <param name="args">invocation arguments</param>
        /// <returns>returns the method</returns>
        public static object InvokeMethod1033(object target, string name, params object[] args)
        {
            // Late-bound method call under the same fixed en-US culture as GetProperty1033; optional
            // parameters may be left out, as in a late-bound COM call.
            return target.GetType().InvokeMember(name, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance | BindingFlags.OptionalParamBinding, null, target, args, ExcelInvokeHelper.ci1033);
        }

        /// <summary>
        /// Same like InvokeMethod1033 but using the typeinfo directly to avoid case-insensitive method invocation.
        /// </summary>
        /// <param name="target">object on which the member invocation takes place </param>
        /// <param name="targetType">type of target</param>
        /// <param name="methodName">method-name</param>
        /// <param name="args">invocation-arguments</param>
        /// <returns>returns what the invoked method returns</returns>
        public static object InvokeMethodInfo1033(object target, Type targetType, string methodName, params object[] args)
        {
            object result = Type.Missing;
            // GetMethod does an exact, case-sensitive match on a public method and throws
            // AmbiguousMatchException if several overloads share the name.
            MethodInfo mi = targetType.GetMethod(methodName);

            // When no method is found the call is skipped and Type.Missing is returned, so callers
            // must check for it rather than for null.
            if (mi != null)
            {
                result = mi.Invoke(target, BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod, null, args, ExcelInvokeHelper.ci1033);
            }
            return result;
        }

    }
}
