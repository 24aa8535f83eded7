// Stand-in for the enumerations of Infragistics.Win.Misc that the windows set.
namespace Infragistics.Win.Misc
{
    public enum GroupBoxBorderStyle { Default, RectangularSolid, Header, HeaderLine, Heading, RoundedSoft, RoundedSoftBorders, HeaderOnly, RectangularRaised }

    public enum GroupBoxViewStyle { Default, Standard, Office2003, Office2007, SystemManaged }

    public enum GroupBoxCaptionAlignment { Default, Far, LeftInsideContentAreaLeft }

    public enum GroupBoxExpansionIndicator { Default, Near, CheckBox, ArrowWithText }

    public enum CollapseUIType { Default, None, ShowPanel, ShowExpansionIndicator }
}
