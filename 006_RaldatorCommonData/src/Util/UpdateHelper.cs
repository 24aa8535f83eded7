/*
 * Tracks nested update blocks with a counter and a dirty flag. MarkAsDirty records a change only
 * while a block is open. The outermost EndUpdate then raises UpdateFinished once if any change was
 * recorded, and clears the flag afterwards.
 */
using System;

namespace Raldator.Common.Data.Util
{
	public class UpdateHelper
	{
		#region Fields

		private int beginUpdateCounter = 0;
		
		protected object beginUpdateLock = new object();

		private bool isDirty = false;
		#endregion
		
		#region Properties
		
		public bool IsDirty
		{
			get
			{
				return this.isDirty;
			}
		}

		public bool IsUpdating
		{
			get
			{
				return (beginUpdateCounter > 0);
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
					return;
				}

				this.beginUpdateCounter--;

				if (!IsUpdating)
				{
					if (this.isDirty)
					{
						if (UpdateFinished != null)
						{
							UpdateFinished(this, EventArgs.Empty);
						}
						this.isDirty = false;
					}
				}
			}
		}

		/// <summary>
		/// Returns false outside an update block, where nothing is recorded.
		/// </summary>
		public bool MarkAsDirty()
		{
			if (IsUpdating)
			{
				this.isDirty = true;
				return true;
			}
			else return false;
		}
		#endregion
	}
}
