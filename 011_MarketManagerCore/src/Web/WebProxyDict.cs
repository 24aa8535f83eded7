/*
 * Loads proxy settings from an XML file into the WebProxies dataset and turns each stored row into
 * a ready IWebProxy. Each proxy is indexed twice: once by its proxy Id and once under every url Id
 * attached to that row. A row is first converted to a WebProxyDefinition, with the password
 * decrypted, and then built into a proxy with credentials. Lookups only read the two dictionaries.
 * SetProxyDefinition edits the dataset, writes the file and then calls ReadProxies, so the
 * dictionaries always reflect what the file holds after a change. Subclasses can redirect the file
 * through FileName or block writes through IsReadOnly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using MarketManager.Core.Util.Status;
using MarketManager.Core.Util.Text;
using MarketManager.Core.Xml.Schemes;

namespace MarketManager.Core.Web
{
   /// <summary>
   /// This class give the ability to provide more than one web proxy e.g. for
   /// specialized provider plug-teldetra.
   /// </summary>
   public class WebProxyDict
   {
      /// <summary>
      /// Set once by the constructor. ReadProxies and SetProxyDefinition reach it only through the
      /// virtual FileName, so an override changes both the file that is read and the file that is
      /// written.
      /// </summary>
      private string fileName;

      /// <summary>
      /// Replaced by a new empty dataset on every ReadProxies call. It stays empty when the file is
      /// missing or cannot be read.
      /// </summary>
      private WebProxies webProxies;

      /// <summary>
      /// Returns the web proxy for the given url.
      /// Shortcut for GetProxyByUrlId(urlId).
      /// </summary>
      public IWebProxy this [string urlId]
      {
         get
         {
            // Unlike a normal dictionary indexer, this returns null for an unmapped urlId instead
            // of throwing.
            return GetProxyByUrlId(urlId);
         }
      }

      /// <summary>
      /// Returns the name of the file.
      /// </summary>
      public virtual string FileName
      {
         get
         {
            return fileName;
         }
      }

      /// <summary>
      /// Always returns false unless overridden in a subclass.
      /// Used internally to disable setting proxies.
      /// </summary>
      protected virtual bool IsReadOnly
      {
         get
         {
            // When an override returns true, SetProxyDefinition throws before it changes anything.
            return false;
         }
      }

      /// <summary>
      /// Returns the default proxy.
      /// </summary>
      public IWebProxy DefaultProxy
      {
         get
         {
            // Looks up the row whose Id is "DEFAULT"; the result is null when no such row was
            // loaded.
            return GetProxyByProxyId(DefaultId);
         }
      }

      /// <summary>
      /// Finds the row with the given proxyId. If there is none and Type is not None, it creates a
      /// new row from the table; if there is one and Type is None, it deletes it. It then copies
      /// every field of the definition into the row that remains. The return value is that row, or
      /// null when nothing is left to fill.
      /// </summary>
      private WebProxies.WebProxyRow GetWebProxyRow(WebProxyDefinition webProxyDefinition, string proxyId)
      {
         // get and update the web proxy row
         // return it (null = no row)
         WebProxies.WebProxyRow webProxyRow = null;

         // find the row (if any)
         foreach (WebProxies.WebProxyRow aWebProxyRow in webProxies.WebProxy.Rows)
         {
            // The loop does not stop at the first match, so with duplicate Ids the last matching
            // row is used.
            if (!aWebProxyRow.IsIdNull() &&
               aWebProxyRow.Id == proxyId)
            {
               webProxyRow = aWebProxyRow;
            }
         }

         if (webProxyRow == null)
         {
            if (webProxyDefinition.Type != ProxyType.None)
            {
               webProxyRow = webProxies.WebProxy.NewWebProxyRow();
            }
         }
         else
         {
            if (webProxyDefinition.Type == ProxyType.None)
            {
               // Delete marks the row for removal. Returning null tells the caller there are no
               // fields left to update.
               webProxyRow.Delete();
               webProxyRow = null;
            }
         }

         if (webProxyRow != null)
         {
            // Enum names are stored in upper case, for example Custom becomes "CUSTOM". This is
            // the spelling the switch in GetWebProxyDefinition expects.
            webProxyRow.ProxyType = webProxyDefinition.Type.ToString().ToUpper();
            if (String.IsNullOrEmpty(webProxyDefinition.Url))
            {
               webProxyRow.SetUrlNull();
            }
            else
            {
               webProxyRow.Url = webProxyDefinition.Url;
            }
            // A port of zero or below is stored as null, and it reads back as 0.
            if (webProxyDefinition.Port <= 0)
            {
               webProxyRow.SetPortNull();
            }
            else
            {
               webProxyRow.Port = webProxyDefinition.Port;
            }
            webProxyRow.BypassLocal = webProxyDefinition.BypassLocal;
            webProxyRow.AuthenticationType = webProxyDefinition.Authentication.ToString().ToUpper();
            if (String.IsNullOrEmpty(webProxyDefinition.User))
            {
               webProxyRow.SetUserNull();
            }
            else
            {
               webProxyRow.User = webProxyDefinition.User;
            }
            if (String.IsNullOrEmpty(webProxyDefinition.Pass))
            {
               webProxyRow.SetPassNull();
            }
            else
            {
               webProxyRow.Pass = webProxyDefinition.Pass;
            }

            webProxyRow.PassEncrypted = webProxyDefinition.PassEncrypted;
            if (String.IsNullOrEmpty(webProxyDefinition.Domain))
            {
               webProxyRow.SetDomainNull();
            }
            else
            {
               webProxyRow.Domain = webProxyDefinition.Domain;
            }
         }

         return webProxyRow;
      }

      /// <summary>
      /// Builds a definition from a row. A null column leaves its field at the struct default, and
      /// the stored password is returned decrypted.
      /// </summary>
      private static WebProxyDefinition GetWebProxyDefinition(WebProxies.WebProxyRow webProxyRow)
      {
         WebProxyDefinition webProxyDefinition = new WebProxyDefinition();

         if (!webProxyRow.IsProxyTypeNull())
         {
            // The comparison is case-insensitive because the text is upper-cased first. Any
            // unrecognised type text maps to ProxyType.None.
            switch (webProxyRow.ProxyType.ToUpper())
            {
               case "SYSTEM":
                  webProxyDefinition.Type = ProxyType.System;
                  break;
               case "CUSTOM":
                  webProxyDefinition.Type = ProxyType.Custom;
                  break;
               case "SCRIPT":
                  webProxyDefinition.Type = ProxyType.Script;
                  break;
               default:
                  webProxyDefinition.Type = ProxyType.None;
                  break;
            }
         }

         if (!webProxyRow.IsUrlNull())
         {
            webProxyDefinition.Url = webProxyRow.Url;
         }
         if (!webProxyRow.IsPortNull())
         {
            webProxyDefinition.Port = webProxyRow.Port;
         }
         if (!webProxyRow.IsBypassLocalNull())
         {
            webProxyDefinition.BypassLocal = webProxyRow.BypassLocal;
         }
         if (!webProxyRow.IsAuthenticationTypeNull())
         {
            // The stored text "NTLM" matches what Ntlm.ToString().ToUpper() wrote. Unknown text
            // falls back to AuthenticationType.None.
            switch (webProxyRow.AuthenticationType.ToUpper())
            {
               case "SYSTEM":
                  webProxyDefinition.Authentication = AuthenticationType.System;
                  break;
               case "CUSTOM":
                  webProxyDefinition.Authentication = AuthenticationType.Custom;
                  break;
               case "NTLM":
                  webProxyDefinition.Authentication = AuthenticationType.Ntlm;
                  break;
               default:
                  webProxyDefinition.Authentication = AuthenticationType.None;
                  break;
            }
         }
         if (!webProxyRow.IsUserNull())
         {
            webProxyDefinition.User = webProxyRow.User;
         }
         if (!webProxyRow.IsPassNull())
         {
            webProxyDefinition.Pass = webProxyRow.Pass;
         }

         if (!webProxyRow.IsPassEncryptedNull())
         {
            webProxyDefinition.PassEncrypted = webProxyRow.PassEncrypted;
         }

         // The password is decrypted only when the flag is set and there is text to decrypt. After
         // that the definition holds plain text with PassEncrypted false. An empty Pass keeps
         // whatever flag was stored.
         if (webProxyDefinition.PassEncrypted && !String.IsNullOrEmpty(webProxyDefinition.Pass))
         {
            webProxyDefinition.Pass = TextUtil.DecryptPassword(webProxyDefinition.Pass);
            webProxyDefinition.PassEncrypted = false;
         }
         if (!webProxyRow.IsDomainNull())
         {
            webProxyDefinition.Domain = webProxyRow.Domain;
         }

         return webProxyDefinition;
      }

      /// <summary>
      /// Maps a row Id to the proxy built from that row. The first row with a given Id wins.
      /// </summary>
      private Dictionary<string, IWebProxy> webProxiesByProxyId;

      /// <summary>
      /// Maps each url Id child entry to the same proxy instance as its parent row. The first
      /// mapping for a url Id wins.
      /// </summary>
      private Dictionary<string, IWebProxy> webProxiesByUrlId;

      /// <summary>
      /// Initializes a new instance of <see cref="WebProxyDict"/>.
      /// </summary>
      /// <param name="fileName"></param>
      public WebProxyDict(string fileName)
      {
         // An empty string is rejected in the same way as null, with an ArgumentNullException.
         if (String.IsNullOrEmpty(fileName))
         {
            throw new ArgumentNullException("fileName");
         }

         this.fileName = fileName;
         // The file is loaded straight away. A missing or unreadable file leaves empty
         // dictionaries rather than throwing.
         ReadProxies();
      }

      private void ReadProxies()
      {
         // A fresh dataset and fresh dictionaries are created on every call, so reloading after
         // SetProxyDefinition drops all earlier entries.
         webProxies = new WebProxies();

         string proxiesFile = FileName;

         webProxiesByProxyId = new Dictionary<string, IWebProxy>();
         webProxiesByUrlId = new Dictionary<string, IWebProxy>();

         // read the web proxies
         if (File.Exists(proxiesFile))
         {
            try
            {
               // With InferSchema, ReadXml can add tables or columns for elements the dataset does
               // not already define.
               webProxies.ReadXml(proxiesFile, System.Data.XmlReadMode.InferSchema);
               AppUtils.Logger.Info("WebProxyDict: Datei '" + proxiesFile + "' wurde gelesen.");
            }
            catch (Exception exception)
            {
               AppUtils.Logger.Info("WebProxyDict: Datei '" + proxiesFile + "' konnte nicht gelesen werden (" + exception.Message + ").");
               // Returning early leaves both dictionaries empty, so every lookup yields null.
               return;
            }
         }
         else
         {
            AppUtils.Logger.Info("WebProxyDict: Datei '" + proxiesFile + "' konnte nicht gefunden werden.");
            return;
         }

         foreach (WebProxies.WebProxyRow webProxyRow in webProxies.WebProxy.Rows)
         {
            // CreateWebProxy falls back to an empty WebProxy for None or invalid settings, so
            // every row gets an entry.
            IWebProxy webProxy = CreateWebProxy(webProxyRow);

            // for each webProxy
            if (webProxy != null)
            {
               // positive list
               if (!webProxiesByProxyId.ContainsKey(webProxyRow.Id))
               {
                  webProxiesByProxyId.Add(webProxyRow.Id, webProxy);
               }
               else
               {
                  AppUtils.Logger.Info("WebProxyDict: mehrfacher ProxyId: '" + webProxyRow.Id + "'.");
               }

               foreach (WebProxies.UrlIdRow urlIdRow in webProxyRow.GetUrlIdRows())
               {
                  // A url entry without an Id cannot be used as a key, so it is logged and
                  // skipped.
                  if (urlIdRow.IsIdNull())
                  {
                     AppUtils.Logger.Info("WebProxyDict: Url ohne Id wird ignoriert.");
                  }
                  else
                  {
                     if (!webProxiesByUrlId.ContainsKey(urlIdRow.Id))
                     {
                        webProxiesByUrlId.Add(urlIdRow.Id, webProxy);
                     }
                     else
                     {
                        AppUtils.Logger.Info("WebProxyDict: mehrfacher Eintrag für Url: '" + urlIdRow.Id + "'.");
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// A string representing the default key.
      /// </summary>
      public const string DefaultId = "DEFAULT";

      /// <summary>
      /// Creates a <see cref="IWebProxy"/> based on the given <see cref="WebProxyDefinition"/> as such:
      /// ProxyType.None = null, ProxyType.Custom = <see cref="WebProxy"/>, ProxyType.System = <see cref="WebRequest.DefaultWebProxy"/>,
      /// ProxyType.Script = [<see cref="WebProxy"/> with manual pac file], 
      /// then the credentials are set based on the <see cref="AuthenticationType"/>. 
      /// In the case of ProxyType.None a <see cref="WebProxy"/> is returned (not null).
      /// </summary>
      /// <param name="webProxyDefinition">The definition.</param>
      /// <returns>A <see cref="IWebProxy"/>.</returns>
      public static IWebProxy CreateWebProxy(WebProxyDefinition webProxyDefinition)
      {
         // Builds the proxy object for the given type, applies BypassLocal, and logs its address.
         // It then decrypts the password in its own copy of the definition and attaches
         // credentials according to Authentication. Because the struct is passed by value, the
         // caller's definition is never changed. When no proxy can be built, the result is a plain
         // WebProxy with no address and no credentials.
         IWebProxy webProxy = null;
         bool isScript = false;

         switch (webProxyDefinition.Type)
         {
            // System uses WebRequest.DefaultWebProxy itself, not a copy, so any credentials
            // assigned below are set on that shared default object.
            case ProxyType.System:
               if (WebRequest.DefaultWebProxy != null)
               {
                  webProxy = WebRequest.DefaultWebProxy;
                  AppUtils.Logger.Info("WebProxyDict: Default Proxy (IE) wird verwendet.");
               }
               else
               {
                  AppUtils.Logger.Info("WebProxyDict: Default Proxy (IE) ist null.");
               }
               break;

            case ProxyType.Custom:
               // A custom proxy needs both a Url and a positive Port; otherwise no proxy is built
               // here.
               if (String.IsNullOrEmpty(webProxyDefinition.Url) ||
                  webProxyDefinition.Port <= 0)
               {
                  AppUtils.Logger.Info("WebProxyDict: Benutzerdefiniertes Proxy ohne Url oder Port wird ignoriert.");
               }
               else
               {
                  try
                  {
                     webProxy = new WebProxy(webProxyDefinition.Url, webProxyDefinition.Port);
                     AppUtils.Logger.Info("WebProxyDict: Benutzerdefinierter Proxy wird verwendet.");
                  }
                  catch (Exception exception)
                  {
                     AppUtils.Logger.Info("WebProxyDict: Proxyfehler (custom proxy): " + exception.Message + exception.StackTrace);
                  }
               }
               break;

            case ProxyType.Script:
               if (String.IsNullOrEmpty(webProxyDefinition.Url))
               {
                  AppUtils.Logger.Info("WebProxyDict: Proxy-Script ohne Url wird ignoriert.");
               }
               else
               {
                  try
                  {
                     // The flag is set before anything else so that later steps skip the second
                     // BypassLocal assignment and the "address is null" log, because a script
                     // proxy has no Address.
                     isScript = true;
                     webProxy = new WebProxy();
                     ((WebProxy)webProxy).BypassProxyOnLocal = webProxyDefinition.BypassLocal;
                     // ScriptLocation is a non-public WebProxy property and is reached by
                     // reflection. If it is not found, pi is null, the call below throws, and the
                     // catch drops the proxy.
                     PropertyInfo pi = typeof (WebProxy).GetProperty("ScriptLocation",
                        BindingFlags.NonPublic | BindingFlags.Instance);
                     pi.SetValue(webProxy, new Uri(webProxyDefinition.Url), null);
                     AppUtils.Logger.Info("WebProxyDict: Proxy-Script wird verwendet.");
                  }
                  catch (Exception exception)
                  {
                     // fail silently, just don't use the proxy
                     webProxy = null;
                     // A failed script setup leaves webProxy null, so the fallback at the end
                     // returns an empty WebProxy.
                     AppUtils.Logger.Info("WebProxyDict: Proxyfehler (proxy script): " + exception.Message + exception.StackTrace);
                  }
               }

               break;
         }
         // The value is still null here for None, for skipped Custom or Script settings, for
         // failed construction, and for a System default that was null.
         if (webProxy != null)
         {
            // Script proxies already received BypassLocal while they were being built.
            if (webProxy is WebProxy && !isScript)
            {
               ((WebProxy)webProxy).BypassProxyOnLocal = webProxyDefinition.BypassLocal;
            }

            if (webProxy is WebProxy)
            {
               Uri uri = ((WebProxy)webProxy).Address;
               if (uri != null)
               {
                  AppUtils.Logger.Info("WebProxyDict: Host: " + uri.Host);
                  AppUtils.Logger.Info("WebProxyDict: Port: " + uri.Port);
               }
               else
               {
                  if (!isScript)
                  {
                     AppUtils.Logger.Info("WebProxyDict: Address is null");
                  }
               }
            }
            else
            {
               // The system default may not be a WebProxy, so only its type name is logged.
               AppUtils.Logger.Info("WebProxyDict: Type: " + webProxy.GetType().Name);

            }

            ICredentials credentials = null;
            // The password is decrypted in this local copy only, so the stored encrypted form is
            // unaffected.
            if (webProxyDefinition.PassEncrypted)
            {
               if (!String.IsNullOrEmpty(webProxyDefinition.Pass))
               {
                  webProxyDefinition.Pass = TextUtil.DecryptPassword(webProxyDefinition.Pass);
               }
               webProxyDefinition.PassEncrypted = false;
            }
            switch (webProxyDefinition.Authentication)
            {
               case AuthenticationType.Custom:
                  // Custom credentials need both a user and a password; if either is missing, no
                  // credentials are set.
                  if (String.IsNullOrEmpty(webProxyDefinition.User) ||
                     String.IsNullOrEmpty(webProxyDefinition.Pass))
                  {
                     AppUtils.Logger.Info("WebProxyDict: Manuelle Authentifizierung ohne User oder Passwort wird ignoriert.");
                  }
                  else
                  {
                     credentials = new NetworkCredential(
                        webProxyDefinition.User,
                        webProxyDefinition.Pass);
                     AppUtils.Logger.Info("WebProxyDict: Manuelle Authentifizierung wird verwendet.");
                  }
                  break;

               case AuthenticationType.Ntlm:
                  // NTLM credentials additionally need a Domain, which is passed as the third
                  // NetworkCredential argument.
                  if (String.IsNullOrEmpty(webProxyDefinition.User) ||
                     String.IsNullOrEmpty(webProxyDefinition.Pass) ||
                     String.IsNullOrEmpty(webProxyDefinition.Domain))
                  {
                     AppUtils.Logger.Info("WebProxyDict: Manuelle Authentifizierung ohne User, Passwort oder Domain wird ignoriert.");
                  }
                  else
                  {
                     credentials = new NetworkCredential(
                        webProxyDefinition.User,
                        webProxyDefinition.Pass,
                        webProxyDefinition.Domain);
                     AppUtils.Logger.Info("WebProxyDict: NTLM-Authentifizierung wird verwendet.");
                  }
                  break;

               case AuthenticationType.System:
                  // DefaultCredentials are those of the user the process runs as.
                  credentials = CredentialCache.DefaultCredentials;
                  AppUtils.Logger.Info("WebProxyDict: Aktuelle Anmeldeinformationen werden verwendet.");
                  break;

               case AuthenticationType.None:
                  AppUtils.Logger.Info("WebProxyDict: Keine Authentifizierung angegeben.");
                  break;
            }
            // When no credentials are chosen, the proxy keeps whatever Credentials it already had.
            // This matters for the shared System default.
            if (credentials != null)
            {
               webProxy.Credentials = credentials;
            }
         }
         else
         {
            // A WebProxy with no Address treats every destination as bypassed, so requests made
            // with it connect directly.
            webProxy = new WebProxy();
         }
         

         return webProxy;
      }

      private static IWebProxy CreateWebProxy(WebProxies.WebProxyRow webProxyRow)
      {
         // Chains the row conversion, which includes password decryption, into the public factory.
         return CreateWebProxy(GetWebProxyDefinition(webProxyRow));
      }

      /// <summary>
      /// Tests the <see cref="IWebProxy"/>.
      /// </summary>
      public static bool TestWebProxy(IWebProxy webProxy, string url, string userAgent)
      {
         // Makes a real request, through the proxy when one is given, and reads the whole body.
         // The result is true only if nothing throws. HTTP error statuses make GetResponse throw,
         // so they give false.
         try
         {
            Uri uri = new Uri(url);
            AppUtils.Logger.Info("WebProxyDict: Test Uri: " + uri.AbsoluteUri);

            if (webProxy != null)
            {
               // For a bypassed destination, GetProxy returns the destination itself, so the
               // logged host and port are then those of the target.
               Uri proxy = webProxy.GetProxy(uri);

               AppUtils.Logger.Info("WebProxyDict: Proxy host: " + proxy.Host);
               AppUtils.Logger.Info("WebProxyDict: Proxy port: " + proxy.Port);
            }
            else
            {
               AppUtils.Logger.Info("WebProxyDict: Test ohne Proxy.");
            }

            WebRequest request = WebRequest.Create(url);
            // A null proxy here means the request uses no proxy at all, not the system default.
            request.Proxy = webProxy;

            if (!String.IsNullOrEmpty(userAgent))
            {
               // The user agent can be set only on HTTP requests; other request types ignore it.
               if (request is HttpWebRequest)
               {
                  ((HttpWebRequest)request).UserAgent = userAgent;
               }
            }

            using (WebResponse response = request.GetResponse())
            {
               using (StreamReader reader = new StreamReader(response.GetResponseStream()))
               {
                  // Reading to the end ensures the whole response arrives through the proxy before
                  // the test counts as passed.
                  reader.ReadToEnd();
               }
            }

            return true;
         }
         catch (Exception exception)
         {
            AppUtils.Logger.Info("WebProxyDict: Testen eines WebProxys fehlgeschlagen: " + exception.ToString());
         }
         return false;
      }

      /// <summary>
      /// Tests the webProxyDefinition.
      /// </summary>
      /// <returns>True if success, false otherwise.</returns>
      public static bool TestWebProxy(WebProxyDefinition webProxyDefinition, string url, string userAgent)
      {
         // CreateWebProxy never returns null, so a None definition is tested through an empty
         // WebProxy, which means a direct connection.
         return TestWebProxy(CreateWebProxy(webProxyDefinition), url, userAgent);
      }

      /// <summary>
      /// Returns a bool indicating whether or not the given url is
      /// specifically mapped to a web proxy.
      /// </summary>
      /// <param name="urlId">The URL.</param>
      public bool ContainsUrlId(string urlId)
      {
         // Reflects the state of the last ReadProxies call. A null urlId makes the dictionary
         // throw.
         return webProxiesByUrlId.ContainsKey(urlId);
      }

      /// <summary>
      /// Returns the web proxy for the given url (or null).
      /// The web proxy can again be null.
      /// </summary>
      /// <remarks>
      /// The reason is that each url can be either mapped to a specific web proxy
      /// that in turn can be the default one (null), a custom one (non null)
      /// or the url can be unmapped in which case it is also using the default web proxy (null).
      /// </remarks>
      /// <param name="urlId">The URL.</param>
      /// <returns>The web proxy for the given URL (or null).</returns>
      public IWebProxy GetProxyByUrlId(string urlId)
      {
         IWebProxy webProxy;

         // TryGetValue leaves webProxy null when the key is missing. Only non-null proxies are
         // ever stored, so null means the url is unmapped.
         webProxiesByUrlId.TryGetValue(urlId, out webProxy);

         return webProxy;
      }

      /// <summary>
      /// Returns the web proxy for the given url (or null).
      /// The web proxy can again be null.
      /// </summary>
      /// <remarks>
      /// The reason is that each url can be either mapped to a specific web proxy
      /// that in turn can be the default one (null), a custom one (non null)
      /// or the url can be unmapped in which case it is also using the default web proxy (null).
      /// </remarks>
      public bool TryGetValue(string urlId, out IWebProxy webProxy)
      {
         // Returns false and a null proxy when urlId is unmapped.
         return webProxiesByUrlId.TryGetValue(urlId, out webProxy);
      }

      /// <summary>
      /// Returns a bool indicating whether or not the given proxy Id is already in use.
      /// </summary>
      /// <param name="proxyId">The proxy ID.</param>
      public bool ContainsProxyId(string proxyId)
      {
         return webProxiesByProxyId.ContainsKey(proxyId);
      }

      /// <summary>
      /// Returns the web proxy for the given proxyId (or null).
      /// The web proxy can again be null.
      /// </summary>
      /// <remarks>
      /// The reason is that each url can be either mapped to a specific web proxy
      /// that in turn can be the default one (null), a custom one (non null)
      /// or the url can be unmapped in which case it is also using the default web proxy (null).
      /// </remarks>
      public IWebProxy GetProxyByProxyId(string proxyId)
      {
         IWebProxy webProxy;

         // Uses the same keys as ContainsProxyId. Rows rejected as duplicate Ids cannot be found
         // here.
         webProxiesByProxyId.TryGetValue(proxyId, out webProxy);

         return webProxy;
      }

      /// <summary>
      /// Returns the WebProxyDefinition for the web proxy with the given proxy ID (or null).
      /// </summary>
      public WebProxyDefinition GetProxyDefinitionByProxyId(string proxyId)
      {
         // find the row (if any)
         foreach (WebProxies.WebProxyRow aWebProxyRow in webProxies.WebProxy.Rows)
         {
            if (!aWebProxyRow.IsIdNull() &&
               aWebProxyRow.Id == proxyId)
            {
               // The returned definition carries the decrypted password with PassEncrypted false.
               return GetWebProxyDefinition(aWebProxyRow);
            }
         }

         // A struct cannot be null, so a missing Id gives the default value instead.
         return new WebProxyDefinition(); // (none)
      }

      /// <summary>
      /// Sets a <see cref="WebProxyDefinition"/> for the given proxy ID.
      /// </summary>
      /// <param name="webProxyDefinition">The WebProxyDefinition to set.</param>
      /// <param name="proxyId">The proxy ID to use.</param>
      public void SetProxyDefinition(WebProxyDefinition webProxyDefinition, string proxyId)
      {
         // make sure the password is encrypted
         // as we are going to store it on the disk

         if (IsReadOnly)
         {
            // The check runs before anything changes, so a read-only dictionary leaves both the
            // dataset and the file untouched.
            throw new InvalidOperationException("WebProxyDict is read only.");
         }

         // This encrypts only the by-value parameter copy. The caller's definition keeps its plain
         // password.
         webProxyDefinition.EnsurePasswordEncryption();


         // get and update the web proxy row
         // return it (null = no row)
         WebProxies.WebProxyRow webProxyRow = null;

         // find the row (if any)
         foreach (WebProxies.WebProxyRow aWebProxyRow in webProxies.WebProxy.Rows)
         {
            // No break: with duplicate Ids, the last matching row is the one updated.
            if (!aWebProxyRow.IsIdNull() &&
                aWebProxyRow.Id == proxyId)
            {
               webProxyRow = aWebProxyRow;
            }
         }

         if (webProxyRow == null)
         {
            if (webProxyDefinition.Type != ProxyType.None)
            {
               webProxyRow = webProxies.WebProxy.NewWebProxyRow();
               // The new row gets its Id and is added to the table before its other fields are
               // filled.
               webProxyRow.Id = proxyId;
               webProxies.WebProxy.Rows.Add(webProxyRow);
            }
         }
         else
         {
            if (webProxyDefinition.Type == ProxyType.None)
            {
               // A None definition removes the stored proxy for this Id, which afterwards is
               // unmapped.
               webProxyRow.Delete();
               webProxyRow = null;
            }
         }

         if (webProxyRow != null)
         {
            // Names are upper-cased, for example Ntlm becomes "NTLM", matching the switches in
            // GetWebProxyDefinition.
            webProxyRow.ProxyType = webProxyDefinition.Type.ToString().ToUpper();
            if (String.IsNullOrEmpty(webProxyDefinition.Url))
            {
               webProxyRow.SetUrlNull();
            }
            else
            {
               webProxyRow.Url = webProxyDefinition.Url;
            }
            // A port of zero or below is stored as null, as in GetWebProxyRow.
            if (webProxyDefinition.Port <= 0)
            {
               webProxyRow.SetPortNull();
            }
            else
            {
               webProxyRow.Port = webProxyDefinition.Port;
            }
            webProxyRow.BypassLocal = webProxyDefinition.BypassLocal;
            webProxyRow.AuthenticationType = webProxyDefinition.Authentication.ToString().ToUpper();
            if (String.IsNullOrEmpty(webProxyDefinition.User))
            {
               webProxyRow.SetUserNull();
            }
            else
            {
               webProxyRow.User = webProxyDefinition.User;
            }
            if (String.IsNullOrEmpty(webProxyDefinition.Pass))
            {
               webProxyRow.SetPassNull();
            }
            else
            {
               webProxyRow.Pass = webProxyDefinition.Pass;
            }
            // This is true only when EnsurePasswordEncryption scrambled a non-empty password.
            webProxyRow.PassEncrypted = webProxyDefinition.PassEncrypted;
            if (String.IsNullOrEmpty(webProxyDefinition.Domain))
            {
               webProxyRow.SetDomainNull();
            }
            else
            {
               webProxyRow.Domain = webProxyDefinition.Domain;
            }

         }

         // AcceptChanges commits every edit and takes deleted rows out of the table before the
         // file is written.
         webProxies.AcceptChanges();      

         // write the web proxies
         string proxiesFile = FileName;
         try
         {
            // IgnoreSchema writes only the data. ReadProxies then infers the schema again when it
            // reads the file.
            webProxies.WriteXml(proxiesFile, System.Data.XmlWriteMode.IgnoreSchema);
            AppUtils.Logger.Info("WebProxyDict: Datei '" + proxiesFile + "' wurde geschrieben.");
         }
         catch (Exception exception)
         {
            // A write failure is only logged. The reload that follows reads the old file, so the
            // edit made in memory is lost.
            AppUtils.Logger.Info("WebProxyDict: Datei '" + proxiesFile + "' konnte nicht geschrieben werden (" + exception.Message + ").");
            // ignored
         }

         // due to the changes we have to read the proxies again
         ReadProxies();
      }
   }
}
