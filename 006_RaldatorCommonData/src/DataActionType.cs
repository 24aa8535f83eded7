namespace Raldator.Common.Data
{
	/// <summary>
	/// Specifies the action of a <see cref="DataAction"/> object.
	/// </summary>
	public enum DataActionType
	{
		/// <summary>
		/// No action specified.
		/// </summary>
		Nothing,
		/// <summary>
		/// Specifies that the <see cref="DataAction"/> object represents an item that was added.
		/// </summary>
		Insert,
		/// <summary>
		/// Specifies that the <see cref="DataAction"/> object represents an item that was updated.
		/// </summary>
		Update,
		/// <summary>
		/// Specifies that the <see cref="DataAction"/> object represents an item that was removed.
		/// </summary>
		Remove,
		/// <summary>
		/// Specifies that the <see cref="DataAction"/> object represents an item that was cleared.
		/// </summary>
		Clear
	}
}
