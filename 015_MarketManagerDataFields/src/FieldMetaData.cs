/*
 * Holds the descriptive record for one data field: its id, optional provider id, name, acronym,
 * description, data type and whether users may see or edit it. The shorter constructors all chain
 * into the eight-argument one, filling providerId with null and the flags with visible true,
 * editable false when they are omitted. After construction only ProviderId can change, through a
 * setter reachable inside this assembly. Subclasses may override IsDynamic and IdPrefix, which
 * here report false and an empty prefix.
 */
namespace MarketManager.Data.Fields
{
    using System;

    /// <summary>
    /// Serialization covers these private fields, so renaming or retyping one changes the
    /// serialized shape of every instance.
    /// </summary>
    [Serializable]
    public class FieldMetaData
    {
        private string id;
        private string name;
        private string description;
        private string ddeAcronym;
        private FieldDataType dataType;
        private bool visibleToUser;
        private bool editableByUser;
        /// <summary>
        /// Remains null when an instance is built through either constructor that takes no
        /// providerId.
        /// </summary>
        private string providerId = null;


        public FieldMetaData(string id, string providerId, string name, string ddeAcronym, string description, FieldDataType dataType, bool visibleToUser, bool editableByUser)
        {
            this.id = id;
            this.providerId = providerId;
            this.name = name;
            this.ddeAcronym = ddeAcronym;
            this.description = description;
            this.dataType = dataType;
            this.visibleToUser = visibleToUser;
            this.editableByUser = editableByUser;
        }

        /// <summary>
        /// Takes ddeAcronym before description, like the full constructor; both are strings, so
        /// swapping them at a call site still compiles.
        /// </summary>
        public FieldMetaData(string id, string name, string ddeAcronym, string description, FieldDataType dataType, bool visibleToUser, bool editableByUser)
            : this(id, null, name, ddeAcronym, description, dataType, visibleToUser, editableByUser)
        {
        }

        public FieldMetaData(string id, string providerId, string name, string ddeAcronym, string description, FieldDataType dataType)
            : this(id, providerId, name, ddeAcronym, description, dataType, true, false)
        {
        }

        /// <summary>
        /// Goes through the seven-argument constructor, so providerId ends null, visibleToUser true
        /// and editableByUser false.
        /// </summary>
        public FieldMetaData(string id, string name, string ddeAcronym, string description, FieldDataType dataType)
            : this(id, name, ddeAcronym, description, dataType, true, false)
        {
        }

        public string Id
        {
            get
            {
                return this.id;
            }
        }

        public string ProviderId
        {
            get
            {
                return this.providerId;
            }
            internal set
            {
                this.providerId = value;
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
        }

        public string DdeAcronym
        {
            get
            {
                return this.ddeAcronym;
            }
        }

        public string Description
        {
            get
            {
                return this.description;
            }
        }

        public FieldDataType DataType
        {
            get
            {
                return this.dataType;
            }
        }

        public bool VisibleToUser
        {
            get
            {
                return this.visibleToUser;
            }
        }

        public bool EditableByUser
        {
            get
            {
                return this.editableByUser;
            }
        }

        public virtual bool IsDynamic
        {
            get
            {
                return false;
            }
        }

        public virtual string IdPrefix
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns only the id, so displays or logs that call ToString show the identifier rather
        /// than Name.
        /// </summary>
        public override string ToString()
        {
            return this.id;
        }

        /// <summary>
        /// Picks a boxed starting value from dataType: Int gives int 0, Double gives 0.0, Date and
        /// Time give the current time.
        /// </summary>
        public object GetDefaultValue()
        {
            object o;
            switch (this.dataType)
            {
                case FieldDataType.Int:
                    o = 0;
                    break;
                case FieldDataType.Double:
                    o = 0.0D;
                    break;
                case FieldDataType.Date:
                case FieldDataType.Time:
                    // Read anew on each call, so two calls for the same Date field return
                    // different local times.
                    o = DateTime.Now;
                    break;
                case FieldDataType.String:
                // Any data type not listed above falls through here and yields an empty string.
                default:
                    o = "";
                    break;
            }

            return o;
        }
    }
}
