/*
 * An Infragistics label that also carries a FieldChange value through IAbsolute. The value starts
 * as Neutral and is only stored and returned here; nothing in this class uses it to change
 * drawing.
 */
namespace MarketManager.Ui.Look.Controls
{
    #region Directives

using System.Windows.Forms;
using MarketManager.Data.Fields;
    
    #endregion

    public class AbsoluteColorLabel : Infragistics.Win.Misc.UltraLabel, IAbsolute
    {
        FieldChange absoluteValue = FieldChange.Neutral;
        public AbsoluteColorLabel() :
            base()
        {
        }


        public FieldChange AbsoluteValue
        {
            get
            {
                return this.absoluteValue;
            }

            set
            {
                this.absoluteValue = value;
            }
        }
    }
}
