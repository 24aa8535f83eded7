/*
 * Holds two arrays side by side, Value2 and Formula, with no checks linking their shapes or
 * contents.
 */
namespace MarketManager.Ui.Addin.Data;
using System;

public class Value2FormulaArray
{
    private Array m_value2;
    private Array m_formula;

    public Array Value2
    {
        get { return m_value2; }
        set { m_value2 = value; }
    }
    public Array Formula
    {
        get { return m_formula; }
        set { m_formula = value; }
    }
}
