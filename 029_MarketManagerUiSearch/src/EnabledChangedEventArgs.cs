using System;

namespace MarketManager.Ui.Search
{
    /// <summary>
    /// Representation of EventArgs for EventHandler EnabledChanged
    /// </summary>
    public class EnabledChangedEventArgs: EventArgs
    {
        /// <summary>
        /// Readonly field, fixed at construction, telling handlers why the enabled state changed.
        /// </summary>
        public readonly EnablingCause ChangeCause;

        /// <summary>
        /// Constructor of a new EnabledChangedEventArgs
        /// </summary>
        /// <param name="changeCause">Cause of the change as <see cref="EnablingCause"/></param>
        public EnabledChangedEventArgs(EnablingCause changeCause)
        {
            ChangeCause=changeCause;
        }
    }
}
