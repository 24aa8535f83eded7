// Stand-in for the element kinds of the calendar combo and the month view that the filters look for. They carry no behaviour of their own here.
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

namespace Infragistics.Win.UltraWinSchedule.MonthViewMulti
{
    public class MonthHeaderAreaUIElement : Infragistics.Win.UIElement
    {
        public MonthHeaderAreaUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class DayOfWeekHeaderUIElement : Infragistics.Win.UIElement
    {
        public DayOfWeekHeaderUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class DayUIElement : Infragistics.Win.UIElement
    {
        public DayUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }
}
