/*
 * Holds the serializable settings of one page window: the page it shows, whether its toolbar is
 * visible, the search text and search type, and its control state. Appearance and style come from
 * the generic base class. The properties here only store values; none of them validates input or
 * raises change events.
 */
using Raldator.Util;
using System;
using Infragistics.Win;
using System.Windows.Forms;
using MarketManager.Ui.Pages.Appearance;
using MarketManager.Ui.Pages.Style;

namespace MarketManager.Ui.Pages {
	[Serializable()]
	public class PDLWindowElement : SerializablePropertiesWithStyle<PageContentAppearance, Look.EmptyConfigAppearance, PDLWindowStyle>, IControlProperties {

		private string pageNumber;
		/// <summary>
		/// The toolbar starts visible, the search text starts empty, and the search type starts at
		/// 0.
		/// </summary>
		private bool showToolbar = true;
		private string searchText = "";
		private int searchType = 0;
		private ControlProperties controlProperties;

		public PDLWindowElement(PDLWindowStyle style, string pageNumber) {
			// A new window passes no style: the base's own stays, which saving the window fills.
			if (style != null)
				Style = style;
			this.pageNumber = pageNumber;
		}
		/// <summary>
		/// Starts on page "1" with a freshly created style.
		/// </summary>
		public PDLWindowElement()
			: this(new PDLWindowStyle(), "1") {
		}
		public string PageNumber {
			get {
				return this.pageNumber;
			}
			set {
				// An equal value leaves the field untouched.
				if (this.pageNumber != value) {
					pageNumber = value;
				}
			}
		}
		public bool ShowToolbar {
			get {
				return this.showToolbar;
			}
			set {
				if (this.showToolbar != value) {
					this.showToolbar = value;
				}
			}
		}
		public string SearchText {
			get {
				return this.searchText;
			}
			set {
				if (this.searchText != value) {
					this.searchText = value;
				}
			}
		}
		/// <summary>
		/// The window's scroll offsets, bounds and container state; created on first read.
		/// </summary>
		public ControlProperties ControlProperties {
			get {
				// If null was assigned through the setter, the next read creates a fresh instance,
				// so this getter never returns null.
				if (this.controlProperties == null) {
					this.controlProperties = new ControlProperties();
				}
				return this.controlProperties;
			}
			set {
				this.controlProperties = value;
			}
		}
		public int SearchType {
			get {
				return this.searchType;
			}
			set {
				if (this.searchType != value) {
					this.searchType = value;
				}
			}
		}
	}
}
