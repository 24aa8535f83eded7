/*
 * Copies a field's value into a typed variable when the field holds a valid value of the matching
 * field class, and logs an error otherwise. Every overload follows the same pattern: on success it
 * writes the target and returns true; on failure it leaves the target unchanged and returns false.
 * A true result says only that a value was written, not that it differed from the old one.
 */
using System;
using MarketManager.Core;
using MarketManager.Data.Fields;

namespace MarketManager.Data.DataLinking.BlockTrades
{
	internal class FieldHelper
	{
		private const string traceClassId = "FieldHelper";

		/// <summary>
		/// The private constructor stops instances from being created; only the static methods are
		/// used.
		/// </summary>
		private FieldHelper()
		{
		}

		/// <summary>
		/// Logs the field's id and runtime type, or that the field was null, together with the
		/// expected field class.
		/// </summary>
		private static void TraceWrongField(Field field, string fieldType)
		{
			if (field != null)
			{
				AppUtils.Logger.Error("Field ist kein '" + fieldType + "' (FieldID: '" + field.MetaData.Id + "', '" + field.GetType().Name + "').");
			}
			else
			{
				AppUtils.Logger.Error("Field ist null, '" + fieldType + "' erwartet.");
			}
		}

		public static bool SetValue(Field field, ref string target)
		{
			if ((field.HasValidValue) && (field is StringField))
			{
				target = ((StringField)field).StringValue;
				return true;
			}
			else
			{
				TraceWrongField(field, "StringField");
				return false;
			}
		}
		public static bool SetValue(Field field, ref DateTime target)
		{
			if ((field.HasValidValue) && (field is DateTimeField))
			{
				target = ((DateTimeField)field).DateTimeValue;
				return true;
			}
			else
			{
				TraceWrongField(field, "DateTimeField");
				return false;
			}
		}
		/// <summary>
		/// This overload and the other nullable ones set the target to a value only on success; a
		/// target that was null stays null on failure.
		/// </summary>
		public static bool SetValue(Field field, ref DateTime? target)
		{
			if ((field.HasValidValue) && (field is DateTimeField))
			{
				target = ((DateTimeField)field).DateTimeValue;
				return true;
			}
			else
			{
				TraceWrongField(field, "DateTimeField");
				return false;
			}
		}
		public static bool SetValue(Field field, ref double target)
		{
			if ((field.HasValidValue) && (field is DoubleField))
			{
				target = ((DoubleField)field).DoubleValue;
				return true;
			}
			else
			{
				TraceWrongField(field, "DoubleField");
				return false;
			}
		}
		public static bool SetValue(Field field, ref double? target)
		{
			if ((field.HasValidValue) && (field is DoubleField))
			{
				target = ((DoubleField)field).DoubleValue;
				return true;
			}
			else
			{
				TraceWrongField(field, "DoubleField");
				return false;
			}
		}
		/// <summary>
		/// Integer fields are read into long targets.
		/// </summary>
		public static bool SetValue(Field field, ref long target)
		{
			if ((field.HasValidValue) && (field is IntegerField))
			{
				target = ((IntegerField)field).IntegerValue;
				return true;
			}
			else
			{
				TraceWrongField(field, "IntegerField");
				return false;
			}
		}
		public static bool SetValue(Field field, ref long? target)
		{
			if ((field.HasValidValue) && (field is IntegerField))
			{
				target = ((IntegerField)field).IntegerValue;
				return true;
			}
			else
			{
				TraceWrongField(field, "IntegerField");
				return false;
			}
		}
	}
}
