/*
 * Mutable value type that holds a text row's font and colors, the selection colors and a theme
 * name. It implements four appearance interfaces, so one value can be passed wherever any of them
 * is expected. Because it is a struct, passing it as one of those interfaces boxes a copy. A
 * setter called through the interface then changes that copy, not the caller's variable.
 */
using System.Drawing;

using MarketManager.Ui.Look;


namespace MarketManager.Ui
{
	public struct TextRowDisplayAppearance : ITableTextRowAppearance,
                                             IAppearance,
                                             ISelectionColorsAppearance,
                                             IContentAppearance 
	{
		/// <summary>
		/// Backing fields for the row font and colors, returned unchanged by the matching
		/// properties.
		/// </summary>
		private FontInfo tableTextRowFont;
		private Color tableTextRowBackground;
		private Color tableTextRowForeground;
		/// <summary>
		/// Colors for selected rows, exposed through ISelectionColorsAppearance.
		/// </summary>
		private Color selectionBackground;
		private Color selectionForeground;
        /// <summary>
        /// Theme name, exposed through ThemeName. It is part of IAppearance, since the copying
        /// constructor reads it from there.
        /// </summary>
        private string themeName;

        #region ITableTextRowAppearance Members

		public FontInfo TableTextRowFont
		{
			get
			{
				return tableTextRowFont;
			}
			set
			{
				tableTextRowFont = value;
			}
		}

        public Color TableTextRowBackground
		{
			get
			{
				return tableTextRowBackground;
			}
			set
			{
				tableTextRowBackground = value;
			}
		}

        public Color TableTextRowForeground
		{
			get
			{
				return tableTextRowForeground;
			}
			set
			{
				tableTextRowForeground = value;
			}
		}

        #endregion

        #region ISelectionColorsAppearance Members

        public Color SelectionBackground
        {
            get
            {
                return selectionBackground;
            }
            set
            {
                selectionBackground = value;
            }
        }

        public Color SelectionForeground
        {
            get
            {
                return selectionForeground;
            }
            set
            {
                selectionForeground = value;
            }
        }
        #endregion

        public string ThemeName
        {
            get
            {
                return themeName;
            }
            set
            {
                themeName = value;
            }
        }

        #region Method init

        /// <summary>
        /// Assigns all six fields, which a struct constructor with parameters must do before it
        /// returns.
        /// </summary>
        public TextRowDisplayAppearance(FontInfo tableTextRowFont,
                                        Color tableTextRowBackground,
                                        Color tableTextRowForeground,
                                        Color selectionBackground,
                                        Color selectionForeground,
                                        string themeName)
        {
			this.tableTextRowBackground = tableTextRowBackground;
			this.tableTextRowForeground = tableTextRowForeground;
			this.tableTextRowFont = tableTextRowFont;
              
			this.selectionBackground = selectionBackground;
			this.selectionForeground = selectionForeground;
            this.themeName = themeName;
        }


		/// <summary>
		/// Casts the given appearance to both the row interface and the selection interface. An
		/// object that lacks either one makes the constructor throw InvalidCastException, and a
		/// null appearance fails on the first access.
		/// </summary>
		public TextRowDisplayAppearance(IAppearance appearance)
            :
            this(((ITableTextRowAppearance)appearance).TableTextRowFont,
                 ((ITableTextRowAppearance)appearance).TableTextRowBackground,
                 ((ITableTextRowAppearance)appearance).TableTextRowForeground,
                 ((ISelectionColorsAppearance)appearance).SelectionBackground,
                 ((ISelectionColorsAppearance)appearance).SelectionForeground,
                 appearance.ThemeName)
        {}
		#endregion

	}
}
