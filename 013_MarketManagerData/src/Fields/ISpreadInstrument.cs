/*
 * A spread leg: its instrument, the field ids for value, date and time, and a validity check.
 */
using System;

namespace MarketManager.Data.Fields
{
    public interface ISpreadInstrument
    {
        String Instrument { get; }

        String ValueFieldId { get; }

        String DateFieldId { get; }

        String TimeFieldId { get; }

        Boolean IsValid { get; }
    }
}
