// Stand-in for the element kinds of the calendar combo that the filters look for. They carry no behaviour of their own here.
namespace Infragistics.Win.UltraWinSchedule.CalendarCombo
{
    public class UltraCalendarComboUIElement : Infragistics.Win.UIElement
    {
        public UltraCalendarComboUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }
}
