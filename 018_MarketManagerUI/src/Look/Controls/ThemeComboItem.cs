/*
 * A combo box entry that pairs any object value with display text. It raises the internal
 * TextChanged event only when the text is replaced by a different string. The == and != operators
 * compare value and text by content. Equals and GetHashCode keep the base object behaviour.
 */
using System;

namespace MarketManager.Ui.Look.Controls
{
    public class ThemeComboItem
    {
        #region Fields
        private object value;
        private string text;
        #endregion

        #region Events
        internal event EventHandler TextChanged;
        #endregion

        #region Constructors
        public ThemeComboItem(object value, string text)
        {
            Value = value;
            Text = text;
        }
        #endregion

        #region Properties

        public object Value
        {
            get { return value; }
            // The setter is private, so the value is fixed once the constructor assigns it.
            private set { this.value = value; }
        }

        public string Text
        {
            get { return text; }
            set
            {
                // The old text is compared before it is overwritten, so setting the same string
                // again raises nothing. In the constructor the field starts null, and no handler
                // can be attached yet.
                bool madeChange = false;
                if (Text != value)
                    madeChange = true;

                text = value;

                // raise the text changed event
                if (madeChange)
                    OnTextChanged(EventArgs.Empty);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Handlers are invoked only when at least one is subscribed.
        /// </summary>
        protected virtual void OnTextChanged (EventArgs e)
        {
            // raise the text changed event
            if (TextChanged != null)
                TextChanged(this, e);
        }

        /// <summary>
        /// Two items with equal Value and Text satisfy == but may still give false here.
        /// </summary>
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Operator overloads
        /// <summary>
        /// Overloaded equality operator
        /// </summary>
        public static bool operator ==(ThemeComboItem item1, ThemeComboItem item2)
        {
            // if both are null, return true
            if ((object)item1 == null && (object)item2 == null)
                return true;

            // if only one is null, there not equal
            if ((object)item1 == null || (object)item2 == null)
                return false;

            // otherwise make more detailed comparisons
            if (object.Equals(item1.Value, item2.Value) && item1.Text == item2.Text)
                return true;

            // Value is compared with object.Equals, so two items each holding a boxed 5 and the
            // text "A" compare equal.
            return false;
        }

        /// <summary>
        /// Overloaded inequality operator
        /// </summary>
        public static bool operator !=(ThemeComboItem item1, ThemeComboItem item2)
        {
            // Two null items give true from ==, so != returns false.
            return !(item1 == item2);
        }
        #endregion
    }
}
