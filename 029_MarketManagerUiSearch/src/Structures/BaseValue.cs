/*
 * Serializable value object that identifies an underlying by name, WKN, ISIN and an underlying
 * code string. The constructors default any field they are not given to an empty string. IsEmpty
 * and Equals compare all four fields, but IsEmpty treats null and empty the same, while Equals
 * does not.
 */
using System;

namespace MarketManager.Ui.Search.Structures
{
    [Serializable]
    public class BaseValue : IEquatable<BaseValue>
    {
        private string underlyingvwdCode;

        private string name;

        private string wkn;

        private string isin;

        /// <summary>
        /// Empty strings, not nulls, so a new instance reports IsEmpty as true.
        /// </summary>
        public BaseValue()
        {
            name = String.Empty;
            wkn = String.Empty;
            isin = String.Empty;
            underlyingvwdCode = String.Empty;
        }
        /// <summary>
        /// The underlying code is not taken here and stays empty.
        /// </summary>
        public BaseValue(string name, string wkn, string isin)
        {
            this.name = name;
            this.wkn = wkn;
            this.isin = isin;
            underlyingvwdCode = String.Empty;
        }
        /// <summary>
        /// The three shared fields are set first by the chained constructor.
        /// </summary>
        public BaseValue(string name, string wkn, string isin, string underlyingvwdCode)
            : this(name, wkn, isin)
        {
            this.underlyingvwdCode = underlyingvwdCode;
        }

        public string UnderlyingvwdCode
        {
            get
            {
                return this.underlyingvwdCode;
            }
            set
            {
                this.underlyingvwdCode = value;
            }
        }
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
        public string Wkn
        {
            get
            {
                return this.wkn;
            }
            set
            {
                this.wkn = value;
            }
        }
        public string Isin
        {
            get
            {
                return this.isin;
            }
            set
            {
                this.isin = value;
            }
        }

        public bool IsEmpty()
        {
            // True only if all four fields are null or empty.
            return String.IsNullOrEmpty(name) && String.IsNullOrEmpty(wkn) && String.IsNullOrEmpty(isin) && String.IsNullOrEmpty(underlyingvwdCode);
        }

        /// <summary>
        /// other must not be null, because its fields are read directly. The comparison is ordinal,
        /// so a null name and an empty name count as different here.
        /// </summary>
        public bool Equals(BaseValue other)
        {
            return underlyingvwdCode == other.underlyingvwdCode && name == other.name && wkn == other.wkn && isin == other.isin;
        }
    }
}
