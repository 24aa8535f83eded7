/*
 * Builds application data folder paths from the company and product attributes of the executing
 * assembly, giving CommonApplicationData\Company\Product for all users and
 * ApplicationData\Company\Product for the current user.
 */
using System;
using System.Reflection;
using System.IO;

namespace MineNex.ConvensysUtils
{
    public class HelperFunctions
    {
        #region Path Helper
        public static string CommonAppDataPath { get { return System.IO.Path.Combine(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), AssemblyCompanyName), AssemblyProductName); } }
        public static string UserAppDataPath { get { return System.IO.Path.Combine(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), AssemblyCompanyName), AssemblyProductName); } }
        /// <summary>
        /// Reads the attribute from the assembly that holds this code, not the entry assembly; if
        /// the attribute is absent, the cast yields null and reading Product throws.
        /// </summary>
        public static string AssemblyProductName { get { return ((AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyProductAttribute))).Product; } }
        public static string AssemblyCompanyName { get { return ((AssemblyCompanyAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyCompanyAttribute))).Company; } }
        #endregion
    }
}
