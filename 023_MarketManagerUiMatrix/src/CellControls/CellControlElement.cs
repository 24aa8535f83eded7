/*
 * Describes how one hosted control sits inside a matrix cell: the control itself, its alignment,
 * whether it fills the cell, and its horizontal and vertical margins. CellControlHelper reads
 * these values whenever it sizes and positions the control.
 */
using Raldator.Gdi;
using System.Windows.Forms;

namespace MarketManager.Ui.Matrix.CellControls
{
    public class CellControlElement
    {
        private Control control;
        public Control Control
        {
            get { return control; }
        }

        private TextAlignment controlAlignment = TextAlignment.NearCenter;
        public TextAlignment ControlAlignment
        {
            get { return controlAlignment; }
        }

        private bool stretched = true;
        public bool Stretched
        {
            get { return stretched; }
        }

        /// <summary>
        /// Applied on each side of the cell, so a stretched control loses twice this value from the
        /// cell's height or width.
        /// </summary>
        private int verticalMargin = 0;
        public int VerticalMargin
        {
            get { return verticalMargin; }
            set { verticalMargin = value; }
        }
        private int horizontalMargin = 0;
        public int HorizontalMargin
        {
            get { return horizontalMargin; }
            set { horizontalMargin = value; }
        }

        /// <summary>
        /// Shorthand for a control centered both ways, stretched over the cell, with no margins;
        /// both constructors overwrite the field initializers above.
        /// </summary>
        public CellControlElement(Control control) : this(control, TextAlignment.CenterCenter, true, 0, 0) { }
        public CellControlElement(Control control, TextAlignment controlAlignment, bool stretched, int horizontalMargin, int verticalMargin)
        {
            this.control = control;
            this.controlAlignment = controlAlignment;
            this.stretched = stretched;
            this.horizontalMargin = horizontalMargin;
            this.verticalMargin = verticalMargin;
        }
    }
}
