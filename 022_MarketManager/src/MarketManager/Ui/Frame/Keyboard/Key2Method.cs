/*
 * Binds a keyboard shortcut, made of modifier flags and a Windows Forms key, to a KeyMethods value
 * and a ControlType, and is XML-serializable together with its Modifiers. UniqueKey builds a
 * lookup string from the stored modifiers and key. BuildUniqueKey builds the same kind of string
 * from the modifiers currently held down and a raw key code, so a live key press can be matched
 * against stored bindings. Both append modifiers in the fixed order Control, Alt, Shift, so equal
 * combinations give equal strings.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;

using MarketManager.Ui.Browser;

namespace MarketManager.Ui.Frame.Keyboard
	{
	#region class Key2Method

	[Serializable]
	[XmlInclude(typeof(Modifiers))]
	public class Key2Method
		{
		private Modifiers m_modifierKeys;
		private System.Windows.Forms.Keys m_key;
		private KeyMethods m_method;
		private ControlType m_ControlType;

		public Modifiers ModifierKeys
		{
			get
			{
				return m_modifierKeys;
			}
			set
			{
				m_modifierKeys = value;
			}
		}

		public System.Windows.Forms.Keys Key
		{
			get
			{
				return m_key;
			}
			set
			{
				m_key = value;
			}
		}

		public KeyMethods Method
		{
			get
			{
				return m_method;
			}
			set
			{
				m_method = value;
			}
		}

		public ControlType ControlType
			{
			get => m_ControlType;
			set => m_ControlType = value;
			}

		/// <summary>
		/// The defaults are no key, an Unknown method and an Undefined control type; a Modifiers
		/// instance is created so UniqueKey can read its flags.
		/// </summary>
		public Key2Method()
		{
			m_modifierKeys = new Modifiers();
			m_key = System.Windows.Forms.Keys.None;
			m_method = KeyMethods.Unknown;
			m_ControlType = ControlType.Undefined;
		}

		/// <summary>
		/// Liefert einen einmaligen Key, der über einen KeyCode gebildet wird. 
		/// </summary>
		public string UniqueKey
		{
			get
			{
				// For example, Control and Shift with Keys.F5 give "Control" + "Shift" + "F5" =
				// "ControlShiftF5".
				string result = String.Empty;
				
				if (m_modifierKeys.ControlKey)
					result += System.Windows.Forms.Keys.Control.ToString();
				if (m_modifierKeys.AltKey)
					result += System.Windows.Forms.Keys.Alt.ToString();
				if (m_modifierKeys.ShiftKey)
					result += System.Windows.Forms.Keys.Shift.ToString();
				
				result += m_key.ToString();

				return result;
			}
		}

		/// <summary>
		/// Liefert einen einmaligen Key, der über einen KeyCode gebildet wird. 
		/// </summary>
		public static string BuildUniqueKey(int keyCode)
		{

			string result = String.Empty;
				
			// Control.ModifierKeys reflects the keyboard state at the moment of this call, not the
			// state stored with any event.
			if ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) == System.Windows.Forms.Keys.Control)
				result += System.Windows.Forms.Keys.Control.ToString();
			if ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Alt) == System.Windows.Forms.Keys.Alt)
				result += System.Windows.Forms.Keys.Alt.ToString();
			if ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Shift) == System.Windows.Forms.Keys.Shift)
				result += System.Windows.Forms.Keys.Shift.ToString();

			// A code with no named Keys member is rendered as its number by ToString.
			System.Windows.Forms.Keys keys = (System.Windows.Forms.Keys)keyCode;
			result += keys.ToString();

			return result;
		}

		}
	#endregion
}
