using System;

namespace MarketManager.Ui.Matrix
{
    /// <summary>
    /// Expected type of the value held in a column's cells.
    /// </summary>
    public enum ValueFieldType
    {
        /// <summary>
        /// no value for any type is given
        /// </summary>
        Object = 0,
        /// <summary>
        /// room for string values
        /// </summary>
        String = 1,
        /// <summary>
        /// intergervalues expected
        /// </summary>
        Int = 2,
        /// <summary>
        /// double values expected
        /// </summary>
        Double = 3,
        /// <summary>
        /// datevalues 
        /// </summary>
        Date = 4,
        /// <summary>
        /// timevalues
        /// </summary>
        Time = 5,
        /// <summary>
        /// datetimevalues
        /// </summary>
        DateTime = 6
    }
}
