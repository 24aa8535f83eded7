/*
 * A value cell that carries text-row appearance: a default appearance, user appearance settings,
 * and a display appearance built from the two. The display appearance is rebuilt when the default
 * is set, when user settings are set while a viewer exists, and when a viewer is assigned, in
 * which case the viewer's own appearance takes the place of the default. The serialize helpers
 * pick either the current display appearance or the static old-style values from TextRowEditor,
 * depending on the theme flag.
 */
using MarketManager.Ui.Matrix;
using MarketManager.Ui.Matrix.CellEditors;
using MarketManager.Ui.Matrix.CellViewers;
using System.Drawing;
using MarketManager.Ui.ColumnAndRowAppearance;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Matrix.BaseComponents
{
    public class TextCell : ValueCell, ITextRowControl
    {
        #region private variables
        private ITableTextRowAppearance defaultAppearance;
        private TextRowAppearance displayAppearance;
        private ColumnAndRowAppearanceSettings userAppearanceSettings = new ColumnAndRowAppearanceSettings();
        #endregion private variables
        #region constructor
        public TextCell(Row row, Column column)
            : base(row, column)
        {
        }

        #endregion constructor

        #region interface

        public ITableTextRowAppearance DefaultAppearance
        {
            get
            {
                return defaultAppearance;
            }
            set
            {
                defaultAppearance = value;
                DisplayAppearance = new TextRowAppearance(defaultAppearance, userAppearanceSettings);
            }
        }

        public TextRowAppearance DisplayAppearance
        {
            get
            {
                return displayAppearance;
            }
            private set
            {
                displayAppearance = value;
            }
        }

        public ColumnAndRowAppearanceSettings UserAppearanceSettings
        {
            get
            {
                return userAppearanceSettings;
            }
            set
            {
                userAppearanceSettings = value;
                // Without a viewer, the new settings are stored but the display appearance stays
                // as it was until a default or a viewer is set.
                if (CellViewer != null)
                {
                    DisplayAppearance = new TextRowAppearance(this.DefaultAppearance, userAppearanceSettings);
                }
            }
        }

        public override CellViewer CellViewer
        {
            get
            {
                return base.CellViewer;
            }
            set
            {
                base.CellViewer = value;
                if (value != null)
                {
                    // If the viewer's appearance is not an ITableTextRowAppearance, the cast
                    // yields null and that null is used as the default part.
                    DisplayAppearance = new TextRowAppearance(CellViewer.GetAppearance() as ITableTextRowAppearance, userAppearanceSettings);
                }
            }
        }

        /// <summary>
        /// With the flag true, the display appearance must already exist because it is read
        /// directly; with the flag false, only the static old colour is used.
        /// </summary>
        public Color GetSerializeOldBackColor(bool activeThemeSupportsOldStyle)
        {
            return activeThemeSupportsOldStyle ? displayAppearance.BackColor : MarketManager.Ui.TextRowEditor.OldBackColor;
        }

        public Color GetSerializeOldForeColor(bool activeThemeSupportsOldStyle)
        {
            return activeThemeSupportsOldStyle ? displayAppearance.ForeColor : MarketManager.Ui.TextRowEditor.OldForeColor;
        }

        public Font GetSerializeOldFont(bool activeThemeSupportsOldStyle)
        {
            return TextRowAppearance.FontFromFontInfo(activeThemeSupportsOldStyle ? this.DisplayAppearance.FontInfo : MarketManager.Ui.TextRowEditor.OldFontInfo);
        }
        #endregion interface

    }
    
}
