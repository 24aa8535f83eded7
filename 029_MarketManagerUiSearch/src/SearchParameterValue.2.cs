namespace MarketManager.Ui.Search
{
	internal abstract class SearchParameterValue : System.IEquatable<SearchParameterValue>
	{
		#region abstract parts

		/// <summary>
		/// Determines if a given SearchParameterValue SearchParameterValue is empty.
		/// </summary>
		public abstract bool IsEmpty { get; }

		#endregion

		/// <summary>
		/// Compares two objects with eacht other.
		/// </summary>
		/// <param name="other">Object to be compared.</param>
		/// <returns>True if both object are equal By comparing the type and non-empty parameters.</returns>
		public virtual bool Equals(SearchParameterValue other)
		{
			// Values are equal here only if they are of the same concrete type and agree on
			// emptiness; subclasses compare content on top. other must not be null.
			return ((this.GetType().Equals(other.GetType())) && (this.IsEmpty == other.IsEmpty));
		}
    }

	internal class SearchParameterValueTwoSingleSelects : SearchParameterValue
	{
		private string keyFrom = null;
		private string keyTo = null;

		public SearchParameterValueTwoSingleSelects(string keyFrom, string keyTo)
		{
			this.keyTo = keyTo;
			this.keyFrom = keyFrom;
		}

		public string KeyTo
		{
			get { return keyTo; }
		}

		public string KeyFrom
		{
			get { return keyFrom; }
		}

		public override bool Equals(SearchParameterValue other)
		{
			bool erg = false;

			if (base.Equals(other))
			{
				SearchParameterValueTwoSingleSelects o = (SearchParameterValueTwoSingleSelects)other;

				erg = ((this.keyTo == o.keyTo) && (this.keyFrom == o.keyFrom));
			}

			return erg;
		}

		public override bool IsEmpty
		{
			// A pair counts as empty when either side is missing, not only when both are.
			get { return (string.IsNullOrEmpty(keyFrom) || string.IsNullOrEmpty(keyTo)); }
		}
	}
}
