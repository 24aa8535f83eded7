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
        Up
    }
}
