// Stand-in for NDde's context (not served): holds the object that DDE callbacks are invoked on.
using System.ComponentModel;

namespace NDde.Advanced
{
    public class DdeContext
    {
        public DdeContext(ISynchronizeInvoke synchronizingObject)
        {
            SynchronizingObject = synchronizingObject;
        }

        public ISynchronizeInvoke SynchronizingObject { get; private set; }
    }
}
