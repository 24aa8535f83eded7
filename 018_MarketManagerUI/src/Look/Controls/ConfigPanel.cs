/*
 * Defines a settings struct for theme name, fonts and colors, and two abstract editor bases for
 * color settings, each with a static factory that picks a concrete editor from the value's name or
 * first suffix. The single-color editor opens a color dialog, writes the chosen color back into
 * its value, raises the edit notification and repaints. The color-couple editor turns the
 * currently selected region into the property names it reports as selected.
 */
namespace MarketManager.Ui.Look.Controls
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using Raldator.Common.Data;
    using Raldator.Gdi;
    using Raldator.Util;
    using Infragistics.Win;

    /// <summary>
    /// One instance implements every appearance interface listed, so the same struct can be passed
    /// wherever any one of them is expected.
    /// </summary>
    internal struct AppearancesControlConfigAppearance : IConfigAppearance, IDefaultFontAppearance, IDefaultColorsAppearance, IErrorColorsAppearance, IDisabledColorsAppearance, IBorderColorAppearance, IGroupBasicAppearance
    {
        public string ThemeName { get; set; }

        public FontInfo DefaultFont { get; set; }
        public Color DefaultBackground { get; set; }
        public Color DefaultForeground { get; set; }
        public Color ErrorBackground { get; set; }
        public Color ErrorForeground { get; set; }
        public Color DisabledBackground { get; set; }
        public Color DisabledForeground { get; set; }
        public Color Border { get; set; }
        public FontInfo GroupFont { get; set; }
        public Color GroupBorder { get; set; }
    }

    internal abstract class ColorValueEditor : ValueEditorBase<EditableAppearances.ColorValue>
    {
        private const string translationPrefix = "ColorValueEditor.";


        protected string displayName;


        protected ColorValueEditor(ConfigPainter controlPainter, ContentPainter valuePainter, EditableAppearances.ColorValue value) :
            base(controlPainter, valuePainter)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            this.Value = value;
            // The display name is resolved once, from the translation prefix and the value's name,
            // so renaming the value later does not change it.
            displayName = ValueEditorBase.GetTranslation(translationPrefix, value.Name);
        }


        public static ColorValueEditor Create(ConfigPainter controlPainter, ContentPainter valuePainter, EditableAppearances.ColorValue value)
        {
            // Exact names are tested first, then the two prefix matches, so a name such as
            // "ChartSeriesColor_2" gets a series editor. Any name not matched throws
            // ArgumentException.
            if (value.Name == "Border")
                return new BorderEditor(controlPainter, valuePainter, value);
            else if (value.Name == "Delayed")
                return new DelayedEditor(controlPainter, valuePainter, value);
            else if (value.Name == "Link")
                return new LinkEditor(controlPainter, valuePainter, value);
            else if (value.Name.StartsWith("ChartSeriesColor_"))
                return new ChartSeriesColorEditor(controlPainter, valuePainter, value);
            else if (value.Name.StartsWith("ChartDrawingToolColor_"))
                return new ChartDrawingToolEditor(controlPainter, valuePainter, value);
            else if (value.Name == "ChartSelection")
                return new ChartSelectionEditor(controlPainter, valuePainter, value);
            else
                throw new ArgumentException("Invalid value in ColorValueEditor.Create()");
        }


        protected override void EditValue(int selectedRegion)
        {
            // The dialog works on a local copy; the value changes only when ShowDialog returns
            // true, so cancelling leaves the setting untouched.
            var color = value.Color;
            if (ColorSelector.ShowDialog(ref color))
            {
                value.Color = color;
                // Listeners are told of the edit before the repaint is requested.
                OnValueEdited();
                Invalidate();
            }
        }
    }

    internal abstract class ColorCoupleValueEditor : ValueEditorBase<EditableAppearances.ColorCoupleValue>
    {
        protected ColorCoupleValueEditor(ConfigPainter controlPainter, ContentPainter valuePainter, EditableAppearances.ColorCoupleValue value) :
            base(controlPainter, valuePainter)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            this.Value = value;
        }

        /// <summary>
        /// By default the selected rectangle index is used directly as the property bundle index;
        /// subclasses can override this to map regions differently.
        /// </summary>
        protected virtual int? SelectedPropertyBundleIndex
        {
            get { return SelectedRectangle; }
        }

        protected override string SelectedProperties
        {
            get 
            {
                int? index = this.SelectedPropertyBundleIndex;
                // With no selection the index is null and an empty string is returned instead of
                // any names.
                if (index != null)
                    return value.GetPropertyNames(index.Value);

                return String.Empty;
            }
        }

        public static ColorCoupleValueEditor Create(ConfigPainter controlPainter, ContentPainter valuePainter, EditableAppearances.ColorCoupleValue value)
        {
            // Suffix0 chooses the editor family. Within the Background family, names starting with
            // "Chart" get the chart editor before the general background/foreground editor is
            // considered. Any other suffix throws ArgumentException.
            if (value.Suffix0 == "Background")
            {
                if (value.Name.StartsWith("Chart"))
                    return new ChartColorCoupleEditor(controlPainter, valuePainter, value);

                return new BackgroundForegroundEditor(controlPainter, valuePainter, value);
            }
            else if (value.Suffix0 == "Primary")
                return new PrimarySecondaryEditor(controlPainter, valuePainter, value);
            else if (value.Suffix0 == "Active")
                return new ActiveInactiveEditor(controlPainter, valuePainter, value);
            else
                throw new ArgumentException("Invalid value in ColorCoupleValueEditor.Create()");
        }
    }
}
