/*
 * Holds the settings of one column offered in the View Designer: the metadata field, a format
 * specifier, an instrument index, a data type, a sort flag, a custom title and an in-use flag. The
 * overloaded constructors chain down to the (metadataFieldId, formatSpecifier) constructor, and
 * each layer then overrides one default. All settings except the in-use flag stay writable through
 * properties.
 */
namespace MarketManager.Ui.Quotelist.Options
{
    using System;

    /// <summary>
    /// This is the class to store column's settings to be shwn in View Desiger
    /// </summary>
    public class FieldMetadataColumnInfo
    {
        #region Private instance fields

        private string metadataFieldId;

        private string formatSpecifier;

        /// <summary>
        /// Stays -1 unless an index-taking constructor or the InstrumentIndex setter assigns it.
        /// </summary>
        private int instrumentIndex = -1;

        /// <summary>
        /// No constructor sets this, so it is null until DataType is assigned.
        /// </summary>
        private Type dataType;

        /// <summary>
        /// Starts false and changes only through MarkAsUsed and UnMarkAsUsed, because IsBeingUsed
        /// has no setter.
        /// </summary>
        private bool isBeingUsed;

        private bool canBeSorted = true;

        // Column customizaions
        private string title = string.Empty;
        #endregion

        #region Constructors

        /// <summary>
        /// Runs the base constructor first, then sets the index. For example, new
        /// FieldMetadataColumnInfo("X", 2, false, "T") goes through 48, 42, 37, 31 and then 54,
        /// which gives id "X" and format "". Unwinding sets index 2, then canBeSorted false, then
        /// title "T".
        /// </summary>
        public FieldMetadataColumnInfo(string metadataFieldId, string formatSpecifier, int instrumentIndex)
            : this(metadataFieldId, formatSpecifier)
        {
            this.instrumentIndex = instrumentIndex;
        }

        /// <summary>
        /// Passes string.Empty as the format, so columns built by this overload or its callers
        /// never start with a null FormatSpecifier.
        /// </summary>
        public FieldMetadataColumnInfo(string metadataFieldId, int instrumentIndex)
            : this(metadataFieldId, string.Empty, instrumentIndex)
        {
        }

        public FieldMetadataColumnInfo(string metadataFieldId, int instrumentIndex, bool canBeSorted)
            : this(metadataFieldId, instrumentIndex)
        {
            this.canBeSorted = canBeSorted;
        }

        public FieldMetadataColumnInfo(string metadataFieldId, int instrumentIndex, bool canBeSorted, string title)
            : this(metadataFieldId, instrumentIndex, canBeSorted)
        {
            this.title = title;
        }

        /// <summary>
        /// Every other constructor ends here; used alone, it leaves instrumentIndex at -1,
        /// canBeSorted true and title empty.
        /// </summary>
        public FieldMetadataColumnInfo(string metadataFieldId, string formatSpecifier)
        {
            this.metadataFieldId = metadataFieldId;
            this.formatSpecifier = formatSpecifier;
        }
        #endregion

        #region Public instance properties

        public string MetadataFieldId
        {
            get
            {
                return this.metadataFieldId;
            }
            set
            {
                this.metadataFieldId = value;
            }
        }

        // Custom Column Title
        public string Title
        {
            get 
            {
                return this.title;
            }
            set 
            {
                this.title = value;
            }
        }

        public string FormatSpecifier
        {
            get
            {
                return this.formatSpecifier;
            }
            set
            {
                this.formatSpecifier = value;
            }
        }

        public int InstrumentIndex
        {
            get
            {
                return this.instrumentIndex;
            }
            set
            {
                this.instrumentIndex = value;
            }
        }

        public Type DataType
        {
            get
            {
                return this.dataType;
            }
            set
            {
                this.dataType = value;
            }
        }

        public bool CanBeSorted
        {
            get
            {
                return this.canBeSorted;
            }
            set
            {
                this.canBeSorted = value;
            }
        }

        public bool IsBeingUsed
        {
            get { return this.isBeingUsed; }
            
        }
        #endregion
        #region Public instance methods

        /// <summary>
        /// The flag is a plain bool, not a count, so marking twice and unmarking once leaves it
        /// false.
        /// </summary>
        public void MarkAsUsed()
        {
            this.isBeingUsed = true;
        }

        public void UnMarkAsUsed()
        {
            this.isBeingUsed = false;
        }

        #endregion

    }
}
