using System;
using System.Collections.Generic;
using MarketManager.Core;

namespace MarketManager.Ui.Search
{
	/// <summary>
	/// Implements the validation and relation between input and metadata when it comes to user configuration.
	/// </summary>
	internal abstract class SearchParameterBase<T> : SearchParameterBase where T : SearchParameterValue
	{
		/// <summary>
		/// Null means no value has been set yet; HasValue and IsValueNullOrEmpty both rest on it.
		/// </summary>
		private T value = null;
		public SearchParameterBase(string id, string name, List<InternalParameter> fields, SearchParameterInputType inputType, MarketManager.Data.Metadata.MetadataConsumer searchType, bool isDuplicatable)
			: base(id, name, fields, inputType, searchType, isDuplicatable) { }
        public SearchParameterBase(string id, string name, string field, SearchParameterInputType inputType, MarketManager.Data.Metadata.MetadataConsumer searchType)
			: base(id, name, field, inputType, searchType) { }

		public override bool HasValue { get { return (value != null); } }

		public T Value
		{
			get { return value; }
			// Exceptions from validation or from the change handlers are logged and swallowed, so
			// a failed assignment can leave the old value in place without the caller knowing.
			set {
				try
				{
					// validate the value is not equal to the previous value unless there were changes made to the parameter itself
					if (this.value == null || !Value.Equals(value) || IsChanged) {
						// validate the value
						validation = Validate(value);
						// fire event
						OnBeforeValueChange();
						// set value if ready
						this.value = value;
						// fire event
						OnValueChanged();
					}
				}
				catch (Exception exception)
				{
					AppUtils.Logger.Info("Fehler bei SearchParameterBaseGeneric.Value_set");
					AppUtils.Logger.Info(exception.Message);
					AppUtils.Logger.Info(exception.StackTrace);
				}
			}
		}
		public override SearchParameterValueValidation Validate(SearchParameterValue value)
		{
			// The cast throws InvalidCastException for a value of another type; it is not caught
			// here.
			return Validate((T)value);
		}
		/// <summary>
		/// Returns a validation flag, depending on the inherited classes and if all necessary components are available.
		/// </summary>
		/// <param name="value">The current value an its specific validation.</param>
		/// <returns>SearchParameterValueValidation</returns>
		public virtual SearchParameterValueValidation Validate(T value)
		{
			// Without a selected field no term can be built, so this is checked before anything
			// type-specific.
			if (string.IsNullOrEmpty(Field))
			{
				return SearchParameterValueValidation.MissingFieldSelection;
			}

			return SearchParameterValueValidation.Valid;
		}

		public override bool IsValueNullOrEmpty { get { return !HasValue || value.IsEmpty; } }

		public override void Reset()
		{
			// Reset only disables the parameter here; subclasses clear their value first and then
			// call this.
			SetEnabling(false, EnablingCause.byValueChange);
		}
	}
}
