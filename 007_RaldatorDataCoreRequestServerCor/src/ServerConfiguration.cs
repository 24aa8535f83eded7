/*
 * Holds process-wide server configuration in static state. ReadConfiguration parses an XML file
 * into one shared Configuration object, then Initialize indexes its functions by name and logs
 * each accepted function's handler, routing, credential and cache settings. TryGetFunctionConfig
 * and the Functions snapshot only see data after ReadConfiguration has run; before that the index
 * is empty. A later ReadConfiguration call reuses the same Configuration instance and rebuilds the
 * index from scratch. GetAsXml serializes the shared configuration for diagnostic output.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Text;
using Raldator.DataCore.Core.Logging;
using Raldator.DataCore.RequestServer.Configuration;
using Raldator.DataCore.RequestServer.Configuration.Enumerations;

namespace Raldator.DataCore.RequestServer.Core
{
    public static class ServerConfiguration
    {
        static private LiquidTechnologies.Runtime.Net40.XmlObjectBase elm;

        static private Configuration.Configuration m_configuration;
        static private Dictionary<string, Function> m_functions;
        static private Dictionary<string, string> m_routingHandlers;
        static private string m_configFilePath;
        static private string m_configFile;

        /// <summary>
        /// Creates the configuration object and both dictionaries once, so the properties never
        /// return null even before a file is read; until then Configuration holds a freshly
        /// constructed object and the function index is empty.
        /// </summary>
        static ServerConfiguration()
        {
            m_configuration = new Configuration.Configuration();
            m_functions = new Dictionary<string, Function>();
            m_routingHandlers = new Dictionary<string, string>();
        }

        #region Public Config Access Members

        /// <summary>
        /// Returns the shared instance itself, so a caller holding this reference sees the results
        /// of later ReadConfiguration calls.
        /// </summary>
        static public Configuration.Configuration Configuration
        {
            get { return m_configuration; }
        }

        /// <summary>
        /// Worked out again on every call from the location of the assembly containing this class,
        /// not from the process working directory.
        /// </summary>
        static public string ExecutingDir
        {
            get
            {
                FileInfo info = new FileInfo(Assembly.GetExecutingAssembly().Location);
                return info.DirectoryName;
            }
        }

        /// <summary>
        /// Builds the name index from the parsed configuration with the dictionary's default
        /// comparer, so names are case-sensitive: "Quote" and "quote" count as different functions.
        /// </summary>
        static private void Initialize()
        {
            Logger.Log.Info("========== Functions Configuration  Start ==========");
            foreach (Function function in m_configuration.Functions)
            {
                // When names repeat, the first occurrence in file order wins: for functions A, B,
                // A the index holds the first A and B, and the second A only appears in the error
                // log.
                if (!m_functions.ContainsKey(function.Name))
                {
                    // Add function
                    m_functions.Add(function.Name, function);

                    if (function.HandlerRouting != null)
                    {
                        foreach (HandlerRoutingType routingHandle in function.HandlerRouting.Handler)
                        {
                        }
                    }

                    // Only accepted functions are logged; any exception raised while logging
                    // propagates out of Initialize and aborts the read through ReadConfiguration's
                    // rethrow.
                    LogFunction(function);
                }
                else
                {
                    Logger.Log.Error("Configuration contains functions with duplicate name which is not allowed. Only the first is taken!");
                    Logger.Log.Error("Config - file: '" + m_configFile + "'");
                    Logger.Log.Error("Function Name: '" + function.Name + "'");
                    // Reading the path prefix assumes the duplicate has a handler description; a
                    // missing one throws here; ReadConfiguration logs and rethrows it.
                    Logger.Log.Error("Function Path: '" + function.HandlerDescription.HttpHandler.PathPrefix + "'");
                }
            }
            Logger.Log.Info("========== Functions Configuration End ==========");
        }

        /// <summary>
        /// Returns false and sets functionConfig to null when the name is not indexed; a null
        /// functionName makes the dictionary throw ArgumentNullException.
        /// </summary>
        static public bool TryGetFunctionConfig(string functionName, out Function functionConfig)
        {
            return m_functions.TryGetValue(functionName, out functionConfig);
        }

        /// <summary>
        /// Builds a new list on each call, so callers may change it without touching the index; its
        /// order follows the dictionary's enumeration.
        /// </summary>
        static public List<Function> Functions
        {
            get { return new List<Function>(m_functions.Values); }
        }

        /// <summary>
        /// Only stored here; nothing in this class reads it, and ReadConfiguration takes its own
        /// file name argument.
        /// </summary>
        static public string ConfigFilePath
        {
            get { return m_configFilePath; }
            set { m_configFilePath = value; }
        }

        /// <summary>
        /// The index is cleared before parsing, so a failed read leaves it empty or partly filled
        /// rather than holding the previous configuration. m_configFile is set first so that
        /// Initialize's duplicate-name errors name the new file.
        /// </summary>
        static public void ReadConfiguration(string fileName)
        {
            try
            {
                m_configFile = fileName;
                m_functions.Clear();
                // If parsing or Initialize throws, the error is logged as fatal and rethrown, so
                // the caller does not go on with an empty or partly filled index.
                m_configuration.FromXmlFile(fileName);
                Initialize();
            }
            catch (Exception e)
            {
                Logger.Log.Fatal(e);
                throw;
            }
        }

        /// <summary>
        /// Writes one function's settings to the log as readable lines; only the user name is
        /// printed, and the password is always shown as asterisks.
        /// </summary>
        static private void LogFunction(Function function)
        {
            Logger.Log.Info("==============================================================================");
            Logger.Log.Info("===> Configuration for function: " + function.Name + " <===");
            Logger.Log.Info("HttpHandler: ");
            Logger.Log.Info("PathPrefix: " + function.HandlerDescription.HttpHandler.PathPrefix);
            Logger.Log.Info("Handler assembly: " + function.HandlerDescription.HttpHandler.AssemblyName);
            Logger.Log.Info("Handler class: " + function.HandlerDescription.HttpHandler.ClassName);
            Logger.Log.Info("Routing: ");
            // Each route target value is printed only when its validity flag is set, so unset
            // optional values are skipped instead of being logged as empty.
            if (function.HandlerDescription.RouteTarget.IsValidPrimaryTarget)
            {
                Logger.Log.Info("Primary: " + function.HandlerDescription.RouteTarget.PrimaryTarget);
            }
            if (function.HandlerDescription.RouteTarget.IsValidPrimaryTargetHost)
            {
                Logger.Log.Info("Primary: " + function.HandlerDescription.RouteTarget.IsValidPrimaryTargetHost);
            }
            else
            {
                Logger.Log.Debug("PrimaryTargetHost is not valid... or not set");
            }
            if (function.HandlerDescription.RouteTarget.IsValidSecondaryTarget)
            {
                Logger.Log.Info("Secondary: " + function.HandlerDescription.RouteTarget.SecondaryTarget);
            }
            if (function.HandlerDescription.RouteTarget.IsValidSecondaryTargetHost)
            {
                Logger.Log.Info("Primary: " + function.HandlerDescription.RouteTarget.IsValidSecondaryTargetHost);
            }
            if (function.HandlerDescription.RouteTarget.IsValidAliveCheckInSeconds)
            {
                Logger.Log.Info("Alive check interval: " + function.HandlerDescription.RouteTarget.AliveCheckInSeconds + "s");
            }

            Logger.Log.Info("Credentials: ");
            Logger.Log.Info("------------------------------------------------------------");
            // Only the three listed credential modes produce a message; any other value leaves the
            // Credentials section without a mode line.
            if (function.HandlerDescription.Credentials == HandlerType_Credentials.DEFAULT_CREDENTIALS)
            {
                Logger.Log.Info("Use configured default credentials");
                // DEFAULT_CREDENTIALS needs a non-nil DefaultCredentials element with both a valid
                // user and a valid password; otherwise an error is logged, but the function stays
                // in the index.
                if (!function.HandlerDescription.DefaultCredentials.IsNil)
                {
                    if (function.HandlerDescription.DefaultCredentials.IsValidUser && function.HandlerDescription.DefaultCredentials.IsValidPassword)
                    {
                        Logger.Log.Info("Default credentials used:");
                        Logger.Log.Info("User:" + function.HandlerDescription.DefaultCredentials.User);
                        Logger.Log.Info("Password:********");
                    }
                    else
                    {
                        Logger.Log.Error("Use of default credentials is configured, but default credentials configuration is wrong.");
                    }
                }
                else
                {
                    Logger.Log.Error("Use of default credentials is configured, but default credentials are empty.");
                }
            }
            else if (function.HandlerDescription.Credentials == HandlerType_Credentials.PASSTHROUGH)
            {
                Logger.Log.Info("Use pass through credentials");
            }
            else if (function.HandlerDescription.Credentials == HandlerType_Credentials.NONE)
            {
                Logger.Log.Info("No credentials");
            }

            // Cache information
            Logger.Log.Info("Cache settings: ");
            Logger.Log.Info("------------------------------------------------------------");
            Logger.Log.Info("Cachable: " + function.CacheSettings.IsCachable);
            // Each cache time span is printed only when its element is present. A missing sliding
            // expiration is reported explicitly, with a note that cached items remain in memory.
            if (!function.CacheSettings.SlidingReload.IsNil)
            {
                Logger.Log.Info("Sliding reload time span: ");
                Logger.Log.Info("Days: " + function.CacheSettings.SlidingReload.Days);
                Logger.Log.Info("Hours: " + function.CacheSettings.SlidingReload.Hours);
                Logger.Log.Info("Minutes: " + function.CacheSettings.SlidingReload.Minutes);
                Logger.Log.Info("Seconds: " + function.CacheSettings.SlidingReload.Seconds);
            }
            if (!function.CacheSettings.AbsoluteReload.IsNil)
            {
                Logger.Log.Info("Absolute reload time: ");
                Logger.Log.Info("Hours: " + function.CacheSettings.AbsoluteReload.Hour);
                Logger.Log.Info("Minutes: " + function.CacheSettings.AbsoluteReload.Minute);
                Logger.Log.Info("Seconds: " + function.CacheSettings.AbsoluteReload.Second);

            }
            if (!function.CacheSettings.SlidingExpiration.IsNil)
            {
                Logger.Log.Info("Sliding expiration time span: ");
                Logger.Log.Info("Days: " + function.CacheSettings.SlidingExpiration.Days);
                Logger.Log.Info("Hours: " + function.CacheSettings.SlidingExpiration.Hours);
                Logger.Log.Info("Minutes: " + function.CacheSettings.SlidingExpiration.Minutes);
                Logger.Log.Info("Seconds: " + function.CacheSettings.SlidingExpiration.Seconds);
            }
            else
            {
                Logger.Log.Info("No sliding expiration time span. Cached items will remain in memory.");
            }
        }
        #endregion
        #region Helper
        /// <summary>
        /// Append followed by AppendLine puts the XML on the same line as the label and ends the
        /// text with a line break.
        /// </summary>
        static public string GetAsXml()
        {
            StringBuilder output = new StringBuilder();
            output.Append("Used configuration params:");
            output.AppendLine(m_configuration.ToXml());
            return output.ToString();
        }
        #endregion
    }
}
