using System;
using System.ComponentModel;

namespace Galsato.DataAnalyticsXL.UI.Controls
{
	/// <summary>
	/// Extension methods for ISynchronizeInvoke targets such as controls.
	/// </summary>
	public static class ISynchronizeInvokeExtension
	{
		/// <summary>
		/// Runs the action on the thread owning the target, marshalling the call if required.
		/// </summary>
		public static void InvokeEx<T>(this T @this, Action<T> action) where T : ISynchronizeInvoke
		{
			if (@this.InvokeRequired)
			{
				// Invoke is synchronous: the caller waits until the action has run on the owning
				// thread.
				@this.Invoke(action, new object[] { @this });
				return;
			}

			action(@this);
		}
	}
}
