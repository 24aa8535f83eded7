using System;
using System.ComponentModel;

namespace MarketManager.Ui.Look
{
    /// <summary>
    /// Base of AppearanceUtil's draw and creation filter containers: a container lives as long as
    /// the component it filters and is disposed together with it, at most once.
    /// </summary>
    internal abstract class FilterContainerBase : IDisposable
    {
        protected bool disposed;
        private IComponent parent;

        protected FilterContainerBase(IComponent parent)
        {
            this.parent = parent;
            if (parent != null)
                parent.Disposed += parent_Disposed;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing && parent != null)
            {
                parent.Disposed -= parent_Disposed;
                parent = null;
            }
            disposed = true;
        }

        private void parent_Disposed(object sender, EventArgs e)
        {
            Dispose();
        }
    }
}
