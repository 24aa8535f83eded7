/*
 * Identifies a market field by the pair of instrument and field id, so equal pairs act as one key
 * in hashing and comparisons. It is built from raw strings, from a Field, or from an instrument
 * plus FieldMetaData. It also orders itself against a Field.
 */
using System;
using System.Xml.Schema;

namespace MarketManager.Data.Fields
{
    public class FieldObject
    {
        
       private string instrument;

        public string Instrument
        {
            get
            {
                return instrument;
            }
        }

        private string fieldId;

        public string FieldId
        {
            get
            {
                return fieldId;
            }
        }

        public FieldObject(string instrument, string fieldId)
        {
            this.instrument = instrument;
            this.fieldId = fieldId;
        }


        /// <summary>
        /// A null field gives empty strings for both parts.
        /// </summary>
        public FieldObject(Field field)
        {
            if (field != null)
            {
                instrument = field.Instrument;
                fieldId = field.MetaData.Id;
            }
            else
            {
                instrument = "";
                fieldId = "";
            }
        }

        /// <summary>
        /// When the metadata is null, the passed instrument is dropped too, so both parts become
        /// empty.
        /// </summary>
        public FieldObject(string instrument, FieldMetaData fieldMetaData)
        {
            if (fieldMetaData != null)
            {
                this.instrument = instrument;
                fieldId = fieldMetaData.Id;
            }
            else
            {
                this.instrument = "";
                fieldId = "";
            }
        }

        /// <summary>
        /// Orders by instrument first and uses field id only when the instruments match. A null
        /// field returns 1.
        /// </summary>
        public int CompareTo(Field field)
        {
            if (field != null)
            {
                return instrument == field.Instrument ? fieldId.CompareTo(field.MetaData.Id) : instrument.CompareTo(field.Instrument);
            }
            return 1;
        }


        public override int GetHashCode()
        {
            // Hashes the joined text, so "AB"+"C" and "A"+"BC" share a hash, while Equals still
            // tells them apart.
            return (instrument+fieldId).GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is FieldObject)
            {
                FieldObject field = (FieldObject)obj;
                return instrument == field.instrument && fieldId == field.fieldId;
            }
            return false;
        } 

        public static bool operator ==(FieldObject f1, FieldObject f2)
        {
            // Handles a left-hand null without calling Equals. A right-hand null reaches Equals,
            // whose type check returns false.
            if (ReferenceEquals(f1, null))
            {
                return ReferenceEquals(f2, null);
            }
            return f1.Equals(f2);
        }

        public static bool operator !=(FieldObject f1, FieldObject f2)
        {
            return !(f1 == f2);
        }
    }
}
