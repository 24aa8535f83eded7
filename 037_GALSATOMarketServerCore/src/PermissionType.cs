/*
 * Kinds of permission; SELECTOR is an alias of Selector, value 1.
 */
using System;

namespace GALSATO.MarketServer.Core
{
	public enum PermissionType
	{
		Undefined = 0,
		Selector,
		SelectorList,
		Rule,
		String,
		SELECTOR = Selector
	}
}
