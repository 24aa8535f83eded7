/*
 * Wraps one string key that can be read and written through Key; the parameterless constructor
 * gives it an empty value, and the other stores whatever it is passed.
 */
using System.Xml.Serialization;

namespace BRANODOR.FastInput.Serialize
{
    public class FastInputElement
    {
        private string key;

        public FastInputElement()
        {
            key = "";
        }

        public FastInputElement(string _key)
        {
            key = _key;
        }

        public string Key
        {
            get
            {
                return key;
            }
            set
            {
                key = value;
            }
        }
    }

}
