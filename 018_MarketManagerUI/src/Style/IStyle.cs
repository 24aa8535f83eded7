/*
 * Defines a style whose only member is a Changed event.
 */
using System;
namespace MarketManager.Ui.Style
{
	public interface IStyle
	{
		event EventHandler Changed;
	}
}
