/*
 * Builds a user control that lays out one editor per editable appearance value and keeps a live
 * preview appearance in step with those editors. Assigning Values disposes every child control and
 * rebuilds the groups from top to bottom: fonts, colors, chart settings and an info box. Each of
 * the first three groups takes its values out of a shared working list, and any value left over is
 * logged and raises an exception. All editors share the two painters. After any edit, a
 * ValueAppearance struct is rebuilt by reflection from all values and handed to the value painter
 * before the control repaints.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Raldator.Gdi;
using Raldator.Util;
using MarketManager.Core;

namespace MarketManager.Ui.Look.Controls
{
    internal class AppearancesEditor : UserControl
    {
        #region private fields
        /// <summary>
        /// The value set being edited. Replacing it through the Values property rebuilds every
        /// editor.
        /// </summary>
        private EditableAppearances.Values values = null;

        /// <summary>
        /// Editors whose ValueEdited and SelectionChanged events are hooked by AddEditor.
        /// ClearEditors unhooks them before the controls are disposed.
        /// </summary>
        private List<ValueEditorBase> editors = new List<ValueEditorBase>();

        /// <summary>
        /// These group boxes are recreated on each rebuild and stay null when a group has no
        /// values. The info box and its label exist whenever a rebuild gets past CreateAppearance.
        /// </summary>
        private ThemeGroupBox fontInfoGroup = null;
        private ThemeGroupBox colorsGroup = null;
        private ThemeGroupBox chartGroup = null;
        private ThemeGroupBox infoGroup = null;
        private UltraLabel infoLabel = null;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Paints the editors' own chrome from the configuration appearance. Its appearance must
        /// provide IDefaultFontAppearance, or CreateAppearance fails and no editors are built.
        /// </summary>
        protected readonly ConfigPainter controlPainter = new ConfigPainter(new EmptyConfigAppearance());
        /// <summary>
        /// Shared by every editor to draw previews. Its appearance is replaced with a freshly built
        /// ValueAppearance on every rebuild and on every edit, so all previews follow the current
        /// values together.
        /// </summary>
        protected readonly ContentPainter valuePainter = new ContentPainter(new ValueAppearance());
        #endregion

        #region public fields
        #endregion

        #region private constant fields
        private const string traceClassId = "AppearancesEditor";
        private const string translationPrefix = "AppearancesEditor.";
        private const string translationKeyFontInfos = "FontInfos";
        private const string translationKeyColors = "Colors";
        private const string translationKeyChart = "Chart";
        private const string translationKeyInfo = "Info";

        /// <summary>
        /// Only FontInfoValues with these names get an editor, placed in this order. Four editors
        /// of width 150 fill exactly one row.
        /// </summary>
        private static readonly string[] fontInfoNames = new string[]
        {
            "DefaultFont",
            "BoldFont",
            "EnlargedFont",
            "MonospacedFont",
        };

        /// <summary>
        /// Sets which values belong to the colors group and the order of their editors. A name that
        /// is absent from the value set is skipped.
        /// </summary>
        private static readonly string[] colorsNames = new string[]
        {
            "Default",
            "Alternate",
            "Selection",
            "Highlight",
            "PositiveValue",
            "NeutralValue",
            "NegativeValue",
            "Delayed",
            "StarValue",
            "DiamondValue",
            "CrownValue",
            "TableHeader",
            "Link",
            "Border",
            "Input",
            "Error",
            "Disabled",
        };

        /// <summary>
        /// Sets which values belong to the chart group and their order. The ten series colors come
        /// first so that their narrow editors share one row, followed by the remaining colors and
        /// then the integer widths.
        /// </summary>
        private static readonly string[] chartNames = new string[]
        {
            "ChartSeriesColor_0",
            "ChartSeriesColor_1",
            "ChartSeriesColor_2",
            "ChartSeriesColor_3",
            "ChartSeriesColor_4",
            "ChartSeriesColor_5",
            "ChartSeriesColor_6",
            "ChartSeriesColor_7",
            "ChartSeriesColor_8",
            "ChartSeriesColor_9",
            "ChartPositiveValue",
            "ChartNegativeValue",
            "ChartNeutralValue",
            "ChartSelection",
            "ChartDrawingToolColor_0",
            "ChartDrawingToolColor_1",

            "DefaultWidth",
            "ChartSeriesLineWidth",
            "ChartSeriesPointWidth",
            "ChartDrawingToolWidth",
        };

        /// <summary>
        /// Chart values whose editor starts a new row, unless the row is already at its left edge.
        /// This splits the chart group into series colors, value colors, selection and tool colors,
        /// and widths.
        /// </summary>
        private static readonly string[] chartNewLine = new string[]
        {
            "ChartSeriesColor_0",
            "ChartPositiveValue",
            "ChartSelection",
            "DefaultWidth",
        };
        #endregion

        #region private constant fields
        /// <summary>
        /// Layout in pixels. Editors start at x = 2 + 5 = 7 inside a group, below a 20-pixel
        /// caption. Each step to the right adds the 5-pixel margin plus the editor's width.
        /// </summary>
        private const int margin = 5;
        private const int defaultEditorWidth = 150;
        private const int smallEditorWidth = 57;
        private const int defaultEditorHeight = 30;
        private const int groupBoxMargin = 2;
        private const int defaultEditorLeft = groupBoxMargin + margin;
        private const int groupBoxCaptionHeight = 20;
        private const int groupBoxClientWidth = 629;
        #endregion

        #region public structs
        /// <summary>
        /// A plain property bag that implements every appearance interface the preview painter may
        /// ask for. CreateAppearance fills it by looking up properties whose names equal the value
        /// names, so a value name with no matching property of the same type makes the build throw.
        /// Being a struct, each assignment to a painter hands over a copy.
        /// </summary>
        public struct ValueAppearance : IContentAppearance,
            IAppearancesEditorFontAppearance,
            IDefaultFontAppearance, IBoldFontAppearance, IEnlargedFontAppearance, IMonospacedFontAppearance,
            IDefaultColorsAppearance, IAlternateColorsAppearance,
            IHighlightColorsAppearance, ISelectionColorsAppearance, IFieldChangeColorsAppearance, IDelayedColorAppearance,
            GardaVexValuesAppearance, IDiamondValuesAppearance, ICrownValuesAppearance,
            ITableHeaderAppearance,
            ILinkColorAppearance,
            IBorderColorAppearance,
            IInputAppearance,
            IDisabledColorsAppearance,
            IErrorColorsAppearance,
            IChartBasicAppearance, IChartAppearance
        {
            public string ThemeName
            {
                get;
                set;
            }

            /// <summary>
            /// Taken from the configuration's DefaultFont rather than from an edited value, so the
            /// editor's own text keeps a fixed font while the previews change.
            /// </summary>
            public FontInfo AppearancesEditorFont
            {
                get;
                set;
            }

            public FontInfo DefaultFont
            {
                get;
                set;
            }

            public FontInfo BoldFont
            {
                get;
                set;
            }

            public FontInfo EnlargedFont
            {
                get;
                set;
            }

            public FontInfo MonospacedFont
            {
                get;
                set;
            }

            public Color DefaultBackground
            {
                get;
                set;
            }

            public Color DefaultForeground
            {
                get;
                set;
            }

            public Color AlternateBackground
            {
                get;
                set;
            }

            public Color AlternateForeground
            {
                get;
                set;
            }

            public Color HighlightBackground
            {
                get;
                set;
            }

            public Color HighlightForeground
            {
                get;
                set;
            }

            public Color SelectionBackground
            {
                get;
                set;
            }

            public Color SelectionForeground
            {
                get;
                set;
            }

            public Color PositiveValuePrimary
            {
                get;
                set;
            }

            public Color PositiveValueSecondary
            {
                get;
                set;
            }
            public Color NegativeValuePrimary
            {
                get;
                set;
            }

            public Color NegativeValueSecondary
            {
                get;
                set;
            }

            public Color NeutralValuePrimary
            {
                get;
                set;
            }

            public Color NeutralValueSecondary
            {
                get;
                set;
            }

            public Color Delayed
            {
                get;
                set;
            }

            public Color StarValueActive
            {
                get;
                set;
            }

            public Color StarValueInactive
            {
                get;
                set;
            }

            public Color DiamondValueActive
            {
                get;
                set;
            }

            public Color DiamondValueInactive
            {
                get;
                set;
            }

            public Color CrownValueActive
            {
                get;
                set;
            }

            public Color CrownValueInactive
            {
                get;
                set;
            }

            public FontInfo TableHeaderFont
            {
                get;
                set;
            }

            public Color TableHeaderBackground
            {
                get;
                set;
            }

            public Color TableHeaderForeground
            {
                get;
                set;
            }

            public Color Link
            {
                get;
                set;
            }
            public Color Border
            {
                get;
                set;
            }

            public FontInfo InputFont
            {
                get;
                set;
            }

            public Color InputBackground
            {
                get;
                set;
            }

            public Color InputForeground
            {
                get;
                set;
            }

            public Color InputBorder
            {
                get;
                set;
            }

            public Color ErrorBackground
            {
                get;
                set;
            }

            public Color ErrorForeground
            {
                get;
                set;
            }

            public Color DisabledBackground
            {
                get;
                set;
            }

            public Color DisabledForeground
            {
                get;
                set;
            }

            public FontInfo ChartDefaultFont
            {
                get;
                set;
            }

            public Color ChartBackground
            {
                get;
                set;
            }

            public Color ChartForeground
            {
                get;
                set;
            }

            public Color ChartSeriesAreaDefaultBackground
            {
                get;
                set;
            }

            public Color ChartSeriesAreaAlternateBackground
            {
                get;
                set;
            }

            public Color ChartSeriesAreaForeground
            {
                get;
                set;
            }

            public Color ChartLegendBackground
            {
                get;
                set;
            }

            public Color ChartLegendForeground
            {
                get;
                set;
            }

            public Color ChartSeriesColor_0
            {
                get;
                set;
            }

            public Color ChartSeriesColor_1
            {
                get;
                set;
            }

            public Color ChartSeriesColor_2
            {
                get;
                set;
            }

            public Color ChartSeriesColor_3
            {
                get;
                set;
            }

            public Color ChartSeriesColor_4
            {
                get;
                set;
            }

            public Color ChartSeriesColor_5
            {
                get;
                set;
            }

            public Color ChartSeriesColor_6
            {
                get;
                set;
            }

            public Color ChartSeriesColor_7
            {
                get;
                set;
            }

            public Color ChartSeriesColor_8
            {
                get;
                set;
            }

            public Color ChartSeriesColor_9
            {
                get;
                set;
            }

            public Color ChartBorder
            {
                get;
                set;
            }

            public Color ChartGrid
            {
                get;
                set;
            }

            public int ChartDefaultWidth
            {
                get;
                set;
            }

            public Gradient ChartBackgroundGradient
            {
                get;
                set;
            }

            public Gradient ChartSeriesAreaDefaultBackgroundGradient
            {
                get;
                set;
            }

            public bool ChartSeriesAreaHasBackground
            {
                get;
                set;
            }

            public FontInfo ChartLegendFont
            {
                get;
                set;
            }

            public Color ChartSelection
            {
                get;
                set;
            }

            public Color ChartToolTipBackground
            {
                get;
                set;
            }

            public Color ChartToolTipForeground
            {
                get;
                set;
            }

            public FontInfo ChartDrawingToolFont
            {
                get;
                set;
            }

            public int ChartDrawingToolWidth
            {
                get;
                set;
            }

            public Color ChartDrawingToolColor_0
            {
                get;
                set;
            }

            public Color ChartDrawingToolColor_1
            {
                get;
                set;
            }

            public Color ChartPositiveValueBackground
            {
                get;
                set;
            }

            public Gradient ChartPositiveValueBackgroundGradient
            {
                get;
                set;
            }

            public Color ChartPositiveValueForeground
            {
                get;
                set;
            }

            public Color ChartNeutralValueBackground
            {
                get;
                set;
            }

            public Gradient ChartNeutralValueBackgroundGradient
            {
                get;
                set;
            }

            public Color ChartNeutralValueForeground
            {
                get;
                set;
            }

            public Color ChartNegativeValueBackground
            {
                get;
                set;
            }

            public Gradient ChartNegativeValueBackgroundGradient
            {
                get;
                set;
            }

            public Color ChartNegativeValueForeground
            {
                get;
                set;
            }

            public int ChartSeriesLineWidth
            {
                get;
                set;
            }

            public int ChartSeriesPointWidth
            {
                get;
                set;
            }

            public Gradient ChartSeriesGradient_0
            {
                get;
                set;
            }

            public Gradient ChartSeriesGradient_1
            {
                get;
                set;
            }

            public Gradient ChartSeriesGradient_2
            {
                get;
                set;
            }

            public Gradient ChartSeriesGradient_3
            {
                get;
                set;
            }

            public Gradient ChartSeriesGradient_4
            {
                get;
                set;
            }

            public Gradient ChartSeriesGradient_5
            {
                get;
                set;
            }

            public Gradient ChartSeriesGradient_6
            {
                get;
                set;
            }

            public Gradient ChartSeriesGradient_7
            {
                get;
                set;
            }

            public Gradient ChartSeriesGradient_8
            {
                get;
                set;
            }

            public Gradient ChartSeriesGradient_9
            {
                get;
                set;
            }

            public Color ChartScrollBar
            {
                get;
                set;
            }
        }
        #endregion

        #region private static fields
        private static AppearancesEditor instance = new AppearancesEditor();
        #endregion

        #region public constructors and destructors
        /// <summary>
        /// Creates an empty control. Editors appear only once Values is assigned.
        /// </summary>
        public AppearancesEditor()
        {
            InitializeComponent();
        }
        #endregion

        #region public methods
        #endregion

        #region public properties
        /// <summary>
        /// Setting this only swaps the painter's appearance, and existing groups keep the look they
        /// were built with. For editors to be created, it must be set, to an
        /// IDefaultFontAppearance, before Values is assigned.
        /// </summary>
        public IConfigAppearance ConfigAppearance
        {
            get
            {
                return this.controlPainter.Appearance;
            }
            set
            {
                this.controlPainter.Appearance = value;
            }
        }

        /// <summary>
        /// The rebuild runs only when a different reference is assigned. Setting the same instance
        /// again leaves the editors untouched, and setting null removes all editors and shrinks the
        /// control to 0 by 0.
        /// </summary>
        public EditableAppearances.Values Values
        {
            get
            {
                return this.values;
            }

            set
            {
                if (value != this.values)
                {
                    this.values = value;
                    this.CreateEditors();
                }
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Looks up the prefixed key, for example "AppearancesEditor.Colors". Without a translation
        /// table it returns the bare key, such as "Colors", with no prefix.
        /// </summary>
        private string GetText(string key)
        {
            var translations = AppUtils.Translations;
            if (translations != null)
            {
                return translations[translationPrefix + key];
            }
            else
            {
                return key;
            }
        }

        /// <summary>
        /// Unhooks the events before the list is emptied, so that editors being disposed no longer
        /// call back into this control.
        /// </summary>
        private void ClearEditors()
        {
            foreach (var editor in this.editors)
            {
                editor.ValueEdited -= this.editor_ValueEdited;
                editor.SelectionChanged -= this.editor_SelectionChanged;
            }
            this.editors.Clear();
        }

        /// <summary>
        /// Depth first: each child's own children are cleared and disposed before the child itself.
        /// The control passed in first, this one, is only emptied and never disposed.
        /// </summary>
        private void DisposeAndClearSubControls(Control control)
        {
            foreach (var sub in control.Controls.Cast<Control>())
            {
                this.DisposeAndClearSubControls(sub);
            }

            control.Controls.Clear();

            if (control != this)
            {
                control.Dispose();
            }
        }

        /// <summary>
        /// Each edit rebuilds the whole appearance from all values, not just the sender's.
        /// Invalidate(true) then repaints every child editor with the new preview appearance.
        /// </summary>
        private void editor_ValueEdited(ValueEditorBase sender)
        {
            ValueAppearance appearance;
            if (this.CreateAppearance(out appearance))
            {
                this.valuePainter.Appearance = appearance;
                this.Invalidate(true);
            }
        }

        /// <summary>
        /// Mirrors the selected editor's description into the info box. The null check covers
        /// events arriving when no info group exists.
        /// </summary>
        private void editor_SelectionChanged(ValueEditorBase sender, string text)
        {
            if (this.infoLabel != null)
            {
                this.infoLabel.Text = text;
            }
        }

        /// <summary>
        /// The property is found by name on ValueAppearance and must have exactly type T. For
        /// example, a ColorValue named "Link" sets the Color property Link, while a missing name or
        /// a FontInfo-typed property throws ArgumentException. The target arrives boxed as
        /// IAppearance because reflection writes into that box, while an unboxed struct would only
        /// receive a copy.
        /// </summary>
        private static void SetValue<T>(string name, ref IAppearance appearance, T value)
            where T : struct
        {
            var propertyInfo = typeof(ValueAppearance).GetProperty(name);
            if (propertyInfo != null)
            {
                if (propertyInfo.PropertyType == typeof(T))
                {
                    propertyInfo.SetValue(appearance, value, null);
                    return;
                }
            }

            throw new ArgumentException("Failed to set value on property '" + name + "'.");
        }

        /// <summary>
        /// Returns false, with a default-valued struct, when the configuration appearance has no
        /// DefaultFont. Otherwise every value is written into a single boxed copy, which is then
        /// unboxed as the result. An exception from SetValue escapes to the caller.
        /// </summary>
        private bool CreateAppearance(out ValueAppearance valueAppearance)
        {
            valueAppearance = new ValueAppearance();

            var defaultFontAppearance = this.controlPainter.Appearance as IDefaultFontAppearance;
            if (defaultFontAppearance != null)
            {
                valueAppearance.AppearancesEditorFont = defaultFontAppearance.DefaultFont;

                // Boxes the struct once, so every SetValue call below updates the same instance.
                IAppearance appearance = valueAppearance;
                // Each value is matched against the four known kinds in turn. A value of any other
                // kind is ignored here, but CreateEditors still rejects it later as unclaimed.
                foreach (var value in Values)
                {
                    var fontInfoValue = value as EditableAppearances.FontInfoValue;
                    if (fontInfoValue != null)
                    {
                        SetValue(value.Name, ref appearance, fontInfoValue.FontInfo);
                        continue;
                    }

                    var colorValue = value as EditableAppearances.ColorValue;
                    if (colorValue != null)
                    {
                        SetValue(value.Name, ref appearance, colorValue.Color);
                        continue;
                    }

                    var colorCoupleValue = value as EditableAppearances.ColorCoupleValue;
                    if (colorCoupleValue != null)
                    {
                        // A color couple fills two properties, named by Name0 and Name1, rather
                        // than the value's own Name.
                        SetValue(colorCoupleValue.Name0, ref appearance, colorCoupleValue.Color0);
                        SetValue(colorCoupleValue.Name1, ref appearance, colorCoupleValue.Color1);
                        continue;
                    }

                    var integerValue = value as EditableAppearances.IntegerValue;
                    if (integerValue != null)
                    {
                        // For an integer value, the target property is the name of the first entry
                        // from GetAllProperties, not Name.
                        SetValue(value.GetAllProperties().First().Name, ref appearance, integerValue.Integer);
                        continue;
                    }
                }

                valueAppearance = (ValueAppearance)appearance;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the first value whose Name equals name, or false with null when there is none.
        /// When names repeat, the later duplicates are never picked.
        /// </summary>
        private static bool TryGet<T>(IEnumerable<T> values, string name, out T value)
            where T : EditableAppearances.ValueBase
        {
            value = values.Where(v => v.Name == name).FirstOrDefault();
            return value != null;
        }

        /// <summary>
        /// Places the editor at the running cursor, hooks its events and advances x. Once x reaches
        /// 622, the cursor wraps to x = 7 and moves y down by the height plus 5. With width 150, x
        /// goes 7, 162, 317, 472 and then 627, so four editors fit per row. With width 57, ten
        /// editors fit before x reaches 627.
        /// </summary>
        private void AddEditor(ThemeGroupBox groupBox, ref int x, ref int y, ValueEditorBase editor, bool forceNewLine)
        {
            // check if the left coordinate was changed
            if (x > defaultEditorLeft  && forceNewLine)
            {
                this.SetNewLineCoordinates(ref x, ref y, editor.Height);
            }

            // The position is set here, after the caller has set the size, because the wrap below
            // uses editor.Height.
            editor.Location = new Point(x, y);
            editor.ValueEdited += this.editor_ValueEdited;
            editor.SelectionChanged += this.editor_SelectionChanged;
            groupBox.Controls.Add(editor);

            x += margin + editor.Width;

            if (x >= RightEditorMax)
            {
                this.SetNewLineCoordinates(ref x, ref y, editor.Height);
            }
        }

        private void SetNewLineCoordinates(ref int x, ref int y, int height)
        {
            x = defaultEditorLeft;
            y += margin + height;
        }

        /// <summary>
        /// The wrap threshold is smaller than the 629-pixel client width, so an editor ending past
        /// it still starts in the current row.
        /// </summary>
        private static int RightEditorMax
        {
            get
            {
                return 622;
            }
        }

        /// <summary>
        /// Takes every FontInfoValue out of the working list, including any whose name is not in
        /// fontInfoNames, which then gets no editor. The group height is fixed at 57 rather than
        /// following y. That holds the single row of four: a 20-pixel caption plus a 30-pixel
        /// editor.
        /// </summary>
        private void CreateFontInfoGroup(List<EditableAppearances.ValueBase> values, ref int groupY)
        {
            var valuesArray = Values.OfType<EditableAppearances.FontInfoValue>().ToArray();
            if (valuesArray.Length > 0)
            {
                // remove all values
                foreach (var value in valuesArray)
                {
                    values.Remove(value);
                }

                // create group
                this.fontInfoGroup = new ThemeGroupBox();
                this.fontInfoGroup.Border = GroupBoxBorder.Rounded;
                this.fontInfoGroup.Text = this.GetText(translationKeyFontInfos);
                this.fontInfoGroup.Location = new Point(margin, groupY);
                AppearanceUtil.ApplyAppearance(this.fontInfoGroup, this.ConfigAppearance);

                // update height
                var height = smallEditorWidth;
                this.fontInfoGroup.ClientSize = new Size(groupBoxClientWidth, height);

                // parameters for editors
                var size = new Size(defaultEditorWidth, defaultEditorHeight);
                var y = groupBoxCaptionHeight;
                var x = defaultEditorLeft;

                foreach (var name in fontInfoNames)
                {
                    EditableAppearances.FontInfoValue value;
                    if (TryGet(valuesArray, name, out value))
                    {
                        var editor = new FontInfoValueEditor(this.controlPainter, this.valuePainter, value);
                        editor.Size = size;
                        this.AddEditor(this.fontInfoGroup, ref x, ref y, editor, false);
                    }
                }

                this.Controls.Add(this.fontInfoGroup);
                // The next group starts 5 pixels below this one.
                groupY = this.fontInfoGroup.Bottom + margin;
            }
        }

        /// <summary>
        /// Claims values in colorsNames order from the working list, so values already claimed by
        /// the font group are not seen here. Each claimed value must be a color couple or a single
        /// color, or the rebuild throws.
        /// </summary>
        private void CreateColorsGroup(List<EditableAppearances.ValueBase> values, ref int groupY)
        {
            List<EditableAppearances.ValueBase> valuesList = new List<EditableAppearances.ValueBase>();

            // remove all values
            foreach (var name in colorsNames)
            {
                EditableAppearances.ValueBase value;
                if (TryGet(values, name, out value))
                {
                    valuesList.Add(value);
                    values.Remove(value);
                }
            }

            if (valuesList.Count > 0)
            {
                // create group
                this.colorsGroup = new ThemeGroupBox();
                this.colorsGroup.Border = GroupBoxBorder.Rounded;
                this.colorsGroup.Text = this.GetText(translationKeyColors);
                this.colorsGroup.Location = new Point(margin, groupY);
                AppearanceUtil.ApplyAppearance(this.colorsGroup, this.ConfigAppearance);

                // parameters for editors
                var size = new Size(defaultEditorWidth, defaultEditorHeight);
                var y = groupBoxCaptionHeight;
                var x = defaultEditorLeft;

                foreach (var value in valuesList)
                {
                    // create editor
                    ValueEditorBase editor;
                    if (value is EditableAppearances.ColorCoupleValue)
                    {
                        // ColorCoupleValue is tested before ColorValue, so an instance matching
                        // both gets the couple editor.
                        editor = ColorCoupleValueEditor.Create(this.controlPainter, this.valuePainter, (EditableAppearances.ColorCoupleValue)value);
                    }
                    else if (value is EditableAppearances.ColorValue)
                    {
                        editor = ColorValueEditor.Create(this.controlPainter, this.valuePainter, (EditableAppearances.ColorValue)value);
                    }
                    else
                    {
                        throw new ArgumentException("Invalid value type in CreateColorsGroup.");
                    }

                    editor.Size = size;
                    this.AddEditor(this.colorsGroup, ref x, ref y, editor, false);
                }

                // update height
                var height = y + 2;
                if (x != defaultEditorLeft)
                {
                    height += defaultEditorHeight + margin;
                }
                this.colorsGroup.ClientSize = new Size(groupBoxClientWidth, height);

                this.Controls.Add(this.colorsGroup);
                groupY = this.colorsGroup.Bottom + margin;
            }
        }

        /// <summary>
        /// Looks names up in the full Values set but removes the matches from the working list.
        /// Series colors use the narrow width so that all ten fit on one row, integers get an
        /// integer editor, and any other kind throws.
        /// </summary>
        private void CreateChartGroup(List<EditableAppearances.ValueBase> values, ref int groupY)
        {
            List<EditableAppearances.ValueBase> valuesList = new List<EditableAppearances.ValueBase>();

            // remove all values
            foreach (var name in chartNames)
            {
                EditableAppearances.ValueBase value;
                if (TryGet<EditableAppearances.ValueBase>(this.Values, name, out value))
                {
                    valuesList.Add(value);
                    values.Remove(value);
                }
            }

            if (valuesList.Count > 0)
            {
                // create group
                this.chartGroup = new ThemeGroupBox();
                this.chartGroup.Border = GroupBoxBorder.Rounded;
                this.chartGroup.Text = this.GetText(translationKeyChart);
                this.chartGroup.Location = new Point(margin, groupY);
                AppearanceUtil.ApplyAppearance(this.chartGroup, this.ConfigAppearance);

                int width = 0;

                // parameters for editors
                var y = groupBoxCaptionHeight;
                var x = defaultEditorLeft;

                foreach (var value in valuesList)
                {
                    width = defaultEditorWidth;

                    // create editor
                    ValueEditorBase editor;
                    if (value is EditableAppearances.ColorCoupleValue)
                    {
                        editor = ColorCoupleValueEditor.Create(this.controlPainter, this.valuePainter, (EditableAppearances.ColorCoupleValue)value);
                    }
                    else if (value is EditableAppearances.ColorValue)
                    {
                        editor = ColorValueEditor.Create(this.controlPainter, this.valuePainter, (EditableAppearances.ColorValue)value);
                        // Only the ten series colors are narrowed. The other chart colors keep
                        // width 150.
                        if (value.Name.StartsWith("ChartSeriesColor_"))
                        {
                            width = smallEditorWidth;
                        }
                    }
                    else if (value is EditableAppearances.IntegerValue)
                    {
                        editor = IntegerValueEditor.Create(this.controlPainter, this.valuePainter, (EditableAppearances.IntegerValue)value);
                    }
                    else
                    {
                        throw new ArgumentException("Invalid value type in CreatechartGroup.");
                    }

                    editor.Size = new Size(width, defaultEditorHeight);
                    // The row break is requested only for names in chartNewLine. The earlier wrap
                    // after ten series colors already puts x back at 7, so ChartPositiveValue
                    // causes no blank row.
                    this.AddEditor(this.chartGroup, ref x, ref y, editor, chartNewLine.Contains(value.Name));
                }

                // update height
                var height = y + 2;
                if (x != defaultEditorLeft)
                {
                    height += defaultEditorHeight + margin;
                }
                this.chartGroup.ClientSize = new Size(groupBoxClientWidth, height);

                this.Controls.Add(this.chartGroup);
                groupY = this.chartGroup.Bottom + margin;
            }
        }

        /// <summary>
        /// The info group's height comes from the preview painter's text height. It is three text
        /// lines plus the 20-pixel caption, the margin and 2 pixels, so the label shows three lines
        /// of selection text.
        /// </summary>
        private void CreateInfoGroup(int groupY)
        {
            this.infoGroup = new ThemeGroupBox();
            this.infoGroup.Border = GroupBoxBorder.Rounded;
            this.infoGroup.Text = this.GetText(translationKeyInfo);
            this.infoGroup.Location = new Point(margin, groupY);

            // height
            
            int height;
            // A temporary Graphics is used only to measure the text and is released by the using
            // block.
            using (var graphics = new GdiGraphics(this.CreateGraphics(), false))
            {
                var metric = this.valuePainter.GetTextMetric(graphics, PainterFont.AppearancesEditor);
                height = 3 * metric.Height;
            }
            height = groupBoxCaptionHeight + height + margin + 2;
            this.infoGroup.ClientSize = new Size(groupBoxClientWidth, height);

            this.infoLabel = new UltraLabel();
            this.infoLabel.Dock = DockStyle.Fill;
            this.infoGroup.Controls.Add(this.infoLabel);

            this.Controls.Add(this.infoGroup);

            AppearanceUtil.ApplyAppearance(this.infoGroup, this.ConfigAppearance);
        }

        /// <summary>
        /// The order matters. Unhook events, dispose the old child controls, reset the fields, then
        /// build the groups top to bottom with groupY passed along. Each group removes its values
        /// from the working copy, so whatever remains afterwards had no editor.
        /// </summary>
        private void CreateEditors()
        {
            this.SuspendLayout();

            this.ClearEditors();

            this.DisposeAndClearSubControls(this);

            this.fontInfoGroup = null;
            this.colorsGroup = null;
            this.chartGroup = null;
            this.infoGroup = null;

            this.infoLabel = null;

            ValueAppearance appearance;
            // Groups are built only when there are values and the configuration supplies a default
            // font. Otherwise the control is left empty at size 0 by 0.
            if (!(this.values == null) && this.CreateAppearance(out appearance))
            {
                this.valuePainter.Appearance = appearance;

                // Works on a copy, so removing claimed values never changes the assigned set.
                var values = new List<EditableAppearances.ValueBase>(this.values);

                var groupY = margin;

                this.CreateFontInfoGroup(values, ref groupY);
                this.CreateColorsGroup(values, ref groupY);
                this.CreateChartGroup(values, ref groupY);
                this.CreateInfoGroup(groupY);

                // Any leftover value is logged by name and then raises ApplicationException, so a
                // partly built editor is not shown silently.
                if (values.Count > 0)
                {
                    var message = "Für folgende Werte konnten keine Editoren erzeugt werden: " + string.Join(", ", values.Select(v => v.Name).ToArray());
                    AppUtils.Logger.Error(message);
                    throw new ApplicationException("Failed to create editors for all values.");
                }
            }

            // The control is sized to the info group, which is the lowest group, plus the margins.
            // When no groups were built, the size is 0 by 0.
            var lastControl = this.infoGroup as Control;
            if (lastControl != null)
            {
                this.Size = new Size(lastControl.Width + 2 * margin, lastControl.Bottom + margin);
            }
            else
            {
                this.Size = new Size(0, 0);
            }

            this.ResumeLayout();
        }
        #endregion

        #region disponse
        /// <summary>
        /// Disposes the designer container. Child controls are left to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region component designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }
}
