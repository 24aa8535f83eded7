// Stand-in for ObroVik.MSO.ADXAddinModule, the base of an Office COM add-in module of the Excel add-in
// framework. The module holds its ribbon controls, Excel event components and task panes in its
// container; ADXLoader (the loader through which Office reaches the module) hands it the host
// application and raises its events.
using System;
using System.ComponentModel;

namespace ObroVik.MSO
{
    public delegate void ADXEvents_EventHandler(object sender, EventArgs e);

    public delegate void ADXError_EventHandler(ADXErrorEventArgs e);

    public class ADXErrorEventArgs : EventArgs
    {
        public ADXErrorEventArgs(Exception error)
        {
            this.ADXError = error;
        }

        public Exception ADXError { get; private set; }

        public bool Handled { get; set; }
    }

    public enum ADXOfficeHostApp
    {
        ohaExcel = 1
    }

    public class ADXAddinModule : Component
    {
        /// <summary>The module the loader connected last.</summary>
        public static ADXAddinModule CurrentInstance { get; internal set; }

        /// <summary>The host's Application object, set when the loader connects the module.</summary>
        public object HostApplication { get; internal set; }

        public bool RegisterForAllUsers { get; set; }

        public ADXOfficeHostApp SupportedApps { get; set; }

        public bool HandleShortcuts { get; set; }

        public AppDomain ADXAppDomain
        {
            get { return AppDomain.CurrentDomain; }
        }

        public event ADXEvents_EventHandler AddinInitialize;

        public event ADXEvents_EventHandler AddinStartupComplete;

        public event ADXEvents_EventHandler AddinBeginShutdown;

        public event ADXError_EventHandler OnError;

        public virtual IContainer GetContainer()
        {
            return null;
        }

        /// <summary>Called when the add-in is unloaded, after AddinBeginShutdown.</summary>
        public virtual void UninstallControls()
        {
        }

        // COM registration of the add-in: the in-memory Excel loads modules through ADXLoader, so
        // there is nothing to write.
        public static void ADXRegister(Type t)
        {
        }

        public static void ADXUnregister(Type t)
        {
        }

        internal void RaiseAddinInitialize()
        {
            this.Raise(this.AddinInitialize);
        }

        internal void RaiseAddinStartupComplete()
        {
            this.Raise(this.AddinStartupComplete);
        }

        internal void RaiseAddinBeginShutdown()
        {
            this.Raise(this.AddinBeginShutdown);
        }

        private void Raise(ADXEvents_EventHandler handler)
        {
            this.Run(() =>
            {
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            });
        }

        /// <summary>
        /// Runs an event handler of the add-in; an exception goes to OnError, and is thrown on when no
        /// handler marks it handled.
        /// </summary>
        internal void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception error)
            {
                ADXErrorEventArgs args = new ADXErrorEventArgs(error);
                if (this.OnError != null)
                {
                    this.OnError(args);
                }
                if (!args.Handled)
                {
                    throw;
                }
            }
        }
    }
}
