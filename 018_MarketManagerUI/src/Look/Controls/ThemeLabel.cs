/*
 * A label carrying two theme flags, bold and enlarged, which are only stored here.
 */
using System.ComponentModel;
using Infragistics.Win;
using Infragistics.Win.Misc;
using System.Windows.Forms;


namespace MarketManager.Ui.Look.Controls
{
    public class ThemeLabel : UltraLabel
    {
        private bool isBold = false;
        private bool isEnlarged = false;

        public ThemeLabel()
            : base()
        {
        }

        /// <summary>
        /// Hidden from the property grid and never written to designer code, so it is only set at
        /// run time.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsBold
        {
            get { return this.isBold; }
            set { this.isBold = value; }
        }

        /// <summary>
        /// DefaultValue(false) keeps the designer from serializing the unchanged default.
        /// </summary>
        [DefaultValue(false)]
        public bool IsEnlarged
        {
            get { return isEnlarged; }
            set { isEnlarged = value; }
        }
    }
}
