using System;

namespace MarketManager.Ui.Matrix
{
    /// <summary>
    /// The high level user action on the matrix that UserActionEventDelegate reports.
    /// </summary>
    public class UserActionEventArgs : EventArgs
    {
        private UserAction userAction;

        public UserActionEventArgs(UserAction userAction)
        {
            this.userAction = userAction;
        }

        public UserAction UserAction
        {
            get { return userAction; }
        }
    }
}
