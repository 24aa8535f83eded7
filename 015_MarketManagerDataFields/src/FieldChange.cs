namespace MarketManager.Data.Fields
{
    /// <summary>
    /// Direction of a value's last change; Undefined is the default value.
    /// </summary>
    public enum FieldChange 
    { 
        Undefined, 
        Down, 
        Neutral, 
        Up,
        Unknown = Undefined,
        None = Undefined,
        // The painters' sample window (018) shows these two; nothing sets them.
        Vuno,
        VunoPositiveQuattroNegative
    }
}
