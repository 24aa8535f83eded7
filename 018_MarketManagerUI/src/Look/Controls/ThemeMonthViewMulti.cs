/*
 * Infragistics multi-month calendar view that only adds an IsError flag, kept in a plain field
 * that starts false and is read and written unchanged.
 */
using System.Windows.Forms;
namespace MarketManager.Ui.Look.Controls
{
    public class ThemeMonthViewMulti : Infragistics.Win.UltraWinSchedule.UltraMonthViewMulti, IError
    {
        private bool isError = false;
        public ThemeMonthViewMulti()
        {
        }
        public bool IsError
        {
            get
            {
                return isError;
            }
            set
            {
                isError = value;
            }
        }
    }
}
