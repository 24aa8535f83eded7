using System;

namespace MarketManager.Ui.Settings
{
	/// <summary>
	/// This enumeration shows the current selected node and for wich item we should show the settings.
	/// </summary>
	[Flags]
	public enum ConfigNode
	{
		/// <summary>
		/// No item selected.
		/// </summary>
		None = 0,
        /// <summary>
        /// All item selected.
        /// </summary>
        All = 1,
		/// <summary>
		/// Login item selected.
		/// </summary>
		Login = 2,
		/// <summary>
		/// Application item selected.
		/// </summary>
		Application = 4,
		/// <summary>
		/// Proxy item selected.
		/// </summary>
		Proxy = 8,
		/// <summary>
		/// MscDataCore item selected.
		/// </summary>
		MscDataCore = 16,
	}
}
