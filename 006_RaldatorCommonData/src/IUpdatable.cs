namespace Raldator.Common.Data
{
	/// <summary>
	/// Defines an object that allows to buffer multiple update notifications.
	/// </summary>
	public interface IUpdatable
	{
		#region Methods
		
		/// <summary>
		/// Starts an update, listeners are no more notified for updates until <see cref="EndUpdate"/> is called.
		/// </summary>
		void BeginUpdate();

		/// <summary>
		/// Completes an running update, sends a notification for all buffered updates.
		/// </summary>
		void EndUpdate();

		#endregion

		#region Properties

		/// <summary>
		/// Gets whether this object is currently updating.
		/// </summary>
		bool IsUpdating { get; }
		
		#endregion
	}
}
