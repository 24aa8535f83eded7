/*
 * Declares an editor that supports begin/end initialization, holds its value as StarValue text
 * with a change event, and converts that text to an int and back.
 */
using System;
using System.ComponentModel;

namespace MarketManager.Ui.Look.Controls.Editors
{
	public interface IEdgControl : ISupportInitialize
	{
		string StarValue { get; set; }

		event EventHandler<EventArgs> StarValueChanged;
	
		int TryConvertStarValue(string starValue);
		string TryConvertStarValue(int starValue);
	}
}
