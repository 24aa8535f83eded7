/*
 * Carries a parse outcome: an error flag, false through the parameterless constructor, and a
 * message that stays null unless set.
 */
namespace MarketManager.Ui.Addin.Data.UDF;
using System.Runtime.InteropServices;

[ComVisible(false)]
public class UDFParseResult
{
    private bool m_error;
    private string m_message;

    public bool Error 
    {
        get { return m_error; }
        set { m_error = value; }
    }

    public string Message 
    {
        get { return m_message; }
        set { m_message = value; }
    }

    public UDFParseResult() : this(false)
    {
    }

    public UDFParseResult(bool error)
    {
        m_error = error;
    }
}
