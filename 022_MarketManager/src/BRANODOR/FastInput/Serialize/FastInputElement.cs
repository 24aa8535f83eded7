/*
 * Carries the fast-input text as the single Key property that XmlSerializer writes and reads, so
 * it can be stored as XML.
 */
using System;
using System.Xml.Serialization;

using MarketManager.Ui;


namespace BRANODOR.FastInput.Serialize
{
    [Serializable()]
    public class FastInputElement : ISerializableProperties
    {
        /// <summary>
        /// This default remains when the parameterless constructor is used and the XML has no Key
        /// element.
        /// </summary>
        private string input = "Eingabe";

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create the element before
        /// it sets Key.
        /// </summary>
        public FastInputElement() { }

        public FastInputElement(string input)
        {
            this.input = input;
        }

        public string Key
        {
            get {return this.input;}
            set {this.input = value;}
        }

        /// <summary>
        /// The input is complete as read.
        /// </summary>
        public void OnDeserializationCompleted()
        {
        }
    }
}
