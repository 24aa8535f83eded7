/*
 * Base for UDF parameter sets, holding the Excel target range; CheckTargetCell flags a result with
 * "Invalid target cell" when no range was parsed.
 */
namespace MarketManager.Ui.Addin.Data.UDF;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;

[ComVisible(false)]
public class Parameter
{
    protected internal Range targetCell;

    public Range TargetCell
    {
        get { return targetCell; }
        set { targetCell = value; }
    }

    public void CheckTargetCell(ref UDFParseResult result)
    {
        if (targetCell == null)
        {
            result.Error = true;
            result.Message = "Invalid target cell";
        }
    }
}
