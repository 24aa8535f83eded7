/*
 * Type-safe enumeration that maps a value-type name to its CLR Type through five shared static
 * instances. UNKNOWN carries a null ValueType, so callers must check for null before using it. The
 * id and ValueType setters are public and change the shared instance for every user.
 */
using System;

namespace MineNex.Objects {
  public sealed class ElementValueType {
    private string _id;
    private Type valueType;

    public static readonly ElementValueType DATE = new ElementValueType("date", typeof(DateTime));
    public static readonly ElementValueType STRING = new ElementValueType("string", typeof(String));
    public static readonly ElementValueType DOUBLE = new ElementValueType("double", typeof(Double));
    public static readonly ElementValueType INT = new ElementValueType("int", typeof(Int32));
    public static readonly ElementValueType UNKNOWN = new ElementValueType("unknown", null);

    public string id { get { return _id; } set { _id = value; } }
    public Type ValueType { get { return valueType; } set { valueType = value; } }

    private ElementValueType(string key, Type valueType) {
      this.id = key;
      this.valueType = valueType;
    }

    /// <summary>
    /// Matching is exact and case-sensitive, so "Double", null or unlisted names all return
    /// UNKNOWN.
    /// </summary>
    public static ElementValueType GetFromString(string elementValueTypeString) {
      switch (elementValueTypeString) {
        case "string":
          return STRING;
        case "double":
          return DOUBLE;
        case "int":
          return INT;
        case "date":
          return DATE;
        default:
          return UNKNOWN;
      }
    }
  }
}
