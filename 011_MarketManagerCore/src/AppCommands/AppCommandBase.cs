/*
 * Commands that, when executed, pass themselves to a callback given at construction; subclasses
 * supply debug text and executability and may set the result.
 */
using System;
namespace MarketManager.Core.AppCommands
{
    public abstract class AppCommandBase
    {
        private const string traceClassId="AppCommandBase";        
        private ExecutedCallback callback;
        public abstract string DebugText {get;}
        public abstract bool IsExecutable {get;}

        /// <summary>
        /// Null until a subclass assigns it; Result returns it as is.
        /// </summary>
        protected IAppCommandResult result = null;
        public AppCommandBase(ExecutedCallback callback)
        {
            this.callback=callback;
        }
        public IAppCommandResult Result { get { return result; } }
        /// <summary>
        /// With a null callback this does nothing; an exception from the callback is logged and
        /// swallowed, so callers never see it.
        /// </summary>
        public virtual void Execute()
        {
            if (callback != null)
            {
                try
                {
                    callback(this);
                }
                catch(Exception ex)
                {
                    AppUtils.Logger.Error(ex);
                }
            }
        }
    }
}
