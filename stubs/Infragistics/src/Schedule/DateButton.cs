// Stand-in for the date buttons of the calendar combo.
namespace Infragistics.Win.UltraWinSchedule.CalendarCombo
{
    public class DateButton
    {
    }
}
