/*
 * Holds property name and value pairs and applies them to an object through reflection. Each pair
 * sets a public instance property of the same name. Names the target lacks are skipped, and a null
 * target or array does nothing.
 */
using System;
using System.Reflection;

namespace MarketManager.Ui.Serialization
{
	using C=Raldator.FinancialChart.Controls.Style;

	/// <summary>
	/// Helper Funktionen für Serialisierung von ChartEngine
	/// </summary>
	public class SerializationParameter
	{
		private string propertyName;
		private object value;

		public SerializationParameter() {}

		public SerializationParameter(string propertyName, object value)
		{
			this.propertyName = propertyName;
			this.value = value;
		}

		#region Properties
		public string PropertyName
		{
			get { return this.propertyName; }
			set { this.propertyName = value; }
		}

		public object Value
		{
			get { return this.value; }
			set { this.value = value; }
		}
		#endregion
		
		#region Apply Parameters
		public static void ApplyParameters(object obj, SerializationParameter[] parameters)
		{
			ApplyParameters(obj, parameters, true);
		}

		public static void ApplyParameters(object obj, SerializationParameter[] parameters, bool withAppearance)
		{
			if (obj != null && parameters != null)
			{
				Type type = obj.GetType();
				foreach (SerializationParameter parameter in parameters)
				{
					PropertyInfo info = type.GetProperty(parameter.propertyName, BindingFlags.Instance | BindingFlags.Public);
					if (info != null)
					{
						object value = parameter.value;
						// DrawStyle, FillStyle and TextStyle values are cloned so the target does
						// not share an instance with the parameter. They are skipped when
						// withAppearance is false or when they are not ICloneable.
						if ((value is C.DrawStyle) || (value is C.FillStyle) || (value is C.TextStyle))
						{
							if (!withAppearance || !(value is ICloneable))
								continue;
							value = ((ICloneable) value).Clone();
						}
						// If the value's type does not fit the property, SetValue throws, and the
						// exception is not caught here.
						info.SetValue(obj, value, null);
					}
				}
			}
		}
		#endregion
	}
}
