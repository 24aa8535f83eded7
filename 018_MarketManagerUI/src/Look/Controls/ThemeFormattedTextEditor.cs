/*
 * A formatted text editor that adds a HasMonospacedFont flag and disposes the designer's component
 * container together with the control.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.Misc;

namespace MarketManager.Ui.Look.Controls
{
    public partial class ThemeFormattedTextEditor : UltraFormattedTextEditor
    {
        public ThemeFormattedTextEditor()
        {
        }

        /// <summary>
        /// The flag is only stored here; this class does not read it.
        /// </summary>
        public bool HasMonospacedFont { get; set; }

        #region IDisposable interface

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // components may still be null, so it is checked before it is disposed.
                if( this.components != null )
                {
                    this.components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #endregion // IDisposable interface
    }
}
