// Part of the in-memory Excel (stand-in for Excel): error values, held as Excel hands them over COM
// (an Int32 code), and their texts.
namespace InMemoryExcel
{
    internal static class ExcelErrors
    {
        internal const int Div0 = -2146826281;
        internal const int NA = -2146826246;
        internal const int Name = -2146826259;
        internal const int Ref = -2146826265;
        internal const int Value = -2146826273;

        internal static string Text(int code)
        {
            switch (code)
            {
                case Div0: return "#DIV/0!";
                case NA: return "#N/A";
                case Name: return "#NAME?";
                case Ref: return "#REF!";
                default: return "#VALUE!";
            }
        }
    }
}
