// Stand-in for Infragistics.Win.Office2007ColorTable: the colour scheme the library's controls use
// in their Office 2007 look (kept only; the stand-in's controls draw with the WinForms colours).
namespace Infragistics.Win
{
    public static class Office2007ColorTable
    {
        public static Office2007ColorScheme ColorScheme { get; set; }
    }
}
