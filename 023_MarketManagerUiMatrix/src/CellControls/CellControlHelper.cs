/*
 * Tracks which controls are hosted in which matrix cells, adds them to one parent control and lays
 * them out over each cell's RelativeRectangle. Two maps are kept in step: cellsDics lists each
 * cell's elements in the order they were added, and editorDics maps each control back to the
 * single cell that owns it. Adding a control registers it in both maps, hooks check-box changes,
 * positions it and parents it, and the removal methods reverse these steps. Check-box changes are
 * forwarded through OnEditorValueChanged together with the owning cell.
 */
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Ui.Matrix.CellViewers;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MarketManager.Ui.Matrix.CellControls
{
    public class CellControlHelper : IDisposable
    {
        public delegate void EditorValueChangedHandler(Control control, MatrixCell cell);

        private Control parentControl;
        public event EditorValueChangedHandler OnEditorValueChanged;

        /// <summary>
        /// Maps a cell to its hosted elements; a key can remain with an empty list after its last
        /// control moves to another cell.
        /// </summary>
        Dictionary<MatrixCell, List<CellControlElement>> cellsDics = new Dictionary<MatrixCell, List<CellControlElement>>();
        /// <summary>
        /// Maps a control to its owning cell; each control is registered at most once, so it
        /// belongs to one cell at a time.
        /// </summary>
        Dictionary<Control, MatrixCell> editorDics = new Dictionary<Control, MatrixCell>();
        public CellControlHelper(Control parentControl)
        {
            this.parentControl = parentControl;
        }

        /// <summary>
        /// Builds a fresh list of the cell's controls in insertion order, or returns null for a
        /// cell with no entry, so callers must check for null rather than an empty list.
        /// </summary>
        public List<Control> GetCellControls(MatrixCell cell)
        {
            if (cellsDics.ContainsKey(cell))
            {
                List<Control> elements = new List<Control>();
                foreach (CellControlElement element in cellsDics[cell])
                {
                    elements.Add(element.Control);
                }
                return elements;
            }
            return null;
        }
        /// <summary>
        /// Returns null when the cell is unknown or index is at or past the count; a negative index
        /// reaches the list indexer, which throws.
        /// </summary>
        public Control GetCellControl(MatrixCell cell, int index)
        {
            var cellControls = GetCellControls(cell);
            if (cellControls != null && index < cellControls.Count)
            {
                return cellControls[index];
            }
            return null;
        }
        public T GetCellControl<T>(MatrixCell cell, int index) where T : Control
        {
            var cellControls = GetCellControls(cell);
            if (cellControls != null && index < cellControls.Count)
            {
                return cellControls[index] as T;
            }
            return default(T);
        }
        /// <summary>
        /// Returns the helper's own list, not a copy, so changes made through it alter what is
        /// later laid out and removed.
        /// </summary>
        public List<CellControlElement> CellControlElements(MatrixCell cell)
        {
            if (cellsDics.ContainsKey(cell))
                return cellsDics[cell];
            return null;
        }
        public void ApplyAppearanceChanges(IAppearance appearance)
        {
            foreach (Control editor in editorDics.Keys)
            {
                AppearanceUtil.ApplyAppearance(editor, appearance);
            }
        }

        /// <summary>
        /// Elements are compared by reference, so a new element for a control already in the same
        /// cell is listed next to the old one. Events are hooked only the first time a control is
        /// seen, and the control is positioned before it is added to the parent.
        /// </summary>
        public void AddEditorToCell(MatrixCell cell, CellControlElement controlElement)
        {
            if (!cellsDics.ContainsKey(cell))
            {
                cellsDics.Add(cell, new List<CellControlElement>());
            }
            if (!cellsDics[cell].Contains(controlElement))
            {
                cellsDics[cell].Add(controlElement);
            }
            // A control already hosted elsewhere moves to this cell, and its element is taken off
            // the old cell's list.
            if (!editorDics.ContainsKey(controlElement.Control))
            {
                editorDics.Add(controlElement.Control, cell);
                AddOrRemoveEditorEvents(controlElement.Control, true);
            }
            else
            {
                MatrixCell oldCell = editorDics[controlElement.Control];
                if (oldCell != cell && cellsDics.ContainsKey(oldCell))
                {
                    cellsDics[oldCell].RemoveAll(e => e.Control == controlElement.Control);
                }
                editorDics[controlElement.Control] = cell;
            }
            RefreshControlSizeAndLocation(cell, controlElement);
            parentControl.Controls.Add(controlElement.Control);
        }
        /// <summary>
        /// Unparents, unhooks and optionally disposes each control of the cell, then drops the
        /// cell's key; an unknown cell is ignored.
        /// </summary>
        public void RemoveEditorsFromCell(MatrixCell cell, bool withDispose)
        {
            if (cellsDics.ContainsKey(cell))
            {
                foreach (CellControlElement controlElement in cellsDics[cell])
                {
                    editorDics.Remove(controlElement.Control);
                    RemoveControl(controlElement.Control, withDispose);
                }
                cellsDics.Remove(cell);
            }
        }
        /// <summary>
        /// Works from a copy of the registered controls and then empties both maps, so every
        /// control is removed whichever cell holds it.
        /// </summary>
        public void RemoveAllEditors(bool withDispose)
        {
            Control[] currentEditors = GetAllControls();
            for (int index = currentEditors.Length - 1; index >= 0; index--)
            {
                RemoveControl(currentEditors[index], withDispose);
            }
            editorDics.Clear();
            cellsDics.Clear();
        }

        /// <summary>
        /// Detaches a single control from whatever cell owns it; an unregistered control is left
        /// untouched.
        /// </summary>
        public void RemoveEditorFromCell(Control control, bool withDispose)
        {
            if (editorDics.ContainsKey(control))
            {
                MatrixCell cell = editorDics[control];
                CellControlElement element = GetCellControlElement(control);
                if (element != null)
                {
                    cellsDics[cell].Remove(element);
                    editorDics.Remove(element.Control);
                    RemoveControl(control, withDispose);
                }
            }
        }
        private void RemoveControl(Control control, bool withDispose)
        {
            parentControl.Controls.Remove(control);
            AddOrRemoveEditorEvents(control, false);
            if (withDispose)
            {
                control.Dispose();
                control = null;
            }
        }

        /// <summary>
        /// Only UltraCheckEditor controls get a handler. Unsubscribing first means repeated calls
        /// with add true still leave exactly one subscription, and add false just removes it.
        /// </summary>
        private void AddOrRemoveEditorEvents(Control control, bool add)
        {
            if (control is UltraCheckEditor)
            {
                UltraCheckEditor uiEditor = (UltraCheckEditor)control;
                uiEditor.CheckedChanged -= editor_CheckedChanged;
                if (add)
                {
                    uiEditor.CheckedChanged += editor_CheckedChanged;
                }
            }
        }

        /// <summary>
        /// Fires for any hooked check box; it does nothing if there are no subscribers or the
        /// control is no longer in editorDics.
        /// </summary>
        private void editor_CheckedChanged(object sender, EventArgs e)
        {
            Control control = sender as Control;
            if (control != null && OnEditorValueChanged != null && editorDics.ContainsKey(control))
            {
                OnEditorValueChanged(control, editorDics[control]);
            }
        }

        public void RefreshControlSizeAndLocation()
        {
            foreach (MatrixCell cell in cellsDics.Keys)
            {
                RefreshControlSizeAndLocation(cell);
            }
        }
        public void RefreshControlSizeAndLocation(MatrixCell cell)
        {
            if (!cellsDics.ContainsKey(cell)) return;
            foreach (CellControlElement controlElement in cellsDics[cell])
            {
                RefreshControlSizeAndLocation(cell, controlElement);
            }
        }
        private CellControlElement GetCellControlElement(Control control)
        {
            if (!editorDics.ContainsKey(control)) return null;

            MatrixCell cell = editorDics[control];
            foreach (CellControlElement controlElement in cellsDics[cell])
            {
                if (controlElement.Control == control)
                {
                    return controlElement;
                }
            }
            return null;
        }
        /// <summary>
        /// Stretched controls fill the cell minus the margins on both sides, clamped at zero: a
        /// cell at (10,5) sized 100x20 with margins 4 and 2 gives a 92x16 control at (14,7). Other
        /// controls keep their size and are placed by alignment.
        /// </summary>
        private void RefreshControlSizeAndLocation(MatrixCell cell, CellControlElement controlElement)
        {
            if (controlElement.Stretched)
            {
                controlElement.Control.Size = new System.Drawing.Size(Math.Max(cell.RelativeRectangle.Width - 2 * controlElement.HorizontalMargin, 0),
                                                                      Math.Max(cell.RelativeRectangle.Height - 2 * controlElement.VerticalMargin, 0));
                controlElement.Control.Location = new Point(cell.RelativeRectangle.Location.X + controlElement.HorizontalMargin,
                                                            cell.RelativeRectangle.Location.Y + controlElement.VerticalMargin);
            }
            else
            {
                int x;
                // Near and any other value use the left margin, Far uses the right one, and Center
                // ignores the margin: cell left 10, width 100 and control width 40 give x = 10 +
                // 30 = 40.
                switch (controlElement.ControlAlignment.HAlignment)
                {
                    case StringAlignment.Far:
                        x = cell.RelativeRectangle.Right - controlElement.Control.Width - controlElement.HorizontalMargin;
                        break;
                    case StringAlignment.Center:
                        x = cell.RelativeRectangle.Left + (cell.RelativeRectangle.Width - controlElement.Control.Width) / 2;
                        break;
                    default:
                        x = cell.RelativeRectangle.Left + controlElement.HorizontalMargin;
                        break;
                }

                // Same rule vertically, using the top or bottom margin.
                int y;
                switch (controlElement.ControlAlignment.VAlignment)
                {
                    case StringAlignment.Far:
                        y = cell.RelativeRectangle.Bottom - controlElement.Control.Height - controlElement.VerticalMargin;
                        break;
                    case StringAlignment.Center:
                        y = cell.RelativeRectangle.Top + (cell.RelativeRectangle.Height - controlElement.Control.Height) / 2;
                        break;
                    default:
                        y = cell.RelativeRectangle.Top + controlElement.VerticalMargin;
                        break;
                }

                controlElement.Control.Location = new Point(x, y);
            }
        }
        private Control[] GetAllControls()
        {
            return editorDics.Keys.ToArray().Clone() as Control[];
        }

        /// <summary>
        /// Removes every control without disposing it, then clears the parent, after which
        /// AddEditorToCell throws on the null parent.
        /// </summary>
        public void Dispose()
        {
            RemoveAllEditors(false);
            parentControl = null;
        }
    }
}
