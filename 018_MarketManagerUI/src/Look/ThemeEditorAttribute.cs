using System;

namespace MarketManager.Ui.Look
{
	/// <summary>
	/// Customizes the display of a property name in the theme editor.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public class ThemeEditorAttribute : Attribute
	{
		/// <summary>
		/// Creates an instance of the ThemeEditorAttribute class.
		/// </summary>
		public ThemeEditorAttribute(int index)
		{
			// AllowMultiple is false, so each property has exactly one index. The editor orders by
			// it, and the index is not checked for being unique or non-negative.
			Index = index;
		}

		/// <summary>
		/// Gets a numeric value that indicates the position of the item for class member.
		/// </summary>
		public readonly int Index;
	}
}
