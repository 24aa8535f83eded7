namespace MarketManager.Ui.Tools
{
	/// <summary>
	/// Describes a Permission object used to determine whether a
	/// Software component is enabled or disabled.
	/// </summary>
	public class ToolPermission : UiPermission
	{
		#region Name (string)

		/// <summary>
		/// The name of the permission (i.e. 'Main Window', 'View Menu')
		/// </summary>
		private string name;
		/// <summary>
		/// The name of the permission (i.e. 'Main Window', 'View Menu')
		/// </summary>
		public string Name
		{
			get { return name; }
			// Any value, null included, is stored without validation, so callers comparing names
			// must allow for null.
			set { name = value; }
		}
		#endregion Name (string)
	}
}
