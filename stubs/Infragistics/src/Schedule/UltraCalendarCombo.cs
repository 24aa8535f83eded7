// Stand-in for the calendar controls of Infragistics.Win.UltraWinSchedule.
namespace Infragistics.Win.UltraWinSchedule
{
    public class UltraCalendarCombo : UltraControlBase
    {
    }

    public class UltraMonthViewMulti : UltraControlBase
    {
    }
}
