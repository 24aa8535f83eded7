/*
 * Holds a list of instrument codes as a field value, reachable typed via Instruments or untyped
 * via Value, and calls OnChanged only when an assignment alters the list.
 */
using System;

namespace MarketManager.Data.Fields {
  public class ReutersChainField : Field {
    private string[] instruments;

    public ReutersChainField(FieldMetaData metaData, string instrument) : base(metaData, instrument) {
    }

    public string[] Instruments {
      set {
        bool change = false;

        // Compared by length, then element by element, so an equal copy keeps the old array
        // without notification.
        if (value != null && instruments != null) {
          if (value.Length != instruments.Length) {
            change = true;
          } else {
            for (int i = 0; i < Instruments.Length; i++) {
              if (value[i] != instruments[i]) {
                change = true;

                break;
              }
            }
          }
        } else if (value != null || instruments != null) {
          change = true;
        }

        if (change) {
          instruments = value;

          OnChanged();
        }

        // Set on every assignment, changed or not.
        hasValidValue = instruments != null;
      }

      get {
        return instruments;
      }
    }

    [System.Xml.Serialization.XmlIgnore]
    public override object Value {
      set {
        string[] instruments = null;

        // Anything but a string array, null included, clears the list.
        if (value is string[]) {
          instruments = (string[])value;
        }

        this.Instruments = instruments;
      }

      get {
        return instruments;
      }
    }

    public override String ToString() {
      if (instruments != null) {
        return String.Join(", ", instruments);
      } else {
        return string.Empty;
      }
    }
  }
}
