/*
 * A base user control that attaches once to a DataContext and builds a FieldsConsumer whose field
 * updates, recaps and availability changes reach overridable hooks that do nothing by default. The
 * same assignment subscribes to the context's connection status, which is forwarded to
 * OnConnectionStatusChanged. UseFieldChanged must be settled before that assignment, because it
 * decides which change handler the consumer is built with. FillDataObject asks a subclass for its
 * selected data and writes it, together with matching field lists, into a Windows Forms
 * DataObject. Dispose detaches the event and disposes the consumer.
 */
namespace MarketManager.Ui
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;

	using static MarketManager.Core.AppUtils;
	using MarketManager.Data;
	using MarketManager.Data.DataExchange;
	using MarketManager.Data.Fields;

    public class FieldsControl : UserControl, IDataCoreConsumer, IFillDataObjectControl
	{
		#region Public events
		public event EventHandler BeforeDispose;
		public void OnBeforeDispose()
		{
			if (BeforeDispose != null) BeforeDispose(this, EventArgs.Empty);
		}

		public event EventHandler AfterDispose;
		public void OnAfterDispose()
		{
			if (AfterDispose != null) AfterDispose(this, EventArgs.Empty);
		}
		#endregion

		#region Private members
		private FieldsConsumer fields = null;
		private DataContext dataContext = null;
		#endregion

		#region Private/protected members
		/// <summary>
		/// Selects the handler given to FieldsConsumer when DataContext is assigned: true sends
		/// per-field changes to OnFieldChanged, false sends cache-level changes to
		/// OnFieldCacheChanged.
		/// </summary>
		private bool useFieldChanged = true;
		#endregion

		private System.ComponentModel.IContainer components = null;

		public FieldsControl()
		{
			InitializeComponent();
		}

		#region Public functions
		[DefaultValue(null)]
		public virtual DataContext DataContext
		{
			get
			{
				return dataContext;
			}

			set
			{
				// The context can be assigned only once, so the subscription and consumer below
				// are never built twice. A second assignment throws, even with the same object.
				// The value must be non-null because its event is subscribed at once.
				if (dataContext != null) throw new ArgumentException("DataContext already set.");
				dataContext = value;
				DataContext.ConnectionStatusChanged += new EventHandler<DataContext.ConnectionStatusChangedEventArgs>(dataContext_ConnectionStatusChanged);

				if (useFieldChanged)
				{
					fields = new FieldsConsumer(DataContext, this, new Field.ChangedEventHandler(OnFieldChanged), new FieldsConsumer.RecapReceivedDelegate(OnRecapReceived), new FieldsConsumer.AvailabilityChangedDelegate(OnAvailabilityChanged));
				}
				else
				{
					fields = new FieldsConsumer(DataContext, this, new EventHandler<FieldCache.FieldCacheChangedEventArgs>(OnFieldCacheChanged), new FieldsConsumer.RecapReceivedDelegate(OnRecapReceived), new FieldsConsumer.AvailabilityChangedDelegate(OnAvailabilityChanged));
				}
			}
		}

		[
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
		public bool UseFieldChanged
		{
			get
			{
				return useFieldChanged;
			}

			set
			{
				if (value != useFieldChanged)
				{
					// The mode locks once a DataCore is reachable, because the consumer already
					// exists with one kind of handler. Assigning the current value is always
					// accepted.
					if (DataCore != null)
					{
						throw new InvalidOperationException("DataCore is already set.");
					}

					useFieldChanged = value;
				}
			}
		}
		#endregion

		#region Protected functions
		[Browsable(false)]
		public FieldServer FieldServer
		{
			get
			{
				// Null until an assigned DataContext exposes a DataCore; WebRequestServer follows
				// the same rule.
				if (DataCore != null)
				{
					return DataCore.FieldServer;
				}
				else return null;
			}
		}

		[Browsable(false)]
		protected MarketManager.Data.Web.WebRequestServer WebRequestServer
		{
			get
			{
				if (DataCore != null)
				{
					return DataCore.WebRequestServer;
				}
				else return null;
			}
		}

		[Browsable(false)]
		protected FieldsConsumer Fields
		{
			get
			{
				return fields;
			}
		}
		#endregion

		#region Overridable functions
		protected virtual void OnAvailabilityChanged(FieldsConsumer.AvailabilityChangedReason reason, System.Collections.Generic.Dictionary<string, FieldList> unavailableFields)
		{
		}

		protected virtual void OnFieldCacheChanged(object sender, FieldCache.FieldCacheChangedEventArgs e)
		{
		}

		protected virtual void OnFieldChanged(Field field)
		{
		}

		protected virtual void OnRecapReceived()
		{
		}

		protected virtual void OnConnectionStatusChanged(DataContext.ConnectionStatus newStatus)
		{
		}
		#endregion

		#region Private functions
		private void dataContext_ConnectionStatusChanged(object sender, DataContext.ConnectionStatusChangedEventArgs e)
		{
			OnConnectionStatusChanged(e.Status);
		}
		#endregion // Private functions

		#region IFillDataObjector Members

		/// <summary>
		/// The default returns nothing, which makes FillDataObject fall back to GetFieldLists.
		/// </summary>
		protected virtual void GetSelectedData(out object[,] objects, out FieldLists fieldLists)
		{
			objects = null;
			fieldLists = null;
		}

		protected virtual FieldLists GetFieldLists()
		{
			// Needs DataContext to have been set; until then fields is null.
			return new FieldLists(fields.GetFields());
		}

		#endregion

		#region IDisposable
		protected override void Dispose(bool disposing)
		{
			// The context event is removed before the reference is dropped, so the context stops
			// calling into a disposed control.
			if (disposing && (components != null))
			{
				components.Dispose();

				if (dataContext != null)
				{
					dataContext.ConnectionStatusChanged -= new EventHandler<DataContext.ConnectionStatusChangedEventArgs>(dataContext_ConnectionStatusChanged);
					dataContext = null;
				}

				if (fields != null)
				{
					fields.Dispose();
					fields = null;
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region IDataCoreConsumer Members

		[
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
		public virtual MarketManager.Data.DataCore DataCore
		{
			get
			{
				if (DataContext != null)
				{
					return DataContext.DataCore;
				}
				else return null;
			}
		}

		#endregion

		#region IFillDataObjectControl Members

		public void FillDataObject(DataObject dataObject)
		{
			object[,] objects;		
			FieldLists fieldLists;
			// Example: a subclass returns a 2x2 array holding two Field objects and two strings,
			// with null lists. The whole array is written through DataExchangeUtil, and FieldLists
			// is built from the two fields only.
			GetSelectedData(out objects, out fieldLists);

			if (objects != null)
			{
				string serviceName = string.Empty;
				// Without a DDE gateway the service name passed on stays empty.
				if (DataCore != null && DataCore.DdeGateway != null)
				{
					serviceName = DataCore.DdeGateway.ServiceName;
				}
				MarketManager.Data.DataExchange.DataExchangeUtil.FillDataObject(dataObject, objects, serviceName);
				if (fieldLists == null)
				{
					fieldLists = new FieldLists();

					foreach(object o in objects)
					{
						if (o is Field)
						{
							fieldLists.Add((Field)o);
						}
					}
				}
			}
			else if (fieldLists == null)
			{
				// With no selection and no lists, every field the consumer holds is used.
				fieldLists = GetFieldLists();
			}

			if (fieldLists != null)
			{
				dataObject.SetFieldLists(fieldLists);
			}
		}

		#endregion

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
	}
}
