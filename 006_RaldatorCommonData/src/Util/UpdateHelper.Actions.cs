/*
 * Batches actions during nested update blocks. BeginUpdate and EndUpdate keep a depth counter, and
 * AddAction queues an action only while the depth is above zero. The outermost EndUpdate raises
 * UpdateFinished if any actions were queued. Handlers can still read Actions and HasCriticalAction
 * during the event, since both are reset only after it returns.
 */
using System;
using System.Collections.Generic;

namespace Raldator.Common.Data.Util
{
	public class UpdateHelper<TAction> where TAction : DataAction
	{
		#region Fields

		private int beginUpdateCounter = 0;
		private object beginUpdateLock = new object();
		private List<TAction> actions = new List<TAction>();
		private bool hasCriticalAction = false;
		#endregion
		
		#region Properties
		
		public List<TAction> Actions
		{
			get
			{
				return this.actions;
			}
		}
		
		public bool IsUpdating
		{
			get
			{
				return (beginUpdateCounter > 0);
			}
		}

		public bool HasCriticalAction
		{
			get
			{
				return this.hasCriticalAction;
			}
		}

		#endregion

		#region Public Events
		
		public event EventHandler UpdateFinished;

		#endregion

		#region Methods

		public virtual void BeginUpdate()
		{
			lock (this.beginUpdateLock)
			{
				this.beginUpdateCounter++;
			}
		}

		public virtual void EndUpdate()
		{
			lock (this.beginUpdateLock)
			{
				if (!IsUpdating)
				{
					// An unmatched EndUpdate does nothing, so the counter never goes below zero.
					return;
				}

				this.beginUpdateCounter--;

				if (!IsUpdating)
				{
					if (this.actions.Count > 0)
					{
						if (UpdateFinished != null)
						{
							UpdateFinished(this, EventArgs.Empty);
						}
						this.actions.Clear();
					}
					this.hasCriticalAction = false;
				}
			}
		}

		public bool AddAction(TAction action, bool isCritical)
		{
			lock (this.beginUpdateLock)
			{
				if (IsUpdating)
				{
					this.actions.Add(action);
					// Once any queued action is critical, the flag stays set until the outermost
					// EndUpdate.
					this.hasCriticalAction |= isCritical;
					return true;
				}
			}
			// False tells the caller that nothing was queued, because no update block is open.
			return false;
		}

		public bool AddAction(TAction action)
		{
			lock (this.beginUpdateLock)
			{
				if (IsUpdating)
				{
					this.actions.Add(action);
					return true;
				}
			}
			return false;
		}
		#endregion
	}
}
