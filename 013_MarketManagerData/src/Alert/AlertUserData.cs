/*
 * Holds one user's alert contact data: an id, three e-mail strings, an SMS string and a language
 * choice. Depending on the constructor, the language is kept either as a German/English flag pair
 * or as a free language string. Equals compares the stored values field by field.
 */
using System;

namespace MarketManager.Data.Alert
{
    public class AlertUserData
    {
        private string id;
        private string email1;
        private string email2;
        private string email3;
        private string sms;
        private bool german;
        private bool english;
        /// <summary>
        /// Starts as "" so that the default and bool constructors still leave a non-null value,
        /// which Equals relies on when it calls language.Equals.
        /// </summary>
        private string language = "";

        public string Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public string Email1
        {
            get { return this.email1; }
            set { this.email1 = value; }
        }

        public string Email2
        {
            get { return this.email2; }
            set { this.email2 = value; }
        }

        public string Email3
        {
            get { return this.email3; }
            set { this.email3 = value; }
        }

        public string Sms
        {
            get { return this.sms; }
            set { this.sms = value; }
        }

        public bool German
        {
            get { return this.german; }
            set { this.german = value; }
        }

        public bool English
        {
            get { return this.english; }
            set { this.english = value; }
        }

        public string Language
        {
            get { return this.language; }
            set { this.language = value; }
        }

        /// <summary>
        /// Chains to the bool constructor with empty strings and German true, so English ends up
        /// false and Language stays "".
        /// </summary>
        public AlertUserData()
            : this("", "", "", "", "", true)
        {
        }

        /// <summary>
        /// English is set as the inverse of German. Language keeps its "" initializer.
        /// </summary>
        public AlertUserData(string _userId, string _email1, string _email2, string _email3, string _sms, bool _german)
        {
            this.id = _userId;
            this.email1 = _email1;
            this.email2 = _email2;
            this.email3 = _email3;
            this.sms = _sms;
            this.german = _german;
            this.english = !_german;
        }

        /// <summary>
        /// German and English stay at their default false here; only Language records the choice.
        /// </summary>
        public AlertUserData(string _userId, string _email1, string _email2, string _email3, string _sms, string _language)
        {
            this.id = _userId;
            this.email1 = _email1;
            this.email2 = _email2;
            this.email3 = _email3;
            this.sms = _sms;
            this.language = _language;
        }

        /// <summary>
        /// This overload takes AlertUserData, so calls typed as object still use reference
        /// equality. It compares the ids, the three e-mails, Sms, German and Language with ordinal
        /// string Equals, and English is not compared. userData and this instance's strings must be
        /// non-null, because Equals is called on them directly.
        /// </summary>
        public bool Equals(AlertUserData userData)
        {
            bool result = false;
            if (this.id.Equals(userData.Id)
                && this.email1.Equals(userData.Email1)
                && this.email2.Equals(userData.Email2)
                && this.email3.Equals(userData.Email3)
                && this.sms.Equals(userData.Sms)
                && this.german == userData.German
                && this.language.Equals(userData.language))
            {
                result = true;
            }
            return result;
        }
    }
}
