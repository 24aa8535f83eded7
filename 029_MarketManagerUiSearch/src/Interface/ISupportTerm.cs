using System.Collections.Generic;
using System.Collections.ObjectModel;
using MarketManager.Data;
using MarketManager.Data.Metadata;
using MarketManager.Ui.Search.Wrapper;

namespace MarketManager.Ui.Search.Interface
{
	public interface ISupportTerm
	{
		/// <summary>
		/// CoreFields which can be defined by termns
		/// </summary>
		List<string> SupportedFields { get; }
		/// <summary>
		/// Read-only view, so callers cannot add or remove terms through it.
		/// </summary>
		ReadOnlyCollection<LinkedTerms> Terms { get; }
	}
}
