/*
 * Builds temp folders for AppUtils. The program folder gets Settings, UserAgents, BaseUrls, Urls
 * and an English translations file. The user folder gets an NLog.config that sends every message
 * at Debug or above to a memory target. Pairs turns key/value lists into Settings XML, and Write
 * creates parent folders before writing. Initialize, called after construction and after any extra
 * writes, hands both folders to AppUtils. Log reads back what the memory target has collected.
 */
using System;
using System.IO;
using MarketManager.Core;
using Xunit;

namespace MarketManager.Tests.Core
{
    /// <summary>
    /// Tests that set AppUtils' process-wide state run one after another in this collection.
    /// </summary>
    [CollectionDefinition("AppUtils")]
    public class AppUtilsCollection
    {
    }

    /// <summary>
    /// A program folder and a user folder in a new temp directory, with the settings files the
    /// start reads, and AppUtils initialized on them.
    /// </summary>
    public class CoreFolders
    {
        public readonly string App;
        public readonly string User;

        public CoreFolders()
        {
            // A new GUID for each instance, so repeated or parallel runs never share files.
            string root = Path.Combine(Path.GetTempPath(), "mm-core-" + Guid.NewGuid().ToString("N"));
            App = Path.Combine(root, "app");
            User = Path.Combine(root, "user");
            Write(App, "Properties/Settings.xml", Pairs("CULTURE", "en", "CHART_UPDATE_INTERVAL", "300"));
            Write(App, "Properties/UserAgents.xml", Pairs("DEFAULT", "MarketManager-Test"));
            Write(App, "Properties/BaseUrls.xml", Pairs("PRIMARY", "http://127.0.0.1:8181/base/"));
            Write(App, "Properties/Urls.xml", Pairs("XML_INTERFACE", "xml/", "HELP", "http://127.0.0.1:8282/help"));
            Write(App, "Translations/Translations_en.xml", Pairs("MMF.Currencies.USD", "US Dollar", "AMERICA", "America"));
            // NLog, configured from the user's Properties folder, keeps the messages in memory.
            Write(User, "Properties/NLog.config",
                "<nlog xmlns=\"http://www.nlog-project.org/schemas/NLog.xsd\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">" +
                "<targets><target name=\"memory\" xsi:type=\"Memory\" layout=\"${message}\" /></targets>" +
                "<rules><logger name=\"*\" minlevel=\"Debug\" writeTo=\"memory\" /></rules></nlog>");
        }

        /// <summary>
        /// Takes alternating keys and values, e.g. Pairs("A", "1") gives
        /// &lt;Settings&gt;&lt;Setting Key="A" Value="1" /&gt;&lt;/Settings&gt;; values go in
        /// unescaped, and an odd count runs past the end of the array.
        /// </summary>
        public static string Pairs(params string[] keysAndValues)
        {
            string xml = "<Settings>";
            for (int i = 0; i < keysAndValues.Length; i += 2)
            {
                xml += "<Setting Key=\"" + keysAndValues[i] + "\" Value=\"" + keysAndValues[i + 1] + "\" />";
            }
            return xml + "</Settings>";
        }

        public static void Write(string folder, string file, string text)
        {
            string path = Path.Combine(folder, file);
            // Creating the parent directory first lets callers pass nested names such as
            // "Properties/Settings.xml".
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        /// <summary>
        /// Both AppUtils steps must succeed, in this order; returning this lets a test write new
        /// CoreFolders().Initialize().
        /// </summary>
        public CoreFolders Initialize()
        {
            Assert.True(AppUtils.Initialize(App, User));
            Assert.True(AppUtils.InitializeAfterConfigUpdate());
            return this;
        }

        public static string Log
        {
            get
            {
                // Finds the target by its name "memory" in NLog's active configuration, so it
                // depends on that configuration being the one written into the user folder.
                var target = NLog.LogManager.Configuration.FindTargetByName<NLog.Targets.MemoryTarget>("memory");
                return string.Join("\n", target.Logs);
            }
        }
    }
}
