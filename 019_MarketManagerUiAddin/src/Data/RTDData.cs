/*
 * Holds the state of one real-time data topic: the ids it was created with, the instrument and
 * field it tracks, its latest value and a changed flag. The value lives in either content or
 * doubleContent, and whichever setter ran last decides IsNumeric, so readers must check IsNumeric
 * before choosing Content or DoubleContent.
 */
namespace MarketManager.Ui.Addin.Data;
using System.Runtime.InteropServices;

[ComVisible(false)]
public class RTDData
{
    private int topicID;
    private string instrument;
    private string fieldID;
    private string excelID;
    /// <summary>
    /// volatile makes writes to this flag and to content visible to reads on other threads without
    /// a lock.
    /// </summary>
    private volatile bool hasChanged;
    private volatile string content = "no data";
    /// <summary>
    /// NaN until DoubleContent is set; content likewise starts as "no data".
    /// </summary>
    private double doubleContent = double.NaN;
    private bool isNumeric = false;
    private int m_updateFrequency;

    public RTDData()
    {
    }

    public RTDData(string _excelId, int topicId, string instrument, string fieldId, int updateFrequency)
    {
        this.topicID = topicId;
        this.instrument = instrument;
        this.fieldID = fieldId;
        excelID = _excelId;
        this.m_updateFrequency = updateFrequency;
    }

    public bool IsNumeric { get { return this.isNumeric; } }
    public string ExcelId { get { return this.excelID; } }

    public static string BuildKey(string instrument, string fieldID)
    {
        // Same format as Key, so BuildKey("ABC", "BID") gives "ABC-BID" without needing an
        // instance.
        return instrument + "-" + fieldID;
    }

    public string Key { get { return this.instrument + "-" + fieldID; } }

    public int TopicId
    {
        get { return this.topicID; }
        set { this.topicID = value; }
    }

    public string Instrument
    {
        get { return this.instrument; }
        set { this.instrument = value; }
    }

    public string FieldId
    {
        get { return this.fieldID; }
        set { this.fieldID = value; }
    }

    public string Content
    {
        get { return this.content; }
        set { this.isNumeric = false; this.content = value; }
    }

    public double DoubleContent
    {
        get { return this.doubleContent; }
        set { this.isNumeric = true; this.doubleContent = value; }
    }

    public bool HasChanged
    {
        get { return hasChanged; }
        set { this.hasChanged = value; }
    }

    public int Delay
    {
        get { return this.m_updateFrequency; }
        set { this.m_updateFrequency = value; }
    }

}
