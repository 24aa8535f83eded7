using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Galsato.DataAnalyticsXL.Data.Web.Extensions
{
	public static class EnumExtension
	{
		/// <summary>
		/// Return the description of a enum value
		/// </summary>
		/// <param name="en"> the value from which we should return the description from </param>
		/// <returns> description from a enum value</returns>
		public static string ToDescription(this Enum en)
		{
			// A flags combination such as "A, B" matches no single member, so the lookup finds
			// nothing and the name text is returned.
			Type type = en.GetType();

			MemberInfo[] memInfo = type.GetMember(en.ToString());

			if (memInfo != null && memInfo.Length > 0)
			{
				object[] attrs = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);

				if (attrs != null && attrs.Length > 0)
					return ((DescriptionAttribute)attrs[0]).Description;
			}

			// Members without a DescriptionAttribute fall back to their plain name, so the return
			// value is never null.
			return en.ToString();
		}

		/// <summary>
		/// Reverse of ToDescription. A member carrying a DescriptionAttribute matches only by that
		/// description, never by its own name; other members match by name. Both comparisons are
		/// exact and case-sensitive.
		/// </summary>
		public static T GetValueFromDescription<T>(this string description)
		{
			var type = typeof(T);
			// Only enum types are accepted, because the result comes from reading static fields.
			if (!type.IsEnum) throw new InvalidOperationException();
			foreach (var field in type.GetFields())
			{
				if (Attribute.GetCustomAttribute(field,
					typeof(DescriptionAttribute)) is DescriptionAttribute attribute)
				{
					if (attribute.Description == description)
						return (T)field.GetValue(null);
				}
				else
				{
					if (field.Name == description)
						return (T)field.GetValue(null);
				}
			}
			// Thrown when no description or name matches, so callers must handle the exception
			// rather than check for a default value.
			throw new ArgumentException("Not found.", nameof(description));
		}
	}
}
