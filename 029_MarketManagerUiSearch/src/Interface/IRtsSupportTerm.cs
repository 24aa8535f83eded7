/*
 * Extends ISupportTerm with a validity flag, display text, and a parent parameter whose value
 * changes the implementer handles.
 */
using MarketManager.Data;
using MarketManager.Data.Metadata;
using MarketManager.Ui.Search.Wrapper;
using MarketManager.Ui.Search.Controls.ParameterControls;

namespace MarketManager.Ui.Search.Interface
{
	internal interface IRtsSupportTerm : ISupportTerm
	{
		bool HasValidTerm { get; }
		string GetTermShowText { get; }
		SearchParameterBase ParentParameter { get; }
		void parentParameter_ValueChanged(object sender, System.EventArgs e);
	} 
}
