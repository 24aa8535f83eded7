/*
 * Internal DataContext subclass whose only constructor passes its owner and data core unchanged to
 * the base.
 */
using MarketManager.Data.Web;using System;

namespace MarketManager.Data
{
	internal class InternalDataContext : DataContext
	{
        public InternalDataContext(IDataContextOwner owner, DataCore dataCore)
			: base(owner, dataCore)
		{
		}
	}
}
