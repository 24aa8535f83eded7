/*
 * Base class for attributes that link one style property to several appearance properties. The
 * entries at the same index in SubPropertyNames, AppearancePropertyNames and Directions together
 * form one mapping.
 */
using System;

namespace MarketManager.Ui.Look
{
    /// <summary>
    /// Maps a style property (or its sub-properties) to appearance properties, each with the
    /// direction in which values are copied. The three arrays run in parallel.
    /// </summary>
    public abstract class AppearancePropertyAttribute : Attribute
    {
        protected AppearancePropertyAttribute(string[] subPropertyNames, string[] appearancePropertyNames, AppearancePropertyDirection[] directions)
        {
            if (appearancePropertyNames == null)
                throw new ArgumentNullException("appearancePropertyNames");
            // When no sub-property names are given, an array of nulls of the same length keeps the
            // three arrays aligned by index.
            this.SubPropertyNames = subPropertyNames ?? new string[appearancePropertyNames.Length];
            this.AppearancePropertyNames = appearancePropertyNames;
            this.Directions = directions;
        }

        protected AppearancePropertyAttribute(string[] subPropertyNames, string[] appearancePropertyNames, AppearancePropertyDirection direction)
            : this(subPropertyNames, appearancePropertyNames, Repeat(direction, appearancePropertyNames))
        {
        }

        /// <summary>
        /// A shortcut that copies every listed appearance property in both directions, with no
        /// sub-properties.
        /// </summary>
        protected AppearancePropertyAttribute(string[] appearancePropertyNames)
            : this(null, appearancePropertyNames, AppearancePropertyDirection.Both)
        {
        }

        /// <summary>
        /// Accepts null names and returns an empty array, so a null list reaches the
        /// ArgumentNullException in the main constructor instead of failing here.
        /// </summary>
        static AppearancePropertyDirection[] Repeat(AppearancePropertyDirection direction, string[] names)
        {
            var directions = new AppearancePropertyDirection[names == null ? 0 : names.Length];
            for (int i = 0; i < directions.Length; i++)
                directions[i] = direction;
            return directions;
        }

        public string[] SubPropertyNames { get; private set; }

        public string[] AppearancePropertyNames { get; private set; }

        public AppearancePropertyDirection[] Directions { get; private set; }
    }
}
