using System;
using System.Collections.Generic;

namespace MarketManager.Data.Fields
{
    /// <summary>
    /// Type-safe <see cref="System.Collections.Generic.List{Field}" />.
    /// </summary>
    /// <remarks>
    /// This class is used for additional storage of some <see cref="Field">Fields</see> in the
    /// <see cref="FieldCache">FieldCache</see> and drawing of UI components.
    /// </remarks>
    public class FieldList : List<Field>, ICloneable
    {
        /// <summary>
        /// Initializes a new instance of FieldList.
        /// </summary>
        public FieldList() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of FieldList.
        /// </summary>
        /// <param name="field"><see cref="Field" /> to add to the list.</param>
        public FieldList(Field @field) : base()
        {
            // The constructor adds whatever is passed, so a null field becomes a null entry, which
            // later makes Find throw.
            Add(@field);
        }

        /// <summary>
        /// Initializes a new instance of FieldList.
        /// </summary>
        /// <param name="fields">Collection of <see cref="Field" />s to add to this FieldList.</param>
        public FieldList(IEnumerable<Field> fields) : base(fields)
        {
        }


        /// <summary>
        /// Finds a field by its <see cref="FieldMetaData.Id">MetaData.Id</see> property.
        /// </summary>
        /// <param name="fieldId">ID specifying the field to find.</param>
        public Field Find(string fieldId)
        {
            // The search is linear and gives the first match only, so with duplicate ids the later
            // ones are hidden.
            int count = this.Count;
            for (int index = 0; index < count; index++)
            {
                Field field = this[index];
                if (field.MetaData.Id == fieldId) {
                    return field;
                }
            }
            return null;
        }
        /// <summary>
        /// Checks if the FieldList contains a <see cref="Field" /> object with the given
        /// <see cref="FieldMetaData.Id">MetaData.Id</see> property.
        /// </summary>
        /// <param name="fieldId">ID specifying the field to check existance for.</param>
        public bool Contains(string fieldId)
        {
            Field field = Find(fieldId);
            return field != null;
        }
        /// <summary>
        /// Returns a copy of the current <see cref="FieldList">FieldList</see> instance.
        /// </summary>
        public FieldList Clone()
        {
            // The copy is shallow: both lists share the same Field instances.
            return new FieldList((IEnumerable<Field>)this);
        }

        /// <summary>
        /// Returns a copy of the current <see cref="FieldList">FieldList</see> instance.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
