/*
 * Numbered application variants and two small interfaces: an owner of a DataContext that raises
 * events before and after disposal, and a consumer that exposes its DataCore.
 */
namespace MarketManager.Data
{
    using System;

    public enum ApplicationVariant
    {
        Unkown = 0,

        Gis = 6,

        Galsato = 23,
    }

    public interface IDataContextOwner
    {
        event EventHandler BeforeDispose;

        event EventHandler AfterDispose;

        Boolean IsDisposed
        {
            get;
        }

        DataContext DataContext
        {
            get;
        }
    }

    public interface IDataCoreConsumer
    {
        DataCore DataCore
        {
            get;
        }
    }
}
