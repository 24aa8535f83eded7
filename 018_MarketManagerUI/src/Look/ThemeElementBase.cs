using System;
using System.Collections.Generic;
using System.Drawing;
using Raldator.Util;

namespace MarketManager.Ui.Look
{
    /// <summary>
    /// Base of the theme and of each of its elements. A value set through Set raises Changed on
    /// the element and on every element it is registered with, up to the theme.
    /// </summary>
    public abstract class ThemeElementBase
    {
        internal static readonly FontInfo emptyFontInfo = FontInfo.Empty;
        internal static readonly Color emptyBackground = Color.Empty;
        internal static readonly Color emptyForeground = Color.Empty;
        internal static readonly Gradient emptyGradient = Gradient.Empty;
        internal static readonly bool emptyBool = false;
        internal static readonly int emptyInt = 0;

        private readonly List<ThemeElementBase> elements = new List<ThemeElementBase>();

        public event EventDelegate<ThemeElementBase> Changed;

        /// <summary>
        /// The child elements registered with this element.
        /// </summary>
        internal IEnumerable<ThemeElementBase> Elements
        {
            get { return this.elements; }
        }

        protected void Register(ThemeElementBase element)
        {
            if (element == null)
                throw new ArgumentNullException("element");
            this.elements.Add(element);
            element.Changed += this.element_Changed;
        }

        protected void Set<T>(ref T field, T value)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                OnChanged();
            }
        }

        private void element_Changed(ThemeElementBase sender)
        {
            OnChanged();
        }

        protected virtual void OnChanged()
        {
            var changed = this.Changed;
            if (changed != null)
                changed(this);
        }
    }
}
