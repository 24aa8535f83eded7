/*
 * Mutable holder for an attribute's id, type and description, used as a dictionary key in
 * ElementValueObj.
 */
using System;

namespace MineNex.Objects
{
  public sealed class ElementAttribute
  {
    private string _id;
    private string desctiption;
    private string _type;

    public string id
    {
      get { return _id; }
      set { _id = value; }
    }

    public string Desctiption
    {
      get { return desctiption; }
      set { desctiption = value; }
    }
    public string type
    {
      get { return _type; }
      set { _type = value; }
    }

    public ElementAttribute()
    {
    }

    /// <summary>
    /// The key becomes the id, and the description stays null until it is set.
    /// </summary>
    public ElementAttribute(string key, string type)
    {
      this.id = key;
      this.type = type;
    }

    public override string ToString()
    {
      // A null description is printed as an empty string, for example "Attribute : unit, Type:
      // string, Description: ".
      return "Attribute : " + this.id + ", Type: " + this.type + ", Description: " + this.desctiption;
    }
  }
}
