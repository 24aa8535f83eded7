namespace MarketManager.BaseTypes
{
	using System;
	using System.Collections;

	/// <summary>
	/// A serializable list of elements of one type, handed on by drag and drop and stored with
	/// the tab styles.
	/// </summary>
	[Serializable]
	public class ElementList : ArrayList
	{
		private Type elementType;

		public ElementList(Type elementType)
		{
			this.elementType = elementType;
		}
	}
}
