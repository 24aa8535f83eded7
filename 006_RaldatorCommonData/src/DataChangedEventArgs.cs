/*
 * Carries a list of actions to event handlers, along with a flag that marks the change as
 * critical. Every constructor copies the given actions into a new internal list and goes through
 * the private constructor, which binds the filter predicate. GetActions stores the wanted kind in
 * a field that the predicate reads, then returns the matching actions.
 */
using System;
using System.Collections.Generic;

namespace Raldator.Common.Data
{
    public class DataChangedEventArgs<TAction> : EventArgs
        where TAction : DataAction
    {
        protected Predicate<TAction> predicate;
        protected List<TAction> actions = new List<TAction>();
        protected bool hasCriticalAction = false;
        /// <summary>
        /// Starts as Nothing, and afterwards keeps the last kind passed to GetActions.
        /// </summary>
        protected DataActionType predicateActionType = DataActionType.Nothing;

        private DataChangedEventArgs()
        {
            predicate = new Predicate<TAction>(CheckActionType);
        }

        public DataChangedEventArgs(bool hasCriticalAction, params TAction[] actions)
            : this()
        {
            foreach (TAction action in actions)
                this.actions.Add(action);

            this.hasCriticalAction = hasCriticalAction;
        }

        /// <summary>
        /// For example, new DataChangedEventArgs&lt;T&gt;(a, b) gives a non-critical event holding
        /// two actions.
        /// </summary>
        public DataChangedEventArgs(params TAction[] actions) : this(false, actions) { }

        public DataChangedEventArgs(List<TAction> actions, bool hasCriticalAction)
            : this()
        {
            foreach (TAction action in actions)
                this.actions.Add(action);

            this.hasCriticalAction = hasCriticalAction;
        }

        public DataChangedEventArgs(List<TAction> actions) : this(actions, false) { }

        public List<TAction> Actions
        {
            get { return actions; }
        }

        public bool HasCriticalAction
        {
            get { return hasCriticalAction; }
        }

        private bool CheckActionType(TAction action)
        {
            return action.DataActionType == predicateActionType;
        }

        public List<TAction> GetActions(DataActionType dataActionType)
        {
            predicateActionType = dataActionType;
            // FindAll returns a new list, so changing it leaves Actions untouched; when nothing
            // matches, the result is an empty list.
            return actions.FindAll(predicate);
        }
    }
}
