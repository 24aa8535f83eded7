/*
 * Typed bag of settings attached to a popup menu, plus a Created flag that starts false. SetValue
 * replaces any earlier value for a key, and GetValue<T> hands a value back only when it is of type
 * T.
 */
using System;
using System.Collections.Generic;

namespace MarketManager.Ui.Tools {

	#region PopupMenuTag
	public class PopupMenuTag {

		#region SettingKey
		public enum SettingKey {
			REPLACE_CONTROL,
			ACTUAL_PANE,
			ISIN,
			// The names the main window (022) sets and reads: the replace-control menu is shown
			// for (and reuses) the pane it was opened from.
			ShowReplaceWindowMenu = REPLACE_CONTROL,
			/// <summary>
			/// Aliases share the underlying enum value, so a value stored under ResuableControl is
			/// read back under ShowReplaceWindowMenu or REPLACE_CONTROL.
			/// </summary>
			ResuableControl = REPLACE_CONTROL,
			ReplaceWindowSendingPane = ACTUAL_PANE,
			DockableControlPane = ACTUAL_PANE
		}
		#endregion
		
		#region Members
		private bool created;
		private Dictionary<SettingKey, Object> settings;
		#endregion
		
		#region Properties
		public bool Created {
			get { return created; }
			set {
				created = value;
			}
		}
		#endregion
		
		#region Konstruktor
		public PopupMenuTag() {
			this.created = false;
			settings = new Dictionary<SettingKey, object>();
		}
		#endregion

		#region SetValue
		public void SetValue(SettingKey key, Object value) {
			// Remove then Add acts as an overwrite; Dictionary.Add alone would throw on a
			// duplicate key.
			if (settings.ContainsKey(key)) {
				settings.Remove(key);
			}
			settings.Add(key, value);
		}
		#endregion

		#region ContainsSetting
		public bool ContainsSetting(SettingKey key) {
			return settings.ContainsKey(key);
		}
		#endregion

		#region GetValue
		/// <summary>
		/// result is always overwritten: with the stored value when it is a T, otherwise with
		/// default(T). For example, with T as int, a missing key or a stored string gives 0, and a
		/// stored null also gives default(T).
		/// </summary>
		public void GetValue<T>(SettingKey key, ref T result) {
			T t = default(T);
			if (settings.ContainsKey(key)) {
				Object value = settings[key];
				if (value is T) {
					t = (T)value;
				}
			}
			result = t;
		}
		#endregion
	}
	#endregion
}
