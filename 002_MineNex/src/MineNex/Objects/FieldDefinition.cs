/*
 * Describes one field through public fields: its id and name, path, element kind, value type,
 * conversion, flags, attribute names and nested subElements. ToString gives a one-line summary
 * that leaves out empty strings and false flags.
 */
using System;
using System.Collections.Generic;

namespace MineNex.Objects {
  public class FieldDefinition {
    public string fieldId;
    public string fieldName;
    public string path;
    public ElementValueType valuetype;
    public ElementType type;
    public String valueAttribute;
    public String convert;
    public bool concat;
    public bool ignore;
    public bool selectable;
    public String additionalInfo;
    public List<String> attributes;
    public List<FieldDefinition> subElements;

    /// <summary>
    /// type, valuetype, additionalInfo, convert and valueAttribute must all be non-null, or this
    /// method throws NullReferenceException. subElements are not printed.
    /// </summary>
    public override string ToString() {
      string ret = "FieldId: " + fieldId + ", Path: " + path + ", FieldName: " + fieldName;

      ret += !type.id.Equals("") ? ", Type: " + type.id : "";
      ret += !valuetype.id.Equals("") ? ", ValueType: " + valuetype.id : "";
      ret += !additionalInfo.Equals("") ? ", AdditionalInfo: " + additionalInfo : "";
      ret += this.selectable ? ", Selectable: " + this.selectable.ToString() : "";
      ret += !convert.Equals("") ? ", Convert: " + convert : "";
      ret += this.concat ? ", Concat: " + this.concat.ToString() : "";
      ret += this.ignore ? ", Ignore: " + this.ignore.ToString() : "";
      ret += !valueAttribute.Equals("") ? ", ValueAttribute: " + valueAttribute : "";
      
      // Each name is followed by "#", so the list ["a","b"] prints as "a#b#".
      if (attributes != null)
      {
        ret += ", Attributes: ";
        foreach(String att in attributes)
        {
          ret += att + "#";
        }
      }

      return ret;
    }
  }
}
