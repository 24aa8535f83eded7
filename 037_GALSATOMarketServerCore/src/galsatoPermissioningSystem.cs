/*
 * Decides what a market-server user may see and do, in one of two modes. In client mode it holds
 * one permissions document for the server's own credentials and answers function and data checks
 * from it. In server mode it keeps a list of permissioned terminals plus a per-user cache of
 * galsatoTerminalPermissions filled on demand. Start must run first: it reads the permission
 * groups, loads everything and starts a one-second timer. LoadUserPermissions queues per-user
 * loads and OnReloadTimer drains them, fetching documents by URL, updating the cache and raising
 * OnPermissionsChanged; admin commands list, display and reload this state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Timers;
using System.Text;
using System.Threading;
using System.IO.Compression;

namespace GALSATO.MarketServer.Core
{
    /// <summary>
    /// Holds its permission state per instance except m_fReloadingPermissions, which is static and
    /// so shared by every instance in the process. Most per-user reads lock m_CachedTerminalIndex,
    /// the terminal list is locked through its SyncRoot, and client-mode reads lock
    /// m_SingleUserPermissions itself.
    /// </summary>
    public class galsatoPermissioningSystem
    {
        const int PERMISSIONS_VERSION_MAJOR = 2;
        const int PERMISSIONS_VERSION_MINOR = 2;
        /// <summary>
        /// Printed in Start's startup log line and at the top of the list.cache and list.terminals
        /// admin replies.
        /// </summary>
        const string PERMISSIONS_VERSION_STRING = "v2.20 Release";

        private GALSATO.MarketServer.Core.Logging.ILog log = GALSATO.MarketServer.Core.Logging.LoggerFactory.GetLogger("Permissioning");

        /// <summary>
        /// Set by Start and read by LoadPermissionGroups and by every URL lookup, so it must be set
        /// before any of them run.
        /// </summary>
        private MarketServerConfig m_MyConfig = null;
        /// <summary>
        /// Client mode is the default and the PermissioningMode setter switches it. Almost every
        /// public method branches on this value, and Start uses it to pick which loads run and
        /// which admin commands register.
        /// </summary>
        private enumPermissioningMode m_PermissioningMode = enumPermissioningMode.PermissioningMode_Client;

        private MarketServerProxyConfig m_MyProxyConfig = null;
        /// <summary>
        /// The server's own identity: in client mode its User names the document that is loaded,
        /// and in server mode it is passed to LoadCacheUserList, whose URLs are formatted with its
        /// user name.
        /// </summary>
        private MarketServerCredentials m_MyCredentials = null;

        /// <summary>
        /// Terminal list keyed by user id. The value is the Terminal element's XML in precache
        /// mode, or otherwise the permission group the user was listed under. OnReloadTimer later
        /// overwrites it with the loaded document's GetXmlDoc result, and RefreshCachePermissions
        /// stores the user name for users it adds. IsUserPermissioned tests for a key with a
        /// non-null value.
        /// </summary>
        private Hashtable m_htPermissionedTerminals = new Hashtable();
        /// <summary>
        /// Per-user cache of loaded galsatoTerminalPermissions, keyed by user id and written only
        /// when a load succeeds. Query methods treat a missing key as not permissioned, and the
        /// table doubles as the lock object for most per-user reads and writes.
        /// </summary>
        private Hashtable m_CachedTerminalIndex = new Hashtable();
        private Hashtable m_TerminalPermissionDocumentCache = new Hashtable();

        /// <summary>
        /// Read from the "permissions.precache" operating parameter in Start. When true, the user
        /// list already carries each user's full Terminal XML, which is parsed locally instead of
        /// fetched per user, and the list comes from one shared URL rather than from each group's.
        /// </summary>
        private bool m_fPreCachePermissions = false;
        /// <summary>
        /// Document for the server's own credentials, used by the client-mode checks. Readers lock
        /// on the object itself, and a reload replaces the reference rather than updating the
        /// object.
        /// </summary>
        private galsatoTerminalPermissions m_SingleUserPermissions = null;


        /// <summary>
        /// URL-cache keys. The first names the client's own document, the next two the default
        /// group's per-user document and user list, and the last the user list used in precache
        /// mode.
        /// </summary>
        const string XML_URL_USER_PERMISSION = "galsatoPermissionsUser";
        const string XML_URL_CACHEUSER_PERMISSION = "galsatoPermissionsCacheUser";
        const string XML_URL_CACHE_USERLIST = "galsatoPermissionsUserList";
        const string XML_URL_CACHE_USERPERMISSIONS = "galsatoPermissionsUserPermissions";

        private const string PERMISSIONS_DEFAULT_USER_PERMISSION_URL = "http://permissions.example/V3/EntService/galsatoPermissionsUser/{0}.xml";
        /// <summary>
        /// Fallback template for the precache user list when its key is absent from the URL cache;
        /// {0} is filled with the server's own user name.
        /// </summary>
        private const string PERMISSIONS_DEFAULT_CACHE_USERLIST_URL = "http://permissions.example/galsatoPermissionsCache/{0}.UserList.xml";

        /// <summary>
        /// Created and started by Start with a one-second interval and dropped by Stop. Each tick
        /// calls OnReloadTimer, which returns at once unless m_fReloadPermissions is set.
        /// </summary>
        System.Timers.Timer m_TimerReload;

        /// <summary>
        /// Thread started by ReloadPermissions for an admin reload; each call replaces the
        /// reference with a new thread.
        /// </summary>
        private Thread m_ReloadThread = null;
        /// <summary>
        /// True while ReloadThread runs, and ReloadPermissions refuses a second non-forced reload
        /// while it is set. Being static, it is shared by every instance.
        /// </summary>
        private static bool m_fReloadingPermissions = false;


        /// <summary>
        /// Receives the user id and whether that user is now permissioned (true) or not (false).
        /// </summary>
        public delegate void delegatePermissionsChanged(string strUser, bool fPermissioned);

        /// <summary>
        /// Public multicast field raised from timer threads, from synchronous loads, and from
        /// LoadPermissions when cached users drop out of the list. Several call sites raise it
        /// while holding the m_CachedTerminalIndex lock, so those handlers run inside that lock.
        /// </summary>
        public delegatePermissionsChanged OnPermissionsChanged;

        /// <summary>
        /// Guards m_listPermissionsToBeUpdated when LoadUserPermissions adds a request and when
        /// OnReloadTimer installs a fresh list.
        /// </summary>
        private Object m_lockPermissionsToBeUpdated = new Object();

        /// <summary>
        /// One queued load: the user id and whether it is a forced refresh. A non-refresh request
        /// for a user who is already cached only re-raises OnPermissionsChanged.
        /// </summary>
        private class PermissionCacheUpdateRequest
        {
            public string strUser = "";
            public bool fRefreshCache = false;
        }

        /// <summary>
        /// Pending PermissionCacheUpdateRequest items. OnReloadTimer takes the current list and
        /// replaces it with an empty one, so requests added during a run wait for the next run.
        /// </summary>
        private ArrayList m_listPermissionsToBeUpdated = new ArrayList();

        /// <summary>
        /// Work-pending flag polled by the timer. LoadUserPermissions sets it and OnReloadTimer
        /// clears it before doing any work.
        /// </summary>
        private bool m_fReloadPermissions = false;

        /// <summary>
        /// Prefix for admin command groups, which are registered as "&lt;component&gt;.perm".
        /// SetAdminComponent changes it, but only a change made before Start reaches the registered
        /// commands.
        /// </summary>
        private string m_strAdminComponent = "sub";
        
        /// <summary>
        /// Permission groups from the configuration. LoadPermissionGroups adds each one with
        /// AddFirst, so the list runs in reverse configuration order, and OnReloadTimer fetches
        /// per-user documents through the first entry.
        /// </summary>
        private LinkedList<galsatoPermissionGroup> m_MyPermissionGroups = new LinkedList<galsatoPermissionGroup>();

        /// <summary>
        /// Builds six galsatoPermission values from sample selector strings, serializes each back
        /// with AsString, and checks some of the round trips with Debug.Assert, which runs only in
        /// debug builds. The assertions expect "100" and "200:2,300:2" to come back unchanged and
        /// "100:1" to serialize the same as "100". No permission state is loaded here; Start does
        /// that.
        /// </summary>
        public galsatoPermissioningSystem()
        {

            string strPermission1 = "100";
            string strPermission2 = "100:1";
            string strPermission3 = "200:2,300:2";
            string strPermission4 = "300:2,400:1,500:1";
            string strPermission5 = "400:1,300,233,";
            string strPermission6 = "93:3";

            galsatoPermission perm1 = new galsatoPermission(strPermission1);
            galsatoPermission perm2 = new galsatoPermission(strPermission2);
            galsatoPermission perm3 = new galsatoPermission(strPermission3);
            galsatoPermission perm4 = new galsatoPermission(strPermission4);
            galsatoPermission perm5 = new galsatoPermission(strPermission5);
            galsatoPermission perm6 = new galsatoPermission(strPermission6);


            string strP1 = perm1.AsString();
            string strP2 = perm2.AsString();
            string strP3 = perm3.AsString();
            string strP4 = perm4.AsString();
            string strP5 = perm5.AsString();
            string strP6 = perm6.AsString();

            System.Diagnostics.Debug.Assert(strP1 == strPermission1);
            System.Diagnostics.Debug.Assert(strP2 != strPermission2);
            System.Diagnostics.Debug.Assert(strP3 == strPermission3);
            System.Diagnostics.Debug.Assert(strP2 == perm1.AsString());

        }

        /// <summary>
        /// Calls the user, data and quality checks with fixed credentials and selectors and
        /// discards every result. Start runs it after the timer starts, so it exercises whatever
        /// state the load left. In client mode IsUserPermissioned answers false and the cache
        /// lookups find no entry.
        /// </summary>
        void UnitTests2()
        {
            MarketServerCredentials msCreds = new MarketServerCredentials("344", "");
            MarketServerCredentials msCreds2 = new MarketServerCredentials("3449999", "");

            galsatoClientSelectorPermission.PermissionsAttributes pa = null;
            enumPermissionState state;
            galsatoPermission perm = new galsatoPermission("159");
            bool fCheck = IsUserPermissioned(msCreds);
            fCheck = IsUserPermissioned(msCreds2);
            state = IsDataPermissioned("galsatoPrice", perm, (ushort)0);
            state = GetHighestDataQuality(msCreds2, "galsatoPrice", perm, enumDataResponseType.Update, ref pa);
            state = GetHighestDataQuality(msCreds, "galsatoPrice", perm, enumDataResponseType.Update, ref pa);
        }

        /// <summary>
        /// Set PermissioningMode and SetAdminComponent before calling this. Order matters here:
        /// config and credentials are stored before LoadPermissionGroups reads them, and the
        /// precache flag is read before LoadPermissions, whose user-list parsing branches on it. A
        /// load failure leaves no timer and no admin commands; a MarketServerException is rethrown
        /// as it is, and any other exception is wrapped with code -100.
        /// </summary>
        public bool Start(MarketServerCredentials msCredentials, MarketServerConfig msConfig)
        {
            log.Info("galsato Permissioning API version " + PERMISSIONS_VERSION_STRING, GALSATO.MarketServer.Core.Logging.Component.Permission);

            // Null arguments throw MarketServerException with code -20 before any state is stored.
            if(msCredentials == null || msConfig == null)
            {
                throw new MarketServerException("Failed to start Permissiong system : invalid parameters. ", -20);
            }

            m_MyCredentials = msCredentials;
            m_MyConfig = msConfig;

            LoadPermissionGroups();

            // assign our proxy configuration to the permissions system.
            SetProxyConfig(msConfig.DefaultProxyConfig);

            m_fPreCachePermissions = MarketServerCore.OperatingParameters.GetParameterAsBool("permissions.precache", false);

            try
            {
                LoadPermissions(msCredentials);
            }
            catch (MarketServerException e)
            {
                log.Syslog(GALSATO.MarketServer.Core.Logging.Severity.ERROR, "Failed to load permissions for '" + msCredentials.User + "': " + e.Message);
                throw;
            }
            catch (System.Exception e)
            {
                log.Syslog(GALSATO.MarketServer.Core.Logging.Severity.ERROR, "Failed to load permissions : " + e.Message);
                throw new MarketServerException("Failed to load user permissions for user : " + msCredentials.User + " : " + e.Message, -100, e);
            }

            // Commands are registered only after the load succeeded, using the mode and component
            // in force at this point.
            SetupAdminCommands(m_strAdminComponent);

            // setup a timer for reloading permissions
            m_TimerReload = new System.Timers.Timer();
            // The timer only polls; a tick finds work only after LoadUserPermissions has set
            // m_fReloadPermissions.
            m_TimerReload.Interval = 1000;
            m_TimerReload.Elapsed += new ElapsedEventHandler(OnReloadTimer);
            m_TimerReload.Start();

            // Runs the sample checks on every successful start; their results are discarded and
            // they change no permission state.
            UnitTests2();
            return true;
        }

        /// <summary>
        /// Stops polling and drops the timer. A ReloadThread that is already running keeps going,
        /// and a synchronous LoadUserPermissions still drains the queue on the caller's thread;
        /// OnReloadTimer then skips restarting the timer because the reference is null.
        /// </summary>
        public void Stop()
        {
            if(m_TimerReload != null)
            {
                m_TimerReload.Stop();
                m_TimerReload = null;
            }
        }

        /// <summary>
        /// Reads each PermissionGroup element from the configuration. An element with a name
        /// attribute becomes a group; the name attributes of its UserListURL and UserPermsURL
        /// children are used as keys into the URL cache, which falls back to fixed URLs for unknown
        /// keys. Elements without a name trip a debug assertion and are skipped. Always returns
        /// true.
        /// </summary>
        private bool LoadPermissionGroups()
        {

            galsatoPermissionGroup vpgDefault = null;

            XmlNodeList xmlPermissionGroups = m_MyConfig.LocateList("//galsatoPermissionsManager/PermissionGroups/PermissionGroup");

            if(xmlPermissionGroups != null)
            {
                foreach(XmlElement xml in xmlPermissionGroups)
                {
                    XmlNode xmlName = xml.GetAttributeNode("name");

                    if(xmlName != null)
                    {
                        string strName = xmlName.Value;

                        // get the userlist for this group.
                        XmlNode xmlUserList = xml.SelectSingleNode("UserListURL");
                        XmlNode xmlUserPerms = xml.SelectSingleNode("UserPermsURL");

                        galsatoPermissionGroup vpg = new galsatoPermissionGroup();
                        vpg.strName = strName;

                        // A group without a UserListURL child gets no urlUserList here, and one
                        // without a UserPermsURL child gets no urlUserPerms.
                        if(xmlUserList != null)
                        {
                            XmlNode xmlURLName = xmlUserList.Attributes["name"];
                            vpg.urlUserList = m_MyConfig.URLCacheGet(xmlURLName.Value, "http://permissions.example/ErrorInConfig/CheckGalsatoPermissionsUserList");
                        }

                        if(xmlUserPerms != null)
                        {
                            XmlNode xmlURLName = xmlUserPerms.Attributes["name"];
                            vpg.urlUserPerms = m_MyConfig.URLCacheGet(xmlURLName.Value, "http://permissions.example/ErrorInConfig/CheckGalsatoPermissionsCacheUser");
                        }

                        // Only a group named exactly "galsatoDefault" stops the synthetic default
                        // group below from being created.
                        if(strName == "galsatoDefault")
                        {
                            vpgDefault = vpg;
                        }

                        // AddFirst reverses the configuration order. Example: groups configured as
                        // galsatoDefault then X end up as X, galsatoDefault, so X is First and
                        // serves every per-user load even though a default group exists.
                        m_MyPermissionGroups.AddFirst(vpg);
                    }
                    else
                    {
                        System.Diagnostics.Debug.Assert(false);
                    }

                }
            }

            // If no group named "galsatoDefault" was configured, one is built from the global URL
            // names and pushed to the head of the list. In that case it becomes the group used for
            // per-user loads.
            if(vpgDefault == null)
            {
                vpgDefault = new galsatoPermissionGroup();
                vpgDefault.strName = "galsatoDefault";

                vpgDefault.urlUserPerms = m_MyConfig.URLCacheGet(XML_URL_CACHEUSER_PERMISSION, "http://permissions.example/ErrorInConfig/CheckGalsatoPermissionsCacheUser");
                vpgDefault.urlUserList = m_MyConfig.URLCacheGet(XML_URL_CACHE_USERLIST, "http://permissions.example/ErrorInConfig/CheckGalsatoPermissionsUserList");

                m_MyPermissionGroups.AddFirst(vpgDefault);
            }

            return true;
        }


        /// <summary>
        /// Returns the function's permission state and, only when it is Permissioned, the named
        /// parameter set from the client-mode document; ps stays null otherwise. Because
        /// IsFunctionPermissioned answers NotPermissioned in server mode, a set comes back only in
        /// client mode with a loaded document.
        /// </summary>
        public enumPermissionState GetFunctionParameterSet(String strSelector, String strParamaterSetName, out MarketServerParameterSet ps)
        {
            ps = null; //Initial Result;

            enumPermissionState state = IsFunctionPermissioned(strSelector);

            if(state == enumPermissionState.Permissioned)
            {
                ps = m_SingleUserPermissions.GetFunctionParameterSet(strSelector, strParamaterSetName);
            }

            return state;
        }

        /// <summary>
        /// Client-mode check against the server's own document. Server mode, or no document loaded
        /// yet, yields NotPermissioned.
        /// </summary>
        public enumPermissionState IsFunctionPermissioned(String strSelector)
        {
            if(m_PermissioningMode == enumPermissioningMode.PermissioningMode_Server)
            {
                return enumPermissionState.NotPermissioned;
            }

            if(m_SingleUserPermissions == null)
            {
                return enumPermissionState.NotPermissioned;
            }

            enumPermissionState state;

            lock(m_SingleUserPermissions)
            {
                galsatoPermission perm = new galsatoPermission(strSelector, (ushort)1); // create a permission with a single bit bit at position strselector.
                state = m_SingleUserPermissions.IsFunctionPermissioned(perm);
            }

            return state;
        }

        /// <summary>
        /// Client-mode user type. It is Standard in server mode or before a document is loaded.
        /// </summary>
        public enumUserType UserType()
        {
            if(m_PermissioningMode == enumPermissioningMode.PermissioningMode_Server)
            {
                return enumUserType.Standard;
            }

            if(m_SingleUserPermissions == null)
            {
                return enumUserType.Standard;
            }

            lock(m_SingleUserPermissions)
            {
                return m_SingleUserPermissions.UserType;
            }

        }

        /// <summary>
        /// Per-user function check from the cache, with no mode check. The selector is parsed with
        /// the one-argument galsatoPermission constructor, unlike the client overload, which passes
        /// (ushort)1. An uncached user gets NotPermissioned, and this does not start a load, so
        /// callers use LoadUserPermissions first.
        /// </summary>
        public enumPermissionState IsFunctionPermissioned(string strUser, String strSelector)
        {
            lock(m_CachedTerminalIndex)
            {
                galsatoTerminalPermissions galsatoTerminalPerms = (galsatoTerminalPermissions)m_CachedTerminalIndex[strUser];

                if(galsatoTerminalPerms == null)
                {
                    return enumPermissionState.NotPermissioned;
                }

                galsatoPermission perm = new galsatoPermission(strSelector);

                return galsatoTerminalPerms.IsFunctionPermissioned(perm);

            }
        }

        /// <summary>
        /// Client-mode data check, with usMode passed through unchanged. Server mode or a missing
        /// document gives NotPermissioned.
        /// </summary>
        public enumPermissionState IsDataPermissioned(String strServiceName, galsatoPermission perm, ushort usMode)
        {
            if(m_PermissioningMode == enumPermissioningMode.PermissioningMode_Server)
            {
                return enumPermissionState.NotPermissioned;
            }

            if(m_SingleUserPermissions == null)
            {
                return enumPermissionState.NotPermissioned;
            }

            enumPermissionState state;

            lock(m_SingleUserPermissions)
            {
                state = m_SingleUserPermissions.IsDataPermissioned(strServiceName, perm, usMode);
            }

            return state;
        }

        /// <summary>
        /// Retrieve the permissions XML for a specified user.
        /// </summary>
        public galsatoTerminalPermissions GetUserPermissionsDocument(MarketServerCredentials msCredentials)
        {
            // Null credentials or client mode return null with a warning; only server mode keeps
            // per-user documents.
            if(msCredentials == null ) 
            {
                log.Warn("GetUserPermissionsDocument(): Invalid usage: credentials null", GALSATO.MarketServer.Core.Logging.Component.None);
                return null;
            }

            if(m_PermissioningMode == enumPermissioningMode.PermissioningMode_Client)
            {
                log.Warn("GetUserPermissionsDocument(): Invalid usage: client mode", GALSATO.MarketServer.Core.Logging.Component.None);
                return null;
            }

            // Listing is checked first and the cache entry is returned afterwards, so a listed
            // user whose document has not loaded yet gets null without the warning below.
            lock(m_htPermissionedTerminals.SyncRoot)
            {
                if(m_htPermissionedTerminals[msCredentials.User] != null)
                {
                    return (galsatoTerminalPermissions)m_CachedTerminalIndex[msCredentials.User];
                }
            }

            log.Warn("GetUserPermissionsDocument(): No document in cache for user '" + msCredentials.User + "'.", GALSATO.MarketServer.Core.Logging.Component.None);
            return null;
        }

        /// <summary>
        /// Is a user configured & permissioned.
        /// </summary>
        public bool IsUserPermissioned(MarketServerCredentials msCredentials)
        {

            // Answers from the terminal list alone, so a listed user counts as permissioned before
            // any document is loaded. Client mode always answers false.
            if(msCredentials == null)
            {
                return false;
            }

            if(m_PermissioningMode == enumPermissioningMode.PermissioningMode_Client)
            {
                return false;
            }

            lock(m_htPermissionedTerminals.SyncRoot)
            {
                if(m_htPermissionedTerminals[msCredentials.User] == null)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Server-side service check from the cache. Client mode, null credentials and uncached
        /// users all give NotPermissioned.
        /// </summary>
        public enumPermissionState IsServicePermissioned(MarketServerCredentials msCredentials, string strService)
        {
            if(msCredentials == null)
            {
                return enumPermissionState.NotPermissioned;
            }

            if(m_PermissioningMode == enumPermissioningMode.PermissioningMode_Client)
            {
                return enumPermissionState.NotPermissioned;
            }

            lock(m_CachedTerminalIndex)
            {
                galsatoTerminalPermissions galsatoTerminalPerms = (galsatoTerminalPermissions)m_CachedTerminalIndex[msCredentials.User];

                if(galsatoTerminalPerms == null)
                {
                    return enumPermissionState.NotPermissioned;
                }

                return galsatoTerminalPerms.IsServicePermissioned(strService);
            }

        }

        /// <summary>
        /// Maps the response type to a mode: Recap gives 2, Update gives 1, and any other type
        /// keeps the default 1. Example: a Recap call reaches the ushort overload with usMode 2.
        /// </summary>
        public enumPermissionState GetHighestDataQuality(MarketServerCredentials msCredentials, String strServiceName, galsatoPermission perm, enumDataResponseType drt, ref galsatoClientSelectorPermission.PermissionsAttributes pa)
        {
            ushort usMode = (ushort)1;

            switch(drt)
            {
                case enumDataResponseType.Recap:
                    usMode = (ushort)2;
                    break;

                case enumDataResponseType.Update:
                    usMode = (ushort)1;
                    break;
            }

            return GetHighestDataQuality(msCredentials, strServiceName, perm, usMode, ref pa);
        }

        /// <summary>
        /// A null perm or null credentials clear pa and return NotPermissioned. An uncached user
        /// also gets NotPermissioned, but pa is left as the caller passed it. There is no mode
        /// check here.
        /// </summary>
        public enumPermissionState GetHighestDataQuality(MarketServerCredentials msCredentials, String strServiceName, galsatoPermission perm, ushort usMode, ref galsatoClientSelectorPermission.PermissionsAttributes pa)
        {
            if(perm == null)
            {
                pa = null;
                return enumPermissionState.NotPermissioned;
            }

            if(msCredentials == null)
            {
                pa = null;
                return enumPermissionState.NotPermissioned;
            }

            lock(m_CachedTerminalIndex)
            {
                galsatoTerminalPermissions galsatoTerminalPerms = (galsatoTerminalPermissions)m_CachedTerminalIndex[msCredentials.User];

                if(galsatoTerminalPerms == null)
                {
                    return enumPermissionState.NotPermissioned;
                }

                return galsatoTerminalPerms.GetHighestDataQuality(strServiceName, perm, usMode, ref pa);

            }
        }

        /// <summary>
        /// Uses the same mapping as GetHighestDataQuality: Recap is mode 2, and Update or any other
        /// type is mode 1.
        /// </summary>
        public enumPermissionState IsDataPermissioned(MarketServerCredentials msCredentials, String strServiceName, galsatoPermission perm, enumDataResponseType drt)
        {
            ushort usMode = (ushort)1;

            switch(drt)
            {
                case enumDataResponseType.Recap:
                    usMode = (ushort)2;
                    break;

                case enumDataResponseType.Update:
                    usMode = (ushort)1;
                    break;
            }

            return IsDataPermissioned(msCredentials, strServiceName, perm, usMode);
        }

        /// <summary>
        /// Grants access before looking at the user: a null perm, or one with AllPerm, is
        /// Permissioned even with null credentials. Otherwise null credentials or an uncached user
        /// give NotPermissioned, and a cached user's document decides.
        /// </summary>
        public enumPermissionState IsDataPermissioned(MarketServerCredentials msCredentials, String strServiceName, galsatoPermission perm, ushort usMode)
        {
            if(perm == null)
            {
                return enumPermissionState.Permissioned;
            }

            if(perm.AllPerm)
            {
                return enumPermissionState.Permissioned;
            }

            if(msCredentials == null)
            {
                return enumPermissionState.NotPermissioned;
            }

            lock(m_CachedTerminalIndex)
            {
                galsatoTerminalPermissions galsatoTerminalPerms = (galsatoTerminalPermissions)m_CachedTerminalIndex[msCredentials.User];

                if(galsatoTerminalPerms == null)
                {
                    return enumPermissionState.NotPermissioned;
                }

                return galsatoTerminalPerms.IsDataPermissioned(strServiceName, perm, usMode);

            }
        }

        /// <summary>
        /// Maximum concurrent logins from the user's cached document; 0 when the user is not
        /// cached.
        /// </summary>
        public int ConcurrentUserLogins(MarketServerCredentials msCredentials)
        {
            lock(m_CachedTerminalIndex)
            {
                galsatoTerminalPermissions galsatoTerminalPerms = (galsatoTerminalPermissions)m_CachedTerminalIndex[msCredentials.User];

                if(galsatoTerminalPerms == null)
                {
                    return 0;
                }

                return galsatoTerminalPerms.MaxLogins;
            }
        }

        /// <summary>
        /// Client-mode counterpart, which returns 0 until the server's own document is loaded.
        /// </summary>
        public int ConcurrentUserLogins()
        {
            if (m_SingleUserPermissions == null)
                return 0;
            return m_SingleUserPermissions.MaxLogins;
        }

        /// <summary>
        /// Request limit from the cached document; 0 when the user is not cached.
        /// </summary>
        public int MaxRequests(MarketServerCredentials msCredentials)
        {
            lock(m_CachedTerminalIndex)
            {
                galsatoTerminalPermissions galsatoTerminalPerms = (galsatoTerminalPermissions)m_CachedTerminalIndex[msCredentials.User];

                if(galsatoTerminalPerms == null)
                {
                    return 0;
                }

                return galsatoTerminalPerms.MaxRequests;
            }
        }

        /// <summary>
        /// Type of the cached user; Standard when the user is not cached.
        /// </summary>
        public enumUserType UserType(MarketServerCredentials msCredentials)
        {
            lock(m_CachedTerminalIndex)
            {
                galsatoTerminalPermissions galsatoTerminalPerms = (galsatoTerminalPermissions)m_CachedTerminalIndex[msCredentials.User];

                if(galsatoTerminalPerms == null)
                {
                    return enumUserType.Standard;
                }

                return galsatoTerminalPerms.UserType;
            }
        }

        /// <summary>
        /// Drains pending work. It runs on timer threads and, with null arguments, on the caller's
        /// thread for synchronous loads. In client mode a successful reload of the server's own
        /// document replaces it, raises OnPermissionsChanged and returns, while a failed one falls
        /// through to the queue. In server mode each queued request is handled in order: the
        /// document is fetched or parsed, the cache and terminal list are updated on success, and
        /// OnPermissionsChanged reports true or false.
        /// </summary>
        private void OnReloadTimer(object source, System.Timers.ElapsedEventArgs e)
        {
            if(m_fReloadPermissions == false)
            {
                return;
            }

            // Cleared before the work, so a request queued during this run sets it again and is
            // picked up on a later tick.
            m_fReloadPermissions = false;

            if(m_PermissioningMode == enumPermissioningMode.PermissioningMode_Client)
            {
                galsatoTerminalPermissions galsatoTerminalPerms = null;

                try
                {
                    galsatoTerminalPerms = LoadClientPermissioningDocument(m_MyCredentials.User);
                }
                catch(System.Exception exp)
                {
                    log.Syslog(GALSATO.MarketServer.Core.Logging.Severity.ERROR, "Failed to load permissions : " + exp.Message);
                }

                if(galsatoTerminalPerms != null)
                {
                    m_SingleUserPermissions = galsatoTerminalPerms;

                    if(OnPermissionsChanged != null)
                    {
                        OnPermissionsChanged(m_MyCredentials.User, true);
                    }

                    return;
                }
            }

            // The current list is taken and a new one installed, so this run works on a fixed set
            // while new requests go to the new list.
            ArrayList listPermissionsToBeUpdated = m_listPermissionsToBeUpdated;

            lock(m_lockPermissionsToBeUpdated)
            {
                m_listPermissionsToBeUpdated = new ArrayList();
            }

            // stop timer from firing while running here....
            if(m_TimerReload != null) m_TimerReload.Stop();

            // The finally block restarts the timer even when a handler throws, so polling resumes
            // after this batch.
            try
            {
                foreach(PermissionCacheUpdateRequest pcur in listPermissionsToBeUpdated)
                {
                    string strUser = pcur.strUser;
                    bool fRefreshCache = pcur.fRefreshCache;

                    // A cached user with fRefreshCache false skips the fetch and only gets the
                    // true notification again. Example: two plain loads for the same uncached user
                    // in one batch fetch once; the second finds the entry the first stored.
                    if(m_CachedTerminalIndex[strUser] != null)
                    {
                        if(fRefreshCache == false)
                        {
                            if(OnPermissionsChanged != null)
                            {
                                OnPermissionsChanged(strUser, true);
                            }

                            continue;
                        }
                    }


                    galsatoTerminalPermissions galsatoTerminalPerms = null;

                    // Without precache the document is fetched through the first permission group,
                    // whatever group listed the user; fetch errors are logged and count as a
                    // failed load.
                    if(m_fPreCachePermissions == false)
                    {
                        try
                        {
                            galsatoTerminalPerms = LoadCacheClientPermissioningDocument(strUser, m_MyPermissionGroups.First.Value);
                        }
                        catch(System.Exception exp)
                        {
                            log.Error("Failed to load permissions for user '" + strUser + ": " + exp.Message, exp, GALSATO.MarketServer.Core.Logging.Component.None);
                            galsatoTerminalPerms = null;
                        }
                    }
                    else
                    {
                        // In precache mode the user's stored terminal-list value is parsed instead
                        // of fetched, and an exception counts as a failed load.
                        galsatoTerminalPerms = new galsatoTerminalPermissions();

                        try
                        {
                            galsatoTerminalPerms.SetXml((string)m_htPermissionedTerminals[strUser]);
                        }
                        catch(System.Exception exp)
                        {
                            log.Error("Failed to set permissions for user '" + strUser + ": " + exp.Message, exp, GALSATO.MarketServer.Core.Logging.Component.None);
                            galsatoTerminalPerms = null;
                        }
                    }


                    if(galsatoTerminalPerms != null)
                    {
                        lock(m_CachedTerminalIndex)
                        {
                            // Both tables change under the cache lock: the terminal list then
                            // holds the document's GetXmlDoc value, the cache holds the parsed
                            // object, and the true notification is raised inside the lock.
                            m_htPermissionedTerminals[strUser] = galsatoTerminalPerms.GetXmlDoc();
                            m_CachedTerminalIndex[strUser] = galsatoTerminalPerms;

                            if(OnPermissionsChanged != null)
                            {
                                OnPermissionsChanged(strUser, true);
                            }
                        }
                    }
                    else
                    {
                        // On failure the cache keeps any earlier entry for the user, but listeners
                        // are told false.
                        if(OnPermissionsChanged != null)
                        {
                            OnPermissionsChanged(strUser, false);
                        }
                    }

                }
            }
            finally
            {
                if(m_TimerReload != null) m_TimerReload.Start();
            }
        }

        /// <summary>
        /// Full reload, used by Start and ReloadThread. The server's own document is loaded first
        /// in both modes, and its absence throws MarketServerException -100. Client mode stops
        /// there. Server mode fetches every group's user list, merges them into a new terminal
        /// list, swaps it in, and evicts cached users who are no longer listed, reporting each one
        /// as false.
        /// </summary>
        private bool LoadPermissions(MarketServerCredentials msCredentials)
        {

            Hashtable htPermissionedTerminals = new Hashtable();
            Hashtable htPermissionedTerminalsIndex = new Hashtable();

            if(m_PermissioningMode == enumPermissioningMode.PermissioningMode_Client)
            {
                log.Debug("galsato Permissioning Mode : Client", GALSATO.MarketServer.Core.Logging.Component.Permission);
            }

            log.Debug("Loading galsato permissions for client : " + msCredentials.User, GALSATO.MarketServer.Core.Logging.Component.Permission);

            galsatoTerminalPermissions galsatoSingleUserPermissions = null;

            try
            {
                galsatoSingleUserPermissions = LoadClientPermissioningDocument(msCredentials.User);
            }
            catch(System.Exception e)
            {
                log.Error("Failed to load permissions for user : " + msCredentials.User, e, GALSATO.MarketServer.Core.Logging.Component.Permission); 
                throw new MarketServerException("Failed to load user permissions for user : " + msCredentials.User, -100, e);
            }

            if(galsatoSingleUserPermissions == null)
            {
                log.Error("Failed to load permissions for user : " + msCredentials.User, null, GALSATO.MarketServer.Core.Logging.Component.Permission); 
                throw new MarketServerException("Failed to load user permissions for user : " + msCredentials.User, -100);
            }

            // The first load assigns directly; later loads swap the reference while holding the
            // previous object's lock, so a reader already inside that lock finishes against the
            // old document.
            if(m_SingleUserPermissions == null)
            {
                m_SingleUserPermissions = galsatoSingleUserPermissions;
            }
            else
            {
                lock(m_SingleUserPermissions)
                {
                    if(galsatoSingleUserPermissions != null)
                    {
                        m_SingleUserPermissions = galsatoSingleUserPermissions;
                    }
                }
            }

            log.Debug("Client Permissions Load Completed", GALSATO.MarketServer.Core.Logging.Component.Permission);

            if(m_PermissioningMode == enumPermissioningMode.PermissioningMode_Client)
            {
                return true;
            }


            log.Debug("galsato Permissioning Mode : Server", GALSATO.MarketServer.Core.Logging.Component.Permission);

            if(m_fPreCachePermissions)
            {
                log.Debug("galsatoPermissions: Pre-caching user permissions", GALSATO.MarketServer.Core.Logging.Component.Permission);
            }

            // Groups are visited in list order, and a later group overwrites an earlier one's
            // value for the same user. Example: with groups X then galsatoDefault and user U in
            // both, U maps to galsatoDefault, or to its XML in precache mode.
            foreach(var vpg in m_MyPermissionGroups)
            {
                Hashtable htUserList = LoadCacheUserList(msCredentials, vpg);

                //merge

                foreach(string strKey in htUserList.Keys)
                {
               
                    if(m_fPreCachePermissions)
                    {
                        htPermissionedTerminals[strKey] = htUserList[strKey];
                    }
                    else
                    {
                        htPermissionedTerminals[strKey] = vpg;
                    }
                }
            }

            if(htPermissionedTerminals == null)
            {
                System.GC.Collect();
                throw new MarketServerException("Failed to parse Userlist: check configuration", -100);
            }

            lock(m_htPermissionedTerminals.SyncRoot)
            {
                if(m_htPermissionedTerminals != null) 
                {
                    // The old table is emptied before the reference is replaced, so any other
                    // holder of the old reference sees no users.
                    m_htPermissionedTerminals.Clear();
                }

                m_htPermissionedTerminals = htPermissionedTerminals;

                // Removals are collected first and applied afterwards, because removing from a
                // Hashtable while enumerating it throws InvalidOperationException.
                ArrayList listRemovedUsers = new ArrayList();

                //
                // purge updated/deleted user permissions
                //
                lock(m_CachedTerminalIndex)
                {
                    // A cached user stays only if its PermissionedEntity is still a key with a
                    // non-null value in the new list.
                    foreach(galsatoTerminalPermissions vtp in m_CachedTerminalIndex.Values)
                    {
                        string strPermissionedEntity = vtp.PermissionedEntity;

                        if(m_htPermissionedTerminals[strPermissionedEntity] == null)
                        {
                            listRemovedUsers.Add(vtp.PermissionedEntity);
                        }
                    }

                    foreach(string strGalsatoId in listRemovedUsers)
                    {
                        m_CachedTerminalIndex.Remove(strGalsatoId); 

                        // Each handler call is wrapped so that one failing listener does not stop
                        // the remaining evictions; the error is logged.
                        try
                        {
                            if(OnPermissionsChanged != null)
                            {
                                OnPermissionsChanged(strGalsatoId, false);
                            }
                        }
                        catch(System.Exception e)
                        {
                            log.Error("Failed to load permission: " + e.Message, e, GALSATO.MarketServer.Core.Logging.Component.None);
                        }

                    }
                }

            }

            // The count is of listed users, not of documents loaded into the cache.
            log.Debug("Permissions Load Completed. Loaded " + htPermissionedTerminals.Count.ToString() + " User Permissions", GALSATO.MarketServer.Core.Logging.Component.Permission);


            return true;

        }


        /// <summary>
        /// Fetches one user list and parses it into a table keyed by user id. The URL is the
        /// group's user-list URL, or in precache mode the shared precache URL for every group. {0}
        /// in both the primary and secondary URLs is filled with the server's own user name on a
        /// clone, leaving the cached template unchanged. Fetch failures, a null response and parse
        /// errors are logged and return null.
        /// </summary>
        private Hashtable LoadCacheUserList(MarketServerCredentials msc, galsatoPermissionGroup vpg)
        {

            log.Debug("LoadUserList for PermissionsGroup : " + vpg.strName, GALSATO.MarketServer.Core.Logging.Component.Permission);

            URLPair url;

            if(m_fPreCachePermissions)
            {
                url = m_MyConfig.URLCacheGet(XML_URL_CACHE_USERPERMISSIONS, PERMISSIONS_DEFAULT_CACHE_USERLIST_URL);
            }
            else
            {
                url = vpg.urlUserList;
            }

            string strUserList = "";

            URLPair url2 = url.Clone();
            url2.PrimaryURL.URL = string.Format(url.PrimaryURL.URL, msc.m_strUser);
            url2.SecondaryURL.URL = string.Format(url.SecondaryURL.URL, msc.m_strUser);

            log.Debug("Load Cache User List " + vpg.strName + " for cache with UserID " + msc.m_strUser, GALSATO.MarketServer.Core.Logging.Component.Permission);

            string strSubstr = url2.PrimaryURL.URL.Substring(url2.PrimaryURL.URL.Length - 3,3);

            try
            {
                strUserList = MarketServerCore.GetURL(url2);

                if(strUserList == null)
                {
                    log.Error("Failed to Load Cache UserList...", null, GALSATO.MarketServer.Core.Logging.Component.Permission);
                    return null;
                }

                log.Debug("Load Cache Permissions UserList " + strUserList.Length.ToString() + " bytes", GALSATO.MarketServer.Core.Logging.Component.Permission);
            }
            catch(System.Exception e)
            {
                log.Error("Error Getting URL :" + e.Message, e, GALSATO.MarketServer.Core.Logging.Component.Permission);
                return null;
            }

            log.Debug("Cache Permissions : processing UserList document [" + strUserList.Length.ToString() + "] bytes.", GALSATO.MarketServer.Core.Logging.Component.Permission);

            // Precache responses wrap the payload: the root element's text is the base64 data
            // MKDecompress expects, and it turns back into the Terminal list XML.
            if(m_fPreCachePermissions)
            {
                log.Debug("Cache Permissions : decompressing permissions document [" + strUserList.Length.ToString() + "] bytes.", GALSATO.MarketServer.Core.Logging.Component.Permission);
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.InnerXml = strUserList;
                strUserList = MKDecompress(xmlDoc.DocumentElement.InnerText);
                log.Debug("Cache Permissions : decompressed permissions document [" + strUserList.Length.ToString() + "] bytes.", GALSATO.MarketServer.Core.Logging.Component.Permission);
            }

            Hashtable htUserList = new Hashtable();

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.InnerXml = strUserList;
                strUserList = null;

                // Only Terminal elements directly under a galsatoTerminals root are read.
                XmlNodeList xmlUserList = xmlDoc.SelectNodes("/galsatoTerminals/Terminal");

                if (xmlUserList == null)
                {
                    return null;
                }

                foreach(XmlElement xmlElement in xmlUserList)
                {
                    // Pre-cached entries are keyed by Header/galsatoId and keep each Terminal
                    // element's full XML. Simple entries are keyed by the galsatoId attribute with
                    // a null value, so only the key marks the user as listed. Entries without an
                    // id are logged and skipped.
                    if(m_fPreCachePermissions)
                    {
                        XmlNode xmlGalsatoId = xmlElement.SelectSingleNode("Header/galsatoId");

                        if(xmlGalsatoId == null)
                        {
                            log.Error("Cache Permissions : Invalid UserID specified in Terminal Permissions List..." + xmlElement.InnerXml, null, GALSATO.MarketServer.Core.Logging.Component.None);
                            continue;
                        }

                        htUserList[xmlGalsatoId.InnerText] = xmlElement.OuterXml;
                    }
                    else
                    {
                        //SimplePermissions
                        XmlAttribute xmlGalsatoIdAttribute = xmlElement.Attributes["galsatoId"];
                        XmlAttribute xmlCreatedAttribute = xmlElement.Attributes["Created"];
                        XmlAttribute xmlUpdatedAttribute = xmlElement.Attributes["Updated"];

                        if(xmlGalsatoIdAttribute == null)
                        {
                            log.Error("Cache Permissions : Invalid UserID specified in Terminal List..." + xmlElement.InnerXml, null, GALSATO.MarketServer.Core.Logging.Component.None);
                            continue;
                        }

                        htUserList[xmlGalsatoIdAttribute.InnerText] = null;
                    }
                }

                xmlDoc = null;
            }
            catch(System.Exception e)
            {
                log.Error("Error parsing the decompressed xml Terminal List document" + e.Message, e, GALSATO.MarketServer.Core.Logging.Component.None);
                return null;
            }

            log.Debug("galsato Permissions System : Successfully loaded Terminal List : usercount :" + htUserList.Count.ToString(), GALSATO.MarketServer.Core.Logging.Component.None);

            return htUserList;
        }

        /// <summary>
        /// Reverses a length-prefixed gzip encoding: the base64 text decodes to a 4-byte
        /// uncompressed length, read by BitConverter in the platform's byte order, followed by gzip
        /// data. That data is copied into a MemoryStream, which is rewound before GZipStream reads
        /// it, and the output is decoded as UTF-8. Example: a prefix of 1000 allocates a 1000-byte
        /// buffer and reads at most 1000 bytes. Bad base64 throws FormatException, and fewer than
        /// four decoded bytes make BitConverter throw.
        /// </summary>
        static public string MKDecompress(string strCompressedText)
        {
            byte[] gZipBuffer = Convert.FromBase64String(strCompressedText);

            using(MemoryStream memoryStream = new MemoryStream())
            {
                int dataLength = BitConverter.ToInt32(gZipBuffer, 0);
                memoryStream.Write(gZipBuffer, 4, gZipBuffer.Length - 4);

                var buffer = new byte[dataLength];

                memoryStream.Position = 0;

                using(var gZipStream = new GZipStream(memoryStream, CompressionMode.Decompress))
                {
                    int iOffset = 0;
                    int iRead;

                    // Read may return fewer bytes than asked, so the loop keeps reading until the
                    // buffer is full or the stream ends. If the stream ends early, the unfilled
                    // tail stays as zero bytes and is decoded as NUL characters.
                    while(iOffset < buffer.Length && (iRead = gZipStream.Read(buffer, iOffset, buffer.Length - iOffset)) > 0)
                    {
                        iOffset += iRead;
                    }
                }

                return Encoding.UTF8.GetString(buffer);
            }
        }

        /// <summary>
        /// Handles an outside refresh request for one user. Empty names and "HEARTBEAT" in any
        /// letter case are ignored with false. A user missing from the terminal list is added with
        /// its own name as the value, so IsUserPermissioned then returns true. Only users already
        /// cached are reloaded, by queueing a forced refresh without a synchronous load, so true
        /// means the request was queued, not that the load succeeded.
        /// </summary>
        public bool RefreshCachePermissions(string strUser)
        {
            if(string.IsNullOrEmpty(strUser))
            {
                log.Warn("RefreshCachePermissions(): Called without user", GALSATO.MarketServer.Core.Logging.Component.None);
                return false;
            }

            if(strUser.ToUpper() == "HEARTBEAT")
            {
                return false;
            }

            log.Info("Refresh of permissions cache for user '" + strUser + "' requested by PermNotify.", GALSATO.MarketServer.Core.Logging.Component.Permission);


            if(m_htPermissionedTerminals[strUser] == null)
            {
                log.Debug("Permissioning System: Adding User to Permissioned Terminal List " + strUser, GALSATO.MarketServer.Core.Logging.Component.Permission);
                m_htPermissionedTerminals[strUser] = strUser;
            }

            if(m_CachedTerminalIndex[strUser] == null)
            {
                log.Debug("User '" + strUser + "' currently not cached, so no refresh required.", GALSATO.MarketServer.Core.Logging.Component.Permission);
                return false;
            }

            return LoadUserPermissions(strUser,false,true);
        }

        /// <summary>
        /// Resolves the client's own document through a URL-cache key.
        /// </summary>
        private galsatoTerminalPermissions LoadClientPermissioningDocument(string strUser)
        {
            return LoadPermissioningDocument(strUser, XML_URL_USER_PERMISSION);
        }

        /// <summary>
        /// Resolves a user's document through the group's URL pair.
        /// </summary>
        private galsatoTerminalPermissions LoadCacheClientPermissioningDocument(string strUser, galsatoPermissionGroup vpg)
        {
            return LoadPermissioningDocument(strUser, vpg.urlUserPerms);
        }

        /// <summary>
        /// Looks up the URL pair by key, fills {0} in the primary and secondary URLs with the user
        /// on a clone, then fetches and parses. Example: a template ending in {0}.xml with user 344
        /// fetches 344.xml. A null lookup or an empty response returns null, and fetch exceptions
        /// are logged and rethrown. The root element's inner XML goes to SetXml; a false result or
        /// any parse error is logged and also returns null, so callers see exceptions only from
        /// fetching.
        /// </summary>
        private galsatoTerminalPermissions LoadPermissioningDocument(string strUser, string strURLPair)
        {
            URLPair urlpBaseURL = m_MyConfig.URLCacheGet(strURLPair, null);

            if(urlpBaseURL == null)
            {
                return null;
            }

            URLPair urlpClone = urlpBaseURL.Clone();

            urlpClone.PrimaryURL.URL = string.Format(urlpBaseURL.PrimaryURL.URL, strUser);
            urlpClone.SecondaryURL.URL = string.Format(urlpBaseURL.SecondaryURL.URL, strUser);

            log.Debug("Load Permissions document for " + strUser, GALSATO.MarketServer.Core.Logging.Component.Permission);

            string strXMLPermissions;
            try
            {
                strXMLPermissions = MarketServerCore.GetURL(urlpClone);
            }
            catch(Exception e)
            {
                log.Error("Error Getting URL '" + urlpClone.PrimaryURL.URL + "': " + e.Message, e, GALSATO.MarketServer.Core.Logging.Component.None);
                throw;
            }

            if(strXMLPermissions == null || strXMLPermissions == "")
            {
                log.Error("Error Getting URL '" + urlpClone.PrimaryURL.URL + "': Document empty.", null, GALSATO.MarketServer.Core.Logging.Component.None);
                return null;
            }

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.InnerXml = strXMLPermissions;

                galsatoTerminalPermissions perms = new galsatoTerminalPermissions();

                bool fResult = perms.SetXml(xmlDoc.DocumentElement.InnerXml);

                if(fResult == false)
                {
                    MarketServerException mse = new MarketServerException("LoadPermissioningDocument:Invalid Permissions file", -40);
                    throw mse;
                }

                return perms;
            }
            catch(System.Exception e)
            {
                log.Error("Permissions : Failed to get userPermissions : " + e.Message, e, GALSATO.MarketServer.Core.Logging.Component.Permission);
                return null;
            }
        }

        /// <summary>
        /// Follows the same steps as the key-based overload but starts from a URL pair that is
        /// already resolved and logs at Info; a null pair returns null.
        /// </summary>
        private galsatoTerminalPermissions LoadPermissioningDocument(string strUser, URLPair urlpBaseURL)
        {
            if(urlpBaseURL == null)
            {
                return null;
            }

            URLPair urlpClone = urlpBaseURL.Clone();

            urlpClone.PrimaryURL.URL = string.Format(urlpBaseURL.PrimaryURL.URL, strUser);
            urlpClone.SecondaryURL.URL = string.Format(urlpBaseURL.SecondaryURL.URL, strUser);

            log.Info("Load Permissions document for user " + strUser, GALSATO.MarketServer.Core.Logging.Component.Permission);

            string strXMLPermissions;

            try
            {
                strXMLPermissions = MarketServerCore.GetURL(urlpClone);
            }
            catch(Exception e)
            {
                log.Error("Error Getting URL : " + urlpClone.PrimaryURL.URL + ": " + e.Message, e, GALSATO.MarketServer.Core.Logging.Component.None);
                throw;
            }

            if(string.IsNullOrEmpty(strXMLPermissions))
            {
                log.Error("Error loading permissions for user '" + strUser + ": Failed to load URL : " + urlpClone.PrimaryURL.URL + ": Document Empty.", null, GALSATO.MarketServer.Core.Logging.Component.None);
                return null;
            }

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.InnerXml = strXMLPermissions;

                galsatoTerminalPermissions perms = new galsatoTerminalPermissions();

                bool fResult = perms.SetXml(xmlDoc.DocumentElement.InnerXml);

                if(fResult == false)
                {
                    MarketServerException mse = new MarketServerException("LoadPermissioningDocument:Invalid Permissions file", -40);
                    throw mse;
                }

                return perms;
            }
            catch(System.Exception e)
            {
                log.Error("Permissions : Failed to get userPermissions for user :" + strUser + ": " + e.Message, e, GALSATO.MarketServer.Core.Logging.Component.None);
                return null;
            }
        }

        /// <summary>
        /// Drops cached users absent from htClient; a key counts as absent when its value is null.
        /// Keys are copied first because removing while enumerating a Hashtable throws. The
        /// terminal list is left untouched and no OnPermissionsChanged is raised. Example: a cache
        /// of A, B and C with htClient holding only A removes B and C and reports "Dropped 2".
        /// </summary>
        public string ResetPermissionsCache(Hashtable htClient)
        {
            ArrayList listRemovedClients = new ArrayList();

            int iRemoved = 0;

            foreach(string strUserKey in m_CachedTerminalIndex.Keys)
            {
                listRemovedClients.Add(strUserKey);
            }

            foreach(string strUserKey in listRemovedClients)
            {
                if(htClient[strUserKey] == null)
                {
                    m_CachedTerminalIndex.Remove(strUserKey);

                    // say bye bye to these clients...
                    iRemoved++;
                }
            }

            return "Reset Permissions Cache. Dropped " + iRemoved.ToString() + " nonactive client permissions. ";
        }

        /// <summary>
        /// Forces a synchronous refresh for every key of htClient, so each call drains the whole
        /// queue on this thread. LoadUserPermissions refuses keys that are not in the terminal
        /// list.
        /// </summary>
        public string RefreshPermissionsCache(Hashtable htClient)
        {
            ArrayList listRemovedClients = new ArrayList();

            foreach(string strUserKey in m_CachedTerminalIndex.Keys)
            {
                listRemovedClients.Add(strUserKey);
            }

            foreach(string strUserKey in htClient.Keys)
            {
                LoadUserPermissions(strUserKey, true, true);
            }

            return "Refreshed Permissions Cache.";
        }

        /// <summary>
        /// Reports only whether a document is in the cache, not whether the user is listed.
        /// </summary>
        public bool IsUserPermissioningCached(string strUser)
        {
            return (m_CachedTerminalIndex[strUser] != null);
        }

        /// <summary>
        /// Plain load rather than a refresh, so a user who is already cached is just announced
        /// again.
        /// </summary>
        public bool LoadUserPermissions(string strUser, bool fSynchronousLoad)
        {
            return LoadUserPermissions(strUser, fSynchronousLoad, false);
        }

        //
        // load a cached user permissions, or create a cached user permissions object for a user.
        //
        public bool LoadUserPermissions(string strUser, bool fSynchronousLoad, bool fRefreshCache)
        {
            log.Debug("LoadUserPermissions: Called for user '" + strUser + "', refreshCache=" + fRefreshCache.ToString(), GALSATO.MarketServer.Core.Logging.Component.Permission);

            // Client mode reacts only to the server's own user, by flagging a reload of its
            // document; other users are ignored yet still return true.
            if(m_PermissioningMode == enumPermissioningMode.PermissioningMode_Client)
            {
                if(strUser == m_MyCredentials.User)
                {
                    m_fReloadPermissions = true;
                }
            }
            else
            {
                lock(m_CachedTerminalIndex)
                {
                    object o = m_htPermissionedTerminals[strUser];

                    // A forced refresh needs a terminal-list entry; a plain load goes on even when
                    // the user is not listed.
                    if(o == null & fRefreshCache)
                    {
                        log.Warn("LoadUserPermissions: User '" + strUser + "' has no cached permissioning document; so no refresh required.", GALSATO.MarketServer.Core.Logging.Component.Permission);
                        return false;
                    }

                    // Without precache the load is queued for OnReloadTimer and the work flag is
                    // set, both under the queue lock.
                    if(m_fPreCachePermissions == false)
                    {
                        lock(m_lockPermissionsToBeUpdated)
                        {
                            log.Info("LoadUserPermissions(): Enqueued permission reload for user " + strUser, GALSATO.MarketServer.Core.Logging.Component.Permission);

                            PermissionCacheUpdateRequest pcur = new PermissionCacheUpdateRequest();
                            pcur.strUser = strUser;
                            pcur.fRefreshCache = fRefreshCache;
                            m_listPermissionsToBeUpdated.Add(pcur);

                            m_fReloadPermissions = true;
                        }
                    }
                    else
                    {
                        // With precache the user's stored XML is parsed at once and cached,
                        // raising true, or raising false when SetXml rejects it; all of this
                        // happens inside the cache lock.
                        galsatoTerminalPermissions galsatoTerminalPerms = new galsatoTerminalPermissions();

                        string strXML = (string)o;
                        if(galsatoTerminalPerms.SetXml(strXML))
                        {
                            m_CachedTerminalIndex[strUser] = galsatoTerminalPerms;

                            if(OnPermissionsChanged != null)
                            {
                                OnPermissionsChanged(strUser, true);
                            }
                        }
                        else if(OnPermissionsChanged != null)
                        {
                            OnPermissionsChanged(strUser, false);
                        }
                    }
                }

            }

            // A synchronous load runs OnReloadTimer on this thread, which also handles any other
            // requests already queued. The result is true for everything except a refused refresh,
            // whatever the outcome of the load.
            if(fSynchronousLoad && m_fReloadPermissions)
            {
                OnReloadTimer(null, null);
            }

            return true;
        }

        /// <summary>
        /// Registers admin commands under "&lt;component&gt;.perm" according to the mode. Server
        /// mode gets list.terminals, list.cache, reload, reload.client and display. Client mode
        /// gets display, display.xml and reload, and both display commands share one handler.
        /// Always returns true.
        /// </summary>
        public bool SetupAdminCommands(string strComponent)
        {
            CommandHandler ech;
            AdminCommandDefinition adef;

            if(m_PermissioningMode == enumPermissioningMode.PermissioningMode_Server)
            {
                ech = new CommandHandler(OnAdminCommand_ListTerminals);

                adef = new AdminCommandDefinition(strComponent + ".perm", "list.terminals", "List galsatoUser Terminals Access", ech);
                MarketServerCore.Admin.RegisterCommand(adef);

                ech = new CommandHandler(OnAdminCommand_ListCache);

                adef = new AdminCommandDefinition(strComponent + ".perm", "list.cache", "List galsatoUser Terminals currently in cache", ech);
                MarketServerCore.Admin.RegisterCommand(adef);

                ech = new CommandHandler(OnAdminCommand_Reload);

                adef = new AdminCommandDefinition(strComponent + ".perm", "reload", "Reload [now] User Access List", ech);
                MarketServerCore.Admin.RegisterCommand(adef);

                ech = new CommandHandler(OnAdminCommand_ReloadClient);
                adef = new AdminCommandDefinition(strComponent + ".perm", "reload.client", "Reload permissioning for a specified client", ech);
                MarketServerCore.Admin.RegisterCommand(adef);

                ech = new CommandHandler(OnAdminCommand_DisplayPermissions);
                adef = new AdminCommandDefinition(strComponent + ".perm", "display", "Display Client Permissions", ech);
                MarketServerCore.Admin.RegisterCommand(adef);

            }
            else if(m_PermissioningMode == enumPermissioningMode.PermissioningMode_Client)
            {
                ech = new CommandHandler(OnAdminCommand_DisplayPermissions);
                adef = new AdminCommandDefinition(strComponent + ".perm", "display", "Display Client Permissions", ech);
                MarketServerCore.Admin.RegisterCommand(adef);

                ech = new CommandHandler(OnAdminCommand_DisplayPermissions);
                adef = new AdminCommandDefinition(strComponent + ".perm", "display.xml", "Display Client Permissions", "vwdpermissions", ech);
                MarketServerCore.Admin.RegisterCommand(adef);

                ech = new CommandHandler(OnAdminCommand_Reload);
                adef = new AdminCommandDefinition(strComponent + ".perm", "reload", "Reload Client Permissions", ech);
                MarketServerCore.Admin.RegisterCommand(adef);
            }

            return true;
        }


        /// <summary>
        /// With no argument, dumps the server's own document. With one argument, dumps the cached
        /// document for that user id, looked up exactly as typed, unlike list.cache, which
        /// upper-cases it.
        /// </summary>
        public string OnAdminCommand_DisplayPermissions(AdminCommand cmd)
        {
            if(cmd.Args.Length == 0)
            {
                lock(m_SingleUserPermissions)
                {
                    return DumpPermissions(m_SingleUserPermissions);
                }
            }

            string strUser = cmd.Args[0];

            galsatoTerminalPermissions galsatoTerminalPerms = (galsatoTerminalPermissions)m_CachedTerminalIndex[strUser];

            if(galsatoTerminalPerms != null) return DumpPermissions(galsatoTerminalPerms);
            else return "No permissions cached for user " + strUser;
        }

        /// <summary>
        /// Writes a header first, then either the client-mode document or, in server mode, one
        /// cached user's dump or a table of all cached users.
        /// </summary>
        public string OnAdminCommand_ListCache(AdminCommand cmd)
        {
            StringBuilder strbListCache = new StringBuilder();

            strbListCache.Append("galsato market server Permissioning System. " + PERMISSIONS_VERSION_STRING + ".\n" + "User Identification [" + m_MyCredentials.m_strUser + "].\n");

            if(m_PermissioningMode == enumPermissioningMode.PermissioningMode_Client)
            {
                if(m_SingleUserPermissions == null)
                {
                    return "no permissions available";
                }

                lock(m_SingleUserPermissions)
                {
                    strbListCache.Append(DumpPermissions(m_SingleUserPermissions));
                }
            }
            else
            {
                if(cmd.Args.Length != 0)
                {
                    string strUser = cmd.Args[0];

                    lock(m_CachedTerminalIndex)
                    {
                        // The argument is upper-cased before the lookup, so only cache keys stored
                        // in upper case match here.
                        galsatoTerminalPermissions galsatoTerminalPerms = (galsatoTerminalPermissions)m_CachedTerminalIndex[strUser.ToUpper()];

                        if(galsatoTerminalPerms == null)
                        {
                            strbListCache.Append("User " + strUser + " : not permissioned.");
                        }
                        else
                        {
                            strbListCache.Append(DumpPermissions(galsatoTerminalPerms));
                        }
                    }
                }
                else
                {
                    lock(m_CachedTerminalIndex)
                    {
                        strbListCache.AppendFormat("UserCount : {0}\n\n", m_CachedTerminalIndex.Count);

                        // Columns are left-aligned and padded to 20, 25, 15 and 15 characters.
                        strbListCache.AppendFormat("{0,-20}{1,-25}{2,-15}{3,-15}\n", "User", "UserType", "MaxRequests", "MaxLogons");

                        foreach(string strUser in m_CachedTerminalIndex.Keys)
                        {
                            galsatoTerminalPermissions galsatoTerminalPerms = (galsatoTerminalPermissions)m_CachedTerminalIndex[strUser];

                            if(galsatoTerminalPerms != null)
                            {
                                strbListCache.AppendFormat(
                                        "{0,-20}{1,-25}{2,-15}{3,-15}\n",
                                        strUser,
                                        galsatoTerminalPerms.UserType,
                                        galsatoTerminalPerms.MaxRequests,
                                        galsatoTerminalPerms.MaxLogins
                                    );
                            }                            
                        }
                    }
                }
            }

            return strbListCache.ToString();
        }

        /// <summary>
        /// Lists every user id in the terminal list, sorted with the default string comparer. In
        /// client mode the header built above is discarded and only a short message is returned.
        /// </summary>
        public string OnAdminCommand_ListTerminals(AdminCommand cmd)
        {
            StringBuilder strbListTerminals = new StringBuilder();

            strbListTerminals.Append("galsato market server Permissioning System. " + PERMISSIONS_VERSION_STRING + ".\n" + "User Identification [" + m_MyCredentials.m_strUser + "].\n");

            if(m_PermissioningMode == enumPermissioningMode.PermissioningMode_Client)
            {
                return "Permissioning System running in client mode : no terminals access list available";
            }

            lock(m_htPermissionedTerminals.SyncRoot)
            {
                strbListTerminals.AppendFormat("Terminal Access Count : {0}\n\n", m_htPermissionedTerminals.Count);

                strbListTerminals.AppendFormat("{0,-20}\n", "galsatoId");

                List<string> terminals = m_htPermissionedTerminals.Keys.Cast<string>().ToList();
                terminals.Sort();
                foreach(string strTerminal in terminals)
                {
                    strbListTerminals.AppendFormat(
                        "{0,-20}\n",
                        strTerminal);
                }
            }

            return strbListTerminals.ToString();
        }

        /// <summary>
        /// The header shows SuperUser true only for the Administrator type. When the document is
        /// present it is written as XML indented by two spaces into a memory stream; a null
        /// encoding makes XmlTextWriter write UTF-8. The bytes are decoded with
        /// MarketServerEncoding and CRLF becomes LF. Any exception while writing is swallowed, so
        /// the header alone comes back.
        /// </summary>
        public string DumpPermissions(galsatoTerminalPermissions galsatoPerms)
        {
            MemoryStream msMemoryStream = new MemoryStream();
            StringBuilder sbPerms = new StringBuilder();
            XmlTextWriter xmlTextWriter = new XmlTextWriter(msMemoryStream, null);

            sbPerms.AppendFormat("SuperUser[{0}] MaxRequests[{1}] MaxLogons[{2}]\n\n", (galsatoPerms.UserType == enumUserType.Administrator), galsatoPerms.MaxRequests, galsatoPerms.MaxLogins);

            if(galsatoPerms.PermissionsDocument != null)
            {
                try
                {
                    xmlTextWriter.Indentation = 2;
                    xmlTextWriter.Formatting = System.Xml.Formatting.Indented;
                    galsatoPerms.PermissionsDocument.AsXmlDocument().WriteTo(xmlTextWriter);
                    xmlTextWriter.Flush();

                    byte[] arrXMLOutputBytes = msMemoryStream.ToArray();
                    string strXML = MarketServerCore.MarketServerEncoding.GetString(arrXMLOutputBytes);

                    sbPerms.Append(strXML.Replace("\r\n", "\n"));
                }
                catch(System.Exception)
                {
                }
            }

            return sbPerms.ToString();
        }

        /// <summary>
        /// Accepts exactly one argument, now or force; anything else returns the syntax line. force
        /// starts a reload even while one is running, and now does not. The reply reports only
        /// whether a reload thread started.
        /// </summary>
        public string OnAdminCommand_Reload(AdminCommand cmd)
        {
            StringBuilder strbReload = new StringBuilder();

            if(cmd.Args.Length != 1 || (cmd.Args[0] != "now" && cmd.Args[0] != "force"))
            {
                strbReload.Append("syntax : reload (now|force) \n\n");
            }
            else
            {
                bool fForce = false;

                if(cmd.Args[0] == "force")
                {
                    fForce = true;
                }

                bool fResult = ReloadPermissions(fForce);

                if(fResult)
                {
                    strbReload.Append("Publisher API Permissioning System. Reload Permissions\n\n");
                }
                else
                {
                    strbReload.Append("Publisher API Permissioning System. Reload Failed : Already Reloading Permissions\n\n");
                }
            }

            return strbReload.ToString();
        }

        /// <summary>
        /// Queues a forced refresh for one user without waiting; the reply is the same whether or
        /// not LoadUserPermissions refused it.
        /// </summary>
        public string OnAdminCommand_ReloadClient(AdminCommand cmd)
        {
            StringBuilder strbReload = new StringBuilder();

            if(cmd.Args.Length != 1)
            {
                strbReload.Append("syntax : reload.client [galsatoId] \n\n");
            }
            else
            {
                string strGalsatoId = cmd.Args[0];

                strbReload.Append("Publisher API Permissioning System. Reloading User Permissions : " + strGalsatoId);

                LoadUserPermissions(strGalsatoId, false, true);
            }

            return strbReload.ToString();
        }

        /// <summary>
        /// Starts ReloadThread on a background thread at below-normal priority, so it does not keep
        /// the process alive. Without force, returns false while m_fReloadingPermissions is set.
        /// </summary>
        private bool ReloadPermissions(bool fForce)
        {
            if(m_fReloadingPermissions)
            {
                if(!fForce)
                {
                    return false;
                }
            }

            m_ReloadThread = new Thread(new ThreadStart(ReloadThread));
            m_ReloadThread.IsBackground = true;
            m_ReloadThread.Priority = ThreadPriority.BelowNormal;
            m_ReloadThread.Name = "MarketServerCore.Permissions.Reload";
            m_ReloadThread.Start();

            return true;
        }

        /// <summary>
        /// Runs a full LoadPermissions with the stored credentials and logs any failure instead of
        /// throwing. The flag is cleared in finally, so a failed reload does not block later ones.
        /// </summary>
        private void ReloadThread()
        {
            m_fReloadingPermissions = true;

            try
            {
                LoadPermissions(m_MyCredentials);
            }
            catch(System.Exception e)
            {
                log.Error("Failed to reload permissions: " + e.Message, e, GALSATO.MarketServer.Core.Logging.Component.None);
            }
            finally
            {
                m_fReloadingPermissions = false;
            }
        }

        /// <summary>
        /// Set this before Start, which uses it to choose the loads and the admin commands.
        /// </summary>
        public enumPermissioningMode PermissioningMode
        {
            get
            {
                return m_PermissioningMode;
            }

            set
            {
                m_PermissioningMode = value;
            }
        }

        /// <summary>
        /// Stores the proxy configuration. Start calls this with the config's DefaultProxyConfig,
        /// so a value set before Start is replaced.
        /// </summary>
        public void SetProxyConfig(MarketServerProxyConfig cfgProxy)
        {
            m_MyProxyConfig = cfgProxy;
        }

        /// <summary>
        /// Takes effect only before Start, which registers the admin commands when it runs.
        /// </summary>
        public void SetAdminComponent(string strComponent)
        {
            m_strAdminComponent = strComponent;
        }
    }
}
