/*
 * Tree node built from an XML element: the element name becomes Id, and only leaf elements with
 * non-empty text get a Value. Attributes and child nodes are attached afterwards through
 * AddAttribute and AddSubElement, and ToString prints the whole subtree recursively.
 */
using System;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;

namespace MineNex.Objects {
  public class ElementValueObj : ValueObj {

    public Dictionary<ElementAttribute, string> Attributes {
      get { return attributes; } set { attributes = value; }
    }
    public List<ElementValueObj> SubElemente {
      get { return subElemente; } set { subElemente = value; }
    }

    private Dictionary<ElementAttribute, string> attributes = new Dictionary<ElementAttribute, string>();
    private List<ElementValueObj> subElemente = new List<ElementValueObj>();

    public ElementValueObj(XElement element) {
      this.Id = element.Name.ToString();

      // XElement.Value of a parent joins the text of all its descendants, so for <a><b>1</b></a>
      // the node a gets no value and only b gets "1".
      if (element.Elements().Count() == 0 && !string.IsNullOrEmpty(element.Value))
        Value = element.Value.ToString();
    }

    public void AddAttribute(ElementAttribute attribute, string value) {
      // Dictionary.Add throws ArgumentException when the same ElementAttribute instance is added
      // twice.
      attributes.Add(attribute, value);
    }

    public void AddSubElement(ElementValueObj element) {
      subElemente.Add(element);
    }

    /// <summary>
    /// Example: an element price with value 12 and attribute currency=EUR prints
    /// "#price#-12-currency|EUR", with each child on its own following line. Several attributes are
    /// appended with no separator between them.
    /// </summary>
    public override string ToString() {
      string ret = "#" + Id + "#";
      if (Value != null)
        ret += "-" + Value + "-";

      if (attributes != null) {
        foreach (ElementAttribute att in attributes.Keys) {
          ret += att.id + "|" + attributes[att];
        }
      }
      if (subElemente != null) {
        foreach (ElementValueObj obj in subElemente) {
          ret += Environment.NewLine + obj.ToString();
        }
      }

      return ret;
    }
  }
}
