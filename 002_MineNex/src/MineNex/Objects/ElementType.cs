/*
 * Type-safe enumeration of element kinds: the private constructor limits instances to the nine
 * static fields, each pairing a lowercase id with a description, which is empty for several of
 * them. Because each kind is a single shared instance, kinds can be compared by reference.
 * GetFromString turns a text id back into its instance. The id and Description setters are public,
 * so assigning to them changes the shared instance for every user.
 */
namespace MineNex.Objects {
  public sealed class ElementType {
    private string _id;
    private string description;

    public static readonly ElementType SIMPLEVALUE = new ElementType("simplevalue", "Einfacher Wert");
    public static readonly ElementType ATTRIBUTVALUE = new ElementType("attributvalue", "");
    public static readonly ElementType YEARVALUE = new ElementType("yearvalue", "Jahreswert");
    public static readonly ElementType SEGMENTVALUE = new ElementType("segmentvalue", "Segmentwert");
    public static readonly ElementType DOWNLOAD = new ElementType("download", "");
    public static readonly ElementType EVENTVALUE = new ElementType("eventvalue", "");
    public static readonly ElementType LISTOFDOUBLE = new ElementType("listofdouble", "");
    public static readonly ElementType LISTOFSTRING = new ElementType("listofstring", "");
    public static readonly ElementType UNKNOWN = new ElementType("unknown", "unbekannter Elementtyp");

    public string id { get { return _id; } set { _id = value; } }
    public string Description { get { return description; } set { description = value; } }

    private ElementType(string key, string description) {
      this.id = key;
      this.description = description;
    }

    /// <summary>
    /// Matching is exact and case-sensitive, so "SimpleValue", null or any unlisted text returns
    /// UNKNOWN; "unknown" itself has no case and reaches UNKNOWN through default.
    /// </summary>
    public static ElementType GetFromString(string elementTypeString) {
      switch (elementTypeString) {
        case "simplevalue":
          return SIMPLEVALUE;
        case "attributvalue":
          return ATTRIBUTVALUE;
        case "yearvalue":
          return YEARVALUE;
        case "segmentvalue":
          return SEGMENTVALUE;
        case "eventvalue":
          return EVENTVALUE;
        case "listofdouble":
          return LISTOFDOUBLE;
        case "listofstring":
          return LISTOFSTRING;
        case "download":
          return DOWNLOAD;
        default:
          return UNKNOWN;
      }
    }
  }
}
