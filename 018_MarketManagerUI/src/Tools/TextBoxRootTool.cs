/*
 * Describes a toolbar text box in Tools.xml, adding character casing and maximum length, which
 * CreateTextBoxTool copies onto the built tool.
 */
using System.Xml.Serialization;

using MarketManager.Core;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Tools {
	public class TextBoxRootTool : RootTool {
		#region Members
		private System.Windows.Forms.CharacterCasing characterCasing;
		private int maxLength;
		#endregion
		
		#region Properties

		public System.Windows.Forms.CharacterCasing CharacterCasing {
			get { return characterCasing; }
			set { characterCasing = value; }
		}

		public int MaxLength {
			get { return maxLength; }
			set { maxLength = value; }
		}
		#endregion

		#region Konstruktoren
		public TextBoxRootTool(string name, string instanceCaption, int maxLenght, ImageId imageId)
			: base(name, instanceCaption, imageId) {
				// Every constructor path sets upper-case casing, so entries that do not set
				// CharacterCasing accept upper-case input.
				CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
				MaxLength = maxLenght;
		}

		public TextBoxRootTool(string name)
			: this(name, null, 0, ImageId.None) {
		}

		/// <summary>
		/// Used by XmlSerializer; gives a null name, no image and length 0.
		/// </summary>
		public TextBoxRootTool()
			: this(null, null, 0, ImageId.None) {
		}
		#endregion
	}
}
