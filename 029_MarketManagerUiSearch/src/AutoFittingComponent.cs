/*
 * Resizes field controls to fit their content as a ControlIterator processes controls. It also
 * restacks a parent's child controls into one vertical column with a fixed gap between them.
 */
using Raldator.Util;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MarketManager.Ui.Search.FieldControls;
using Infragistics.Win.UltraWinEditors;

namespace MarketManager.Ui.Search
{
    internal class AutoFittingComponent : ControlIterator
    {
        protected override void ProcessControl(Control control)
        {
            base.ProcessControl(control);
            // Base processing runs first for every control; only field controls are then fitted.
            if (control is FieldControlBase)
                (control as FieldControlBase).FitContent();
        }

        public static void AdjustGap(Control parentControl, int gap)
        {
            int count = 1;
            Point location = Point.Empty;
            int bottom = 0;

            List<Control> controls = new List<Control>();
            foreach (Control control in parentControl.Controls)
            {
                controls.Add(control);
            }

            // Sorting by the top edge keeps the current visual order, but List.Sort is not stable,
            // so controls with equal Y may swap.
            controls.Sort((Control lhs, Control rhs) =>
            {
                return lhs.Location.Y.CompareTo(rhs.Location.Y);
            });

            foreach (Control control in controls)
            {
                // The topmost control stays put. Each later control takes the previous one's X, so
                // all share the first control's X; e.g. first at (10,0), 20 high, gap 5 puts the
                // second at (10,25).
                if (count != 1)
                {
                    control.Location = new Point(location.X, bottom + gap);
                    control.BringToFront();
                }

                // Read after the move, so the next control stacks under this one's new position.
                location = control.Location;
                bottom = control.Bottom;
                count++;
            }
        }
    }
}
