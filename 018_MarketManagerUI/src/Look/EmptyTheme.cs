namespace MarketManager.Ui.Look
{
	/// <summary>
	/// Values that elements use by default, or when they have no theme values.
	/// </summary>
	public class EmptyTheme : Theme
	{
		public EmptyTheme() : base("Empty")
		{
			// The image set is initialized with null, an empty string and true, so this theme has
			// no images of its own.
			this.InitializeImageSet(null, string.Empty, true);
		}
	}
}
