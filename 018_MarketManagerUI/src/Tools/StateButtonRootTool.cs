/*
 * Describes a state (toggle) button in Tools.xml as a RootTool plus a flag for whether its menu
 * entry shows a check mark; CreateStateButtonTool maps the flag to DisplayCheckmark or
 * DisplayToolImage.
 */
using System.Xml.Serialization;

using MarketManager.Core;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Tools {
	public class StateButtonRootTool : RootTool {
		#region Members
		private bool displayCheckmark;
		#endregion
		
		#region Properties

		public bool DisplayCheckmark {
			get { return displayCheckmark; }
			set { displayCheckmark = value; }
		}
		#endregion

		#region Konstruktoren
		public StateButtonRootTool(string name, string instanceCaption, ImageId imageId, bool displayCheckmark)
			: base(name, instanceCaption, imageId) {
				this.displayCheckmark = displayCheckmark;
		}

		public StateButtonRootTool(string name, ImageId imageId, bool displayCheckmark)
			: this(name, null, imageId, displayCheckmark) {
		}

		public StateButtonRootTool(string name, bool displayCheckmark)
			: this(name, null, ImageId.None, displayCheckmark) {
		}

		/// <summary>
		/// Parameterless form for XmlSerializer; DisplayCheckmark stays false unless the XML sets
		/// it.
		/// </summary>
		public StateButtonRootTool()
			: this(null, null, ImageId.None, false) {
		}
		#endregion
	}
}
