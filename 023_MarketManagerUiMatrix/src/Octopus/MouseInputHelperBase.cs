/*
 * Base for helpers that attach to a WinForms control and turn its mouse events into actions. The
 * constructor subscribes the derived class's MouseUp and MouseDoubleClick handlers, and Dispose
 * removes them again. Subclasses decide when to call OpenFullQuote or ShowPopupMenu, and both do
 * nothing while MainUi.Instance is null. Subclasses also fill drag or copy data through
 * FillDataObject.
 */
using System;
using System.Windows.Forms;
using MarketManager.Ui.Tools;

namespace MarketManager.Ui.Matrix.Octopus
{
    internal abstract class MouseInputHelperBase : IDisposable
    {
        private Control control;
        private IToolEventHandler popupControl;
        
        #region Abstract Members

        public abstract void FillDataObject(DataObject dataObject);

        protected abstract void control_MouseDoubleClick(object sender, MouseEventArgs e);

        protected abstract void control_MouseUp(object sender, MouseEventArgs e);

        #endregion

        /// <summary>
        /// Both arguments are required: a null control or popup handler throws before any event is
        /// hooked, so a helper never exists half-wired. The handlers are bound to the derived
        /// overrides, so they run the subclass behaviour.
        /// </summary>
        public MouseInputHelperBase(Control control, IToolEventHandler popupControl)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }
            else if (popupControl == null)
            {
                throw new ArgumentNullException("popupControl");
            }
            this.control = control;
            this.control.MouseUp += control_MouseUp;
            this.control.MouseDoubleClick += control_MouseDoubleClick;

            this.popupControl = popupControl;
        }
        
        protected void OpenFullQuote(DataObject dataObject)
        {
            if (MainUi.Instance != null)
            {
                MainUi.Instance.ShowControl(ControlType.Quote, dataObject);
            }
        }

        protected void ShowPopupMenu(string key)
        {
            if (MainUi.Instance != null)
            {
                // The popup menu is opened by key, and the stored popup control is passed along as
                // the handler for that menu's tools.
                MainUi.Instance.ShowPopupMenu(key, popupControl);
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Unhooks both handlers so the control no longer calls into this helper. It then drops the
        /// control reference, which means Dispose is meant to be called only once.
        /// </summary>
        public void Dispose()
        {
            control.MouseUp -= control_MouseUp;
            control.MouseDoubleClick -= control_MouseDoubleClick;

            control = null;
        }

        #endregion
    }
}
