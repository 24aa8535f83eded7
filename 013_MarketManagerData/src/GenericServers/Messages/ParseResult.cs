using System;
using System.Collections.Generic;
using MarketManager.Core;
using GALSATO.MarketServer.Subscriber;

namespace MarketManager.Data.GenericServers.Messages
{
    /// <summary>
    /// Typed field values of one parsed binary message, grouped by value type. Lookup is by field
    /// id within each type list.
    /// </summary>
    public class ParseResult
    {

        /// <summary>
        /// MessageType
        /// </summary>
        private BinaryMessageType messageType;

        /// <summary>
        /// MessageSubType
        /// </summary>
        private uint messageSubType;

        /// <summary>
        /// List of doubleValues
        /// </summary>
        internal protected List<BinaryField<double>> doubleList;

        /// <summary>
        /// List of longTypeFields
        /// </summary>
        internal protected List<BinaryField<long>> longList;

        /// <summary>
        /// List of StringTypeFields
        /// </summary>
        internal protected List<BinaryField<string>> stringList;



        /// <summary>
        /// List of DateTimeFields
        /// </summary>
        private List<BinaryField<DateTime>> dateTimeList;

        public BinaryMessageType MessageType
        {
            get { return messageType; }
            set { messageType = value; }
        }

        public uint MessageSubType
        {
            get { return messageSubType; }
            set { messageSubType = value; }
        }

        public List<BinaryField<double>> DoubleList
        {
            get { return doubleList; }
        }

        public List<BinaryField<long>> LongList
        {
            get { return longList; }
        }

        public List<BinaryField<string>> StringList
        {
            get { return stringList; }
        }

        public List<BinaryField<DateTime>> DateTimeList
        {
            get { return dateTimeList; }
        }

        /// <summary>
        /// Creates a parse result
        /// </summary>
        public ParseResult()
        {
            this.doubleList = new List<BinaryField<double>>();
            this.longList = new List<BinaryField<long>>();
            this.stringList = new List<BinaryField<string>>();
            this.dateTimeList = new List<BinaryField<DateTime>>();
        }

        /// <summary>
        /// returns a LongField for a FieldId, if no field for a
        /// fieldId is found FieldType.Empty is returned
        /// </summary>
        /// <param name="fieldId">fieldId of requested UInt32 fiel</param>
        /// <returns>requested field</returns>
        public BinaryField<long> GetLongField(uint fieldId)
        {
            BinaryField<long> binaryField = BinaryField<long>.Empty;

            foreach (BinaryField<long> binaryField1 in longList)
            {
                if (binaryField1.FieldID == fieldId)
                {
                    binaryField = binaryField1;
                    break;
                }
            }

            return binaryField;
        }

        /// <summary>
        /// returns a DoubleField for a FieldId, if no field for a
        /// fieldId is found FieldType.Empty is returned
        /// </summary>
        /// <param name="fieldId">fieldId of requested double fiel</param>
        /// <returns>requested field</returns>
        public BinaryField<double> GetDoubleField(uint fieldId)
        {
            BinaryField<double> doubleField = BinaryField<double>.Empty;

            foreach (BinaryField<double> doubleField1 in doubleList)
            {
                if (doubleField1.FieldID == fieldId)
                {
                    doubleField = doubleField1;
                    break;
                }
            }

            return doubleField;
        }

        /// <summary>
        /// returns a DateTimeField for a FieldId, if no field for a
        /// fieldId is found FieldType.Empty is returned
        /// </summary>
        /// <param name="fieldId">fieldId of requested DeteTimeField</param>
        /// <returns>requested field</returns>
        public BinaryField<DateTime> GetDateTimeField(uint fieldId)
        {
            BinaryField<DateTime> binaryField = BinaryField<DateTime>.Empty;

            foreach (BinaryField<DateTime> binaryField1 in dateTimeList)
            {
                if (binaryField1.FieldID == fieldId)
                {
                    binaryField = binaryField1;
                    break;
                }
            }

            return binaryField;
        }

        /// <summary>
        /// returns a string field for a FieldId, if no field for a
        /// fieldId is found FieldType.Empty is returned
        /// </summary>
        /// <param name="fieldId">fieldId of requested string field</param>
        /// <returns>requested field</returns>
        public BinaryField<string> GetStringField(uint fieldId)
        {
            BinaryField<string> binaryField = BinaryField<string>.Empty;

            foreach (BinaryField<string> binaryField1 in stringList)
            {
                if (binaryField1.FieldID == fieldId)
                {
                    binaryField = binaryField1;
                    break;
                }
            }

            return binaryField;
        }

        /// <summary>
        /// Converts the field to a value pair. Value is assigned only when the field is valid,
        /// otherwise the pair keeps its default Value.
        /// </summary>
        public LongValue GetLongValue(uint fieldId)
        {
            LongValue pair = new LongValue();

            BinaryField<long> binaryField = this.GetLongField(fieldId);

            pair.IsValid = binaryField.IsValid;
            if (binaryField.IsValid)
            {
                pair.Value = binaryField.Value;
            }

            return pair;
        }

        /// <summary>
        /// Same as GetLongValue: when the field is missing, IsValid is false and Value is left at
        /// its default.
        /// </summary>
        public DateTimeValue GetDateTimeValue(uint fieldId)
        {
            DateTimeValue pair = new DateTimeValue();

            BinaryField<DateTime> binaryField = this.GetDateTimeField(fieldId);

            pair.IsValid = binaryField.IsValid;
            if (binaryField.IsValid)
            {
                pair.Value = binaryField.Value;
            }

            return pair;
        }

        /// <summary>
        /// Same as GetLongValue: when the field is missing, IsValid is false and Value is left at
        /// its default.
        /// </summary>
        public DoubleValue GetDoubleValue(uint fieldId)
        {
            DoubleValue pair = new DoubleValue();

            BinaryField<double> binaryField = this.GetDoubleField(fieldId);

            pair.IsValid = binaryField.IsValid;
            if (binaryField.IsValid)
            {
                pair.Value = binaryField.Value;
            }

            return pair;
        }

        /// <summary>
        /// Same as GetLongValue: when the field is missing, IsValid is false and Value is left at
        /// its default.
        /// </summary>
        public StringValue GetStringValue(uint fieldId)
        {
            StringValue pair = new StringValue();

            BinaryField<string> binaryField = this.GetStringField(fieldId);

            pair.IsValid = binaryField.IsValid;
            if (binaryField.IsValid)
            {
                pair.Value = binaryField.Value;
            }

            return pair;
        }

    }


}
