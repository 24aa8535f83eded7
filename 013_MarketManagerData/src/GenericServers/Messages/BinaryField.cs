/*
 * Immutable typed field from a binary message, holding a type tag, an ID and a value. IsValid only
 * tests the value for null, so for a value type such as double even Empty counts as valid.
 */
namespace MarketManager.Data.GenericServers.Messages
{
    public class BinaryField<T>
    {
        public readonly FieldType FieldType;
        public readonly uint FieldID;
        public readonly T Value;

        public BinaryField(FieldType fieldType, uint fieldID, T value)
        {
            this.FieldType = fieldType;
            this.FieldID = fieldID;
            this.Value = value;
        }

        public static BinaryField<T> Empty
        {
            get { return new BinaryField<T>(FieldType.Undefined, 0, default(T)); }
        }

        public bool IsValid
        {
            get { return !Equals(Value, null); }
        }
    }
}
