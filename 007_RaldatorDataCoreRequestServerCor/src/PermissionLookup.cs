/*
 * Holds one process-wide wrapper around a permissions lookup plugin. The constructor stores the
 * config, log and preload directories and the logger, creates the plugin and publishes itself as
 * the static Instance. Start then hands those stored values to the plugin, and GetPermissions
 * forwards each request to it.
 */
using Raldator.DataCore.Core.Logging;
using Raldator.PermissionsLookup.Server.PlugIn;
using log4net;
using System.Collections.Generic;

namespace Raldator.DataCore.RequestServer.Core
{
    public class PermissionLookup
    {
        private PermissionsLookupServerPlugin m_permissionsPlugin = null;
        private string m_configDir = null;
        private string m_preloadDir = null;
        private string m_logDir = null;
        private static PermissionLookup m_instance = null;
        /// <summary>
        /// Null until a constructor runs; each later construction replaces it with the newest
        /// object.
        /// </summary>
        public static PermissionLookup Instance
        {
            get
            {
                return m_instance;
            }
        }
        private ILog m_logger = null;
        public PermissionLookup(string configDir,
                                string logDir,
                                string preloadDir, ILog logger)
        {
            m_logger = logger;
            m_configDir = configDir;
            m_preloadDir = preloadDir;
            m_logDir = logDir;
            m_permissionsPlugin = new PermissionsLookupServerPlugin();
            m_instance = this;
        }
        public void Start()
        {
            // The plugin's startup code is only logged, not returned, so a failed start does not
            // stop the caller.
            enumErrorCode e = m_permissionsPlugin.Start(m_configDir, m_logDir, m_preloadDir, m_logger);
            Logger.Log.Info("Permission module startup returns with: " + e);
        }
        public enumErrorCode GetPermissions(string _userId, string _serial,
                                            ref List<string> _instrumentList,
                                            ref RequestOutput _resultData)
        {
            // Every query is sent with the snapshot service type, whatever the caller needs.
            return m_permissionsPlugin.GetPermissions(_userId, _serial, enumServiceType.SnapShotService, ref _instrumentList, ref _resultData);
        }
    }
}
