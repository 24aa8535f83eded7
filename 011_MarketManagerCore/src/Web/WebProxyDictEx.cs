/*
 * Chooses the proxy file by scope: the all-users directory with WebProxies_Global.xml, or the user
 * properties directory with WebProxies.xml. It then hands that path to WebProxyDict, which loads
 * the file immediately.
 */
using System.IO;

namespace MarketManager.Core.Web
{
   /// <summary>
   /// This class give the ability to provide more than one web proxy e.g. for
   /// market plug-teldetra.
   /// </summary>
   public class WebProxyDictEx : WebProxyDict
   {
      private bool isGlobal;

      /// <summary>
      /// Static field initializers run before the first instance is created, so both file names are
      /// set by the time the base-call argument is evaluated.
      /// </summary>
      internal WebProxyDictEx(bool global) : base(
         global ?
         Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.AllUsers), globalWebProxiesFile) :
         Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.UserProperties), webProxiesFile))
      {
         // This is set only after the base constructor has already read the file.
         isGlobal = global;
      }

      /// <summary>
      /// Returns true if these are the global proxies.
      /// </summary>
      public bool IsGlobal
      {
         get
         {
            return isGlobal;
         }
      }

      static string webProxiesFile = "WebProxies.xml";
      static string globalWebProxiesFile = "WebProxies_Global.xml";
   }
}
