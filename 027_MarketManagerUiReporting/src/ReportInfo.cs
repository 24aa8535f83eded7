/*
 * Binds a report control, which must also be a WinForms Control, to its window handle and to the
 * serializable properties found on it or on its nearest ancestor. Suspend and Resume send message
 * 11 to that handle through the default window procedure, with wParam 0 or 1; Resume then
 * invalidates and refreshes the control. Dispose only drops the references.
 */
using System;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using System.Windows.Forms;
using MarketManager.Core;

namespace MarketManager.Ui.Reporting
{
		public class ReportInfo : IDisposable
		{
			private IReportControl reportControl;
			private ISerializableProperties properties;
			private IntPtr handle;

			/// <summary>
			/// ctor
			/// </summary>
			/// <param name="reportControl">Control to report</param>
			public ReportInfo(IReportControl reportControl)
			{
				ReportControl = reportControl;

				// A control that is not a WinForms Control gives null here, so no properties are
				// found and the case is logged; the cast on the handle line then throws.
				ISerializableProperties props = FindSerializableProperties(reportControl as Control);
				if (props != null)
				{
					Properties = props;
				}
				else
				{
					MarketManager.Core.AppUtils.Logger.Info(string.Format("ReportInfo.ctr: Das Control '{0}' hat keine SerializableProperties bzw. es wurden keine gefunden!", reportControl.GetType().FullName));
				}

				// Reading Handle creates the window if it does not exist yet, so the handle is
				// captured once at construction.
				Handle = ((Control)ReportControl).Handle;

			}

			public IReportControl ReportControl
			{
				get
				{
					return this.reportControl;
				}
				set
				{
					this.reportControl = value;
				}
			}

			public ISerializableProperties Properties
			{
				get
				{
					return this.properties;
				}
				set
				{
					this.properties = value;
				}
			}

		private IntPtr Handle
		{
			get
			{
				return this.handle;
			}
			set
			{
				this.handle = value;
			}
		}

			public IReportObject[] GetReportObjects()
			{
				if (this.Properties == null)
				{
					return ReportControl.GetReportObjects();
				}
				else
				{
					IReportObject[] reportObjects = ReportControl.GetReportObjects();
					return reportObjects;
				}
			}

		public void Suspend()
		{
			Message msg = Message.Create(this.Handle, 11, IntPtr.Zero, IntPtr.Zero);
			NativeWindow window = NativeWindow.FromHandle(this.Handle);
			window.DefWndProc(ref msg);
		}

		public void Resume()
		{
			Message msg = Message.Create(this.Handle, 11, new IntPtr(1), IntPtr.Zero);
			NativeWindow window = NativeWindow.FromHandle(this.Handle);
			window.DefWndProc(ref msg);
			((Control)ReportControl).Invalidate();
			((Control)ReportControl).Refresh();
		}

		private ISerializableProperties FindSerializableProperties(System.Windows.Forms.Control control)
		{
			if (control != null)
			{
				// Walks up the Parent chain until a control implements either interface.
				// ISerializableControl wins when a control implements both, and running out of
				// parents returns null.
				if ((control is ISerializableControl) || (control is ISerializablePropertiesAccess))
				{
					if (control is ISerializableControl)
					{
						return ((ISerializableControl)control).SerializableProperties;
					}
					else
					{
						return ((ISerializablePropertiesAccess)control).SerializableProperties;
					}
				}
				else
				{
					return FindSerializableProperties(control.Parent);
				}
			}

			return null;
		}

		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// The disposing flag is not used and the control itself is not disposed; only the handle
		/// and references are cleared.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			this.Handle = IntPtr.Zero;
			this.properties = null;
			this.reportControl = null;
		}
	}
}
