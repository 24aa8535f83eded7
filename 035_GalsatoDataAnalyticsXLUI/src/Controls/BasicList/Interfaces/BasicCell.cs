/*
 * Generic cell that holds one value of type T. It exposes the value through get and set for the
 * reflective reads in ABasicCell, and offers the equality and substring tests that
 * BasicListImpl.FilterList calls.
 */
using System;
using System.Linq;

namespace Galsato.DataAnalyticsXL.UI.Controls.BasicList.Interfaces
{
    public class BasicCell<T> : ABasicCell, IBasicCell
    {
        private T value;

        public BasicCell()
        {
            
        }

        public BasicCell(T Value)
        {
            this.value = Value;
            // Needs a non-null value, because the value's runtime type becomes ValueType; set()
            // later leaves ValueType as it is.
            this.ValueType = this.value.GetType();
        }
        public void set(T value)
        {
            this.value = value;
        }
        
        public Type getType()
        {
            return value.GetType();
        }

        public T get()
        {
            return this.value;
        }

        public override bool IsEmpty()
        {
            return (null == this.value);
        }

        public bool Equals(T value)
        {
            // Uses a public Equals(T) that T declares and that returns bool, such as
            // string.Equals(string); otherwise falls back to object.Equals.
            System.Reflection.MethodInfo method = typeof(T).GetMethod("Equals",new Type[]{typeof(T)});
            if(null != method && method.ReturnType == typeof(bool))
            {
                return (bool)method.Invoke(this.get(), new Object[] { value });
            }
            return this.get().Equals((Object) value);
        }

        /// <summary>
        /// Checks if a given String is contained in the string
        /// </summary>
        public bool ContainsValue(String value)
        {
            if (this.ValueType.Equals(typeof(String)))
            {
                // Both sides are upper-cased, so "Abc" contains "b"; cells whose ValueType is not
                // string always return false.
                return this.get().ToString().ToUpper().Contains(value.ToUpper());
            }
            return false;
        }

        public override string ToString()
        {
            return this.GetType().ToString();
        }
    }
}
