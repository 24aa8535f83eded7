/*
 * Holds one economic calendar event's descriptive fields as plain strings: the constructor stores
 * all six, and each read-only property hands its field back unchanged, since no member shown
 * alters them after construction.
 */
namespace MarketManager.Data.Web.XmlInterface
{
    public class EconoDayEventMetadata
    {
        private string code;
        private string name;
        private string countryId;
        private string frequency;
        private string definition;
        private string description;

        /// <summary>
        /// Each argument is stored exactly as passed, with no null, empty or format checks, so any
        /// property may return null or an empty string.
        /// </summary>
        public EconoDayEventMetadata(string code, string name, string countryId, string frequency, string definition, string description)
        {
            this.code = code;
            this.name = name;
            this.countryId = countryId;
            this.frequency = frequency;
            this.definition = definition;
            this.description = description;
        }

        public string Code
        {
            get { return code; }
        }

        public string Name
        {
            get { return name; }
        }

        public string CountryId
        {
            get { return countryId; }
        }

        public string Frequency
        {
            get { return frequency; }
        }

        public string Definition
        {
            get { return definition; }
        }

        public string Description
        {
            get { return description; }
        }
    }
}
