/*
 * Stores appearance overrides as name-to-value pairs and converts them to and from a small XML
 * text. The string constructor reads each Value element through Parse, RawData writes them back
 * with Format, and TryCopyValueToAppearance applies a stored value to one property of an
 * IAppearance. Only Color, Gradient, FontInfo, Boolean and Int32 values can be read back from the
 * text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Linq;
using System.Xml;

namespace MarketManager.Ui.Look
{
    /// <summary>
    /// The values of an appearance that differ from the theme, by property name, and their text
    /// form (RawData) as it is saved with a window or in the user's defaults.
    /// </summary>
    public class SerializableAppearance
    {
        /// <summary>
        /// Keyed by property name; a repeated name replaces the earlier value.
        /// </summary>
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public SerializableAppearance()
        {
        }

        /// <summary>
        /// Reads the values from their text form; null or empty gives an empty appearance.
        /// </summary>
        public SerializableAppearance(string rawData)
        {
            if (string.IsNullOrEmpty(rawData))
                return;
            var document = new XmlDocument();
            // Malformed text makes LoadXml throw an XmlException, and the root element's name is
            // not checked.
            document.LoadXml(rawData);
            // Only element children count, so whitespace and comments are skipped. A missing Name
            // attribute gives the key "", and a type that Parse does not know makes the whole read
            // fail.
            foreach (XmlElement element in document.DocumentElement.ChildNodes.OfType<XmlElement>())
                this.values[element.GetAttribute("Name")] = Parse(element.GetAttribute("Type"), element.InnerText);
        }

        public bool IsEmpty
        {
            get { return this.values.Count == 0; }
        }

        public void SetValue(string name, object value)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            // Null values are refused, so every stored value has a runtime type for RawData to
            // write.
            if (value == null || !AppearanceManager.IsValidType(value.GetType()))
                throw new ArgumentException("Invalid appearance value for '" + name + "'.");
            this.values[name] = value;
        }

        public bool TryGetValue(string name, out object value)
        {
            return this.values.TryGetValue(name, out value);
        }

        /// <summary>
        /// Sets the property of the appearance when a value of its type is held for it.
        /// </summary>
        public bool TryCopyValueToAppearance(PropertyInfo propertyInfo, ref IAppearance appearance)
        {
            object value;
            // The runtime type must equal the property type exactly; a value of any other type is
            // left alone and false is returned.
            if (this.values.TryGetValue(propertyInfo.Name, out value) && value.GetType() == propertyInfo.PropertyType)
            {
                // Setting through a boxed copy and unboxing it back keeps the change when the
                // appearance is a struct; for a class, the box is the same object.
                object box = appearance;
                propertyInfo.SetValue(box, value, null);
                appearance = (IAppearance)box;
                return true;
            }
            return false;
        }

        public string RawData
        {
            get
            {
                var writer = new StringWriter(CultureInfo.InvariantCulture);
                // Without the XML declaration, the text starts directly with the Appearance
                // element.
                using (var xml = XmlWriter.Create(writer, new XmlWriterSettings { OmitXmlDeclaration = true }))
                {
                    xml.WriteStartElement("Appearance");
                    foreach (var pair in this.values)
                    {
                        xml.WriteStartElement("Value");
                        xml.WriteAttributeString("Name", pair.Key);
                        // The short type name, such as "Boolean" or "Int32", is what Parse
                        // switches on.
                        xml.WriteAttributeString("Type", pair.Value.GetType().Name);
                        xml.WriteString(Format(pair.Value));
                        xml.WriteEndElement();
                    }
                    xml.WriteEndElement();
                }
                return writer.ToString();
            }
        }

        static string Format(object value)
        {
            if (value is Color)
                return ((Color)value).ToArgb().ToString(CultureInfo.InvariantCulture);
            if (value is Gradient)
            {
                var gradient = (Gradient)value;
                // A gradient with colour -65536, type 1 and angle 90 is written as "-65536;1;90".
                return gradient.Color.ToArgb().ToString(CultureInfo.InvariantCulture) + ";" + (int)gradient.Type + ";" + gradient.Angle.ToString(CultureInfo.InvariantCulture);
            }
            if (value is FontInfo)
                return ((FontInfo)value).ToString();
            // Booleans become "True" or "False", and integers plain invariant digits.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        static object Parse(string type, string text)
        {
            // Split for every type but used only by Gradient and FontInfo; too few parts throw
            // IndexOutOfRangeException.
            string[] parts = text.Split(';');
            switch (type)
            {
                case "Color":
                    return Color.FromArgb(int.Parse(text, CultureInfo.InvariantCulture));
                case "Gradient":
                    return new Gradient(Color.FromArgb(int.Parse(parts[0], CultureInfo.InvariantCulture)), (GradientType)int.Parse(parts[1], CultureInfo.InvariantCulture), int.Parse(parts[2], CultureInfo.InvariantCulture));
                case "FontInfo":
                    // Enum.Parse also accepts combined styles such as "Bold, Italic".
                    return new FontInfo(parts[0], float.Parse(parts[1], CultureInfo.InvariantCulture), (FontStyle)Enum.Parse(typeof(FontStyle), parts[2]));
                case "Boolean":
                    return bool.Parse(text);
                case "Int32":
                    return int.Parse(text, CultureInfo.InvariantCulture);
                default:
                    throw new NotSupportedException("Unsupported appearance value type '" + type + "'.");
            }
        }
    }
}
