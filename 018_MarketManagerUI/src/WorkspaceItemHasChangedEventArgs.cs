/*
 * Event args that carry one read-only flag saying whether a workspace item has changed.
 */
using System;

namespace MarketManager.Ui
{
    public class WorkspaceItemHasChangedEventArgs : EventArgs
    {
        #region Ctors

        public WorkspaceItemHasChangedEventArgs(bool itemHasChanged)
        {
            ItemHasChanged = itemHasChanged;
        }

        #endregion Ctors

        #region Public Properties

        public bool ItemHasChanged { get; private set; }

        /// <summary>
        /// Each read builds a new instance with ItemHasChanged set to true, so no instance is
        /// shared.
        /// </summary>
        public static WorkspaceItemHasChangedEventArgs Default
        {
            get
            {
                return new WorkspaceItemHasChangedEventArgs(true);
            }
        }

        #endregion Public Properties

    }
}
