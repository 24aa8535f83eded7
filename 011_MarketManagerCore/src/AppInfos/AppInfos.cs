/*
 * Broadcasts info objects to subscribers through the static InfoAdded event. Add wraps a non-null
 * AppInfoBase in InfoAddedEventArgs and raises the event with a null sender. A null argument is
 * only logged as a warning. Exceptions thrown by a subscriber are logged and not passed on to the
 * caller of Add.
 */
using System;

namespace MarketManager.Core.AppInfos
{
    public class AppInfos
    {
        const string traceClassId = "AppInfos";

        private AppInfos()
        {

        }

        public static event EventHandler<InfoAddedEventArgs> InfoAdded;

        static void OnInfoAdded(AppInfoBase info)
        {
            if (InfoAdded != null)
            {
                try
                {
                    InfoAdded(null, new InfoAddedEventArgs(info));
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Error(ex);
                }
            }
        }

        public static void Add(AppInfoBase info)
        {
            if (info != null)
            {
                OnInfoAdded(info);
            }
            else
            {
                AppUtils.Logger.Warn("Add ohne info-Instanz.");
            }
        }
    }

    public class InfoAddedEventArgs : EventArgs
    {
        readonly AppInfoBase info;

        /// <summary>
        /// Internal, so only this assembly builds these args; Add already filters out null, and the
        /// throw covers other internal callers.
        /// </summary>
        internal InfoAddedEventArgs(AppInfoBase info)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            this.info = info;
        }

        public AppInfoBase Info { get { return info; } }
    }
}
