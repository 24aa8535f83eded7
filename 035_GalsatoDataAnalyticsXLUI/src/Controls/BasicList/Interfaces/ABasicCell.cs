/*
 * Base for a cell whose value is read by reflection through a public method named "get" on the
 * concrete type, which BasicCell<T> provides. The int, double and string getters all convert from
 * that value. In the numeric getters, parse failures are written to Trace and turned into null
 * instead of being thrown.
 */
using System;
using System.Reflection;
using System.Diagnostics;


namespace Galsato.DataAnalyticsXL.UI.Controls.BasicList.Interfaces
{
    public abstract class ABasicCell : IBasicCell
    {
        private Type valueType;

        public Nullable<int> GetIntValue()
        {
            Object o = GetValue();
            Nullable<int> result = null;
            if (null == o) return result;
            try{
                // Parses the value's text with the current culture, so a cell holding 3.5 gives
                // null here, while a string "42" gives 42.
                result = (Nullable<int>) int.Parse(o.ToString());
            }catch(FormatException e)
            {
                Trace.WriteLine("Exception getting IntValue from value " + o.ToString()+" for Cell: "+e.Message);
                result = null;
            }catch(OverflowException e)
            {
                Trace.WriteLine("Exception getting IntValue from value " + o.ToString() + " for Cell: " + e.Message);
                result = null;
            }
            return result;
        }

        public Nullable<double> GetDoubleValue()
        {
            Object o = GetValue();
            Nullable<double> result = null;
            if (null == o) return result;
            try{
                result = (Nullable<double>)double.Parse(o.ToString());
            }catch(FormatException e){
                Trace.WriteLine("Exception getting DoubleValue from value " + o.ToString() + " for Cell: " + e.Message);
                result = null;
            }catch(OverflowException e){
                Trace.WriteLine("Exception getting DoubleValue from value " + o.ToString() + " for Cell: " + e.Message);
                result = null;
            }
            return result;
        }

        public String GetStringValue()
        {
            Object o = GetValue();
            // A null value gives an empty string, so callers such as FindRowIndex always get text
            // back.
            if (null != o) return o.ToString();
            return "";
        }

        public Object GetValue()
        {
            // The call looks for a public instance method named get on the runtime type; this base
            // class declares none itself.
            Object result = this.GetType().InvokeMember("get", BindingFlags.InvokeMethod, null, this, null);
            return result;
        }

        /// <summary>
        /// Default Implementation: only dependent on value==null. Must be subclassed for datatypes that can be "empty" but not null.
        /// </summary>
        public virtual bool IsEmpty()
        {
            Object result = this.GetValue();
            return null == result;
        }

        public Type ValueType
        {
            get { return valueType; }
            set { valueType = value; }
        }
    }
}
