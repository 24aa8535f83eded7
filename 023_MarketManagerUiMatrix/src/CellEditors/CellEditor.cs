/*
 * Base class for in-place cell editors. A subclass's ShowEditor hands a control to
 * ActivateControlCore, which places it over the cell, focuses it and listens for Enter and for
 * loss of focus. Either event leads to CloseControl, which first lets the subclass compare and
 * commit the value through HasValueChange and SetValueToCell, raising the before and after events,
 * and then detaches and disposes the control. The cell and control fields are shared by these
 * steps and cleared on close, so an editor works on one cell at a time.
 */
using System;
using System.Drawing ;
using System.Windows.Forms ;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Ui.Look;
namespace MarketManager.Ui.Matrix.CellEditors
{
    public abstract class CellEditor : IDisposable
    {
        /// <summary>
        /// Set by ActivateControlCore and reset to null by CloseControl; both are null while no
        /// editor is open.
        /// </summary>
        private MatrixCell cell;
        private Control control;
        private bool editorVisible;

        public bool EditorVisible { get { return editorVisible; } }
        public bool InDisposing { get { return inDisposing; } }

        protected MatrixCell Cell { get { return cell; } }
        protected Control Control { get { return control; } }

        #region EventHandler

        public delegate void BeforeCellEditorOpenHandler(Control control, MatrixCell cell);
        public event BeforeCellEditorOpenHandler OnBeforeCellEditorOpen;

        public delegate void CellEditorBeforeValueChangingHandler(Control control, MatrixCell cell, bool hasValueChange);
        public event CellEditorBeforeValueChangingHandler OnCellEditorBeforeValueChanging;

        public delegate void CellEditorValueChangedHandler(Control control, MatrixCell cell, bool hasValueChange);
        public event CellEditorValueChangedHandler OnCellEditorValueChanged;

        public delegate void HandleCellEditorAfterClosed(int rowIndex, int columnIndex, MatrixCell cell, KeyEventArgs e);
        public event HandleCellEditorAfterClosed OnCellEditorAfterClosed;
        #endregion

        #region Init and Load
        public CellEditor()
        {
        }

        /// <summary>
        /// Keeps CloseControl from running twice, including re-entry from events it raises;
        /// ActivateControlCore resets it for the next edit.
        /// </summary>
        private bool inDisposing = false;
        /// <summary>
        /// When true, the value events are raised only if HasValueChange reports a difference; when
        /// false they fire on every close.
        /// </summary>
        private bool onlyValueChange = true;
        #endregion

        #region Properties

        public bool OnlyValueChange
        {
            get { return onlyValueChange; }
            set { onlyValueChange = value; }
        }

        #endregion

        #region functions

        /// <summary>
        /// Empty here, so a subclass that does not override it shows nothing.
        /// </summary>
        public virtual void ShowEditor(Control parentControl, MatrixCell cell)
        {
        }

        protected void ActivateControlCore(Control parentControl, Control control, MatrixCell cell)
        {
            this.inDisposing = false;

            this.cell = cell;
            this.control = control;

            parentControl.Controls.Add(this.control);
            // The bounds first take the cell's size; the location is then moved one pixel right
            // and down, keeping that size.
            control.Bounds = cell.RelativeRectangle;
            Point relativeLocation = cell.RelativeLocation;
            control.Location = new Point(relativeLocation.X + 1, relativeLocation.Y + 1);
            control.Visible = true;
            editorVisible = true;

            // The open event fires once the control is visible, but before the key and leave
            // handlers are attached and before focus is given.
            BeforeCellEditorOpening(control, cell);

            control.KeyUp += new KeyEventHandler(control_KeyUp);
            control.Leave += new EventHandler(control_Leave);

            control.Focus();
        }

        private void control_Leave(object sender, EventArgs e)
        {
            this.CloseControl();
        }

        private void control_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter-Taste
            if (e.KeyCode == Keys.Return)
            {
                // Row and column indices are read before CloseControl, because closing sets the
                // cell field to null. The after-closed event then gets those indices and a null
                // cell, while other cell types get -1, -1 and the cell itself.
                if (this.cell is ValueCell)
                {
                    ValueCell vc = this.cell as ValueCell;
                    int rowIndex = vc.Row.Index;
                    int colIndex = vc.Column.Index;

                    this.CloseControl();
                    if (OnCellEditorAfterClosed != null)
                    {
                        this.OnCellEditorAfterClosed(rowIndex, colIndex, null, e);
                    }
                }
                else
                {
                    MatrixCell vc = this.cell;
                    this.CloseControl();
                    if (OnCellEditorAfterClosed != null)
                    {
                        this.OnCellEditorAfterClosed(-1, -1, vc, e);
                    }
                }
            }
        }

        protected virtual void BeforeCellEditorOpening(Control control, MatrixCell cell)
        {
            if (OnBeforeCellEditorOpen != null)
            {
                this.OnBeforeCellEditorOpen(control, cell);
            }
        }

        protected abstract void SetValueToCell(Control control, MatrixCell cell);
        internal abstract bool HasValueChange(Control control, MatrixCell cell);

        protected virtual void BeforeCellValueChanging(bool hasValueChange)
        {
            if (this.OnCellEditorBeforeValueChanging != null)
            {
                this.OnCellEditorBeforeValueChanging(this.control, this.cell, hasValueChange);
            }
        }

        protected void CellValueChanged(bool hasValueChange)
        {
            if (this.OnCellEditorValueChanged != null)
            {
                this.OnCellEditorValueChanged(this.control, this.cell, hasValueChange);
            }
        }

        /// <summary>
        /// With OnlyValueChange true and no difference, nothing is raised. With it false, the
        /// before event gets false and CellValueChanged(false) follows without writing. The check
        /// runs again after the before event, so a handler that alters the control or cell decides
        /// whether SetValueToCell runs.
        /// </summary>
        private void ValueChange(Control control, MatrixCell cell)
        {
            bool hasValueChange = this.HasValueChange(control, cell);
            if (hasValueChange || !this.onlyValueChange)
            {
                this.BeforeCellValueChanging(hasValueChange);
                if (this.HasValueChange(control, cell))
                {
                    this.SetValueToCell(control, cell);
                    this.CellValueChanged(true);
                }
                else
                {
                    this.CellValueChanged(false);
                }
            }
        }

        public virtual void CloseControl()
        {
            if (!inDisposing)
            {
                // Set first so that any handler or focus change that calls back here during
                // closing returns at once.
                inDisposing = true;
                if (this.cell != null)
                {
                    this.ValueChange(this.control, this.cell);
                }
                if (this.control != null)
                {
                    editorVisible = false;

                    // Fresh delegates remove the handlers because delegates on the same instance
                    // and method compare equal. Removing them before the parent is focused keeps
                    // Leave from reaching this editor again.
                    control.KeyUp -= new KeyEventHandler(control_KeyUp);
                    control.Leave -= new EventHandler(control_Leave);
                    if (this.control.Parent != null)
                    {
                        this.control.Parent.Focus();
                        this.control.Parent.Controls.Remove(this.control);
                    }

                    this.control.Dispose();
                    this.control = null;
                }
                this.cell = null;
            }
        }

        #region ApplyDefaultCellViewerResult

        /// <summary>
        /// Lets the cell's own viewer fill a new report grid cell, then forces black text on a
        /// white background whatever colours the viewer chose.
        /// </summary>
        public Look.IPainterApplicable ApplyDefault(MatrixCell cell, PainterOptions options)
        {
            global::MarketManager.Ui.Reporting.ReportGridCell rua = new MarketManager.Ui.Reporting.ReportGridCell();
            cell.CellViewer.ApplyCell(rua, cell, options);
            rua.Foreground = Color.Black;
            rua.Background = Color.White;
            return rua;
        }

        public Look.IPainterApplicable ApplyDefault(MatrixCell cell)
        {
            return this.ApplyDefault(cell, new PainterOptions(PainterFont.Default, PainterColors.Input));
        }
        #endregion

        #endregion

        #region IDispose
        /// <summary>
        /// Closes only when a control is open, so disposing an idle editor does nothing.
        /// </summary>
        public void Dispose()
        {
            if (control != null)
            {
                this.CloseControl();
            }
        }
        #endregion
    }
}
