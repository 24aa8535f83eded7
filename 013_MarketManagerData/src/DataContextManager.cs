/*
 * Keeps one DataContext per owner for a DataCore and passes login session changes on to all of
 * them. A context is created on demand and stored under its owner, and the manager listens for the
 * owner's BeforeDispose to drop it again. The context itself waits for the later AfterDispose to
 * check its consumers. SetSessionStatus maps a login outcome to a connection status and assigns it
 * to every stored context, whose setter decides whether an event fires.
 */
using System;
using System.Collections.Generic;

namespace MarketManager.Data
{
	public class DataContextManager
	{
		private DataCore parent;
		/// <summary>
		/// Keyed by owner, so an owner holds at most one context; both GetContext overloads refuse
		/// a second.
		/// </summary>
		private Dictionary<IDataContextOwner, DataContext> dataContexts = new Dictionary<IDataContextOwner, DataContext>();

		internal DataContextManager(DataCore parent)
		{
			this.parent = parent;
		}

		void Owner_BeforeDispose(object sender, EventArgs e)
		{
			if (!(sender is IDataContextOwner))
				throw new ArgumentException("Sender expected to be IDataContextOwner.", "sender");
			ReleaseContext((IDataContextOwner)sender);
		}

		internal void SetSessionStatus(DataCore.LoginSessionStatus loginStatus)
		{
			// Accepted maps to Connecting, and Rejected and ApiTimeout map to Disconnected; any
			// other value is logged and leaves every context unchanged.
			switch (loginStatus)
			{
				case DataCore.LoginSessionStatus.Accepted:
					SetSessionStatus(DataContext.ConnectionStatus.Connecting);
					break;
				case DataCore.LoginSessionStatus.Rejected:
				case DataCore.LoginSessionStatus.ApiTimeout:
					SetSessionStatus(DataContext.ConnectionStatus.Disconnected);
					break;
				default:
					MarketManager.Core.AppUtils.Logger.Info("DataContextManager: unclear LoginSessionStatus received - " + loginStatus);
					break;
			}
		}

		internal void SetSessionStatus(DataContext.ConnectionStatus currentStatus)
		{
			foreach (DataContext dataContext in dataContexts.Values)
			{
				// Each context raises its own event only if its value changes, and it skips
				// Connecting while explicitly disconnected.
				dataContext.CurrentConnectionStatus = currentStatus; ;
			}
		}

		/// <summary>
		/// The DataCore registers itself as owner and gets an InternalDataContext; the checks match
		/// the public overload.
		/// </summary>
		internal InternalDataContext GetContext(DataCore owner)
		{
			if (owner.IsDisposed == true)
				throw new ObjectDisposedException("Owner already disposed", "owner");
			if (dataContexts.ContainsKey(owner))
				throw new ArgumentException("Owner already registered", "owner");
			InternalDataContext newDataContext = new InternalDataContext(owner, parent);
			IntegrateNewContext(owner, newDataContext);
			return newDataContext;
		}

		/// <summary>
		/// Allows to get a context on demand. The context is released when the owner is about to be disposed.
		/// </summary>
		/// <param name="owner"></param>
		/// <returns></returns>
		public DataContext GetContext(IDataContextOwner owner)
		{
			if (owner.IsDisposed == true)
				throw new ObjectDisposedException("Owner already disposed", "owner");
			if (dataContexts.ContainsKey(owner))
				throw new ArgumentException("Owner already registered", "owner");
			DataContext newDataContext = new DataContext(owner, parent);
			IntegrateNewContext(owner, newDataContext);
			return newDataContext;
		}

		private void IntegrateNewContext(IDataContextOwner owner, DataContext newContext)
		{
			// Plain assignment is used because both callers have already excluded an existing key.
			dataContexts[owner] = newContext;
			owner.BeforeDispose += Owner_BeforeDispose;
		}

		/// <summary>
		/// An owner without a context is ignored. The DataContext object is not touched and keeps
		/// its own AfterDispose handler on the owner.
		/// </summary>
		public void ReleaseContext(IDataContextOwner owner)
		{
			DataContext foundDataContext;
			if (dataContexts.TryGetValue(owner, out foundDataContext))
			{
				owner.BeforeDispose -= Owner_BeforeDispose;
				dataContexts.Remove(owner);
			}
		}

	}
}
