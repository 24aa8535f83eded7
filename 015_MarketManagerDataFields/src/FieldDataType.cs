/*
 * Names the kinds of value a field can hold, from untyped Object to Boolean.
 */
using System;

namespace MarketManager.Data.Fields
{
    public enum FieldDataType
    {
        Object,
        String,
        Int,
        Double,
        Date,
        Time,
        StringList,
        Boolean,
    }
}
