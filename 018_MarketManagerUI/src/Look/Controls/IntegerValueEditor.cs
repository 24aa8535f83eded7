/*
 * Base class for editors of integer appearance values. The constructor rejects a null value,
 * stores it and looks up the translated caption under the "IntegerValueEditor." prefix plus the
 * value's name. Create picks the concrete editor from the value's name.
 */
using Raldator.Gdi;
using System;
using System.Windows.Forms;

namespace MarketManager.Ui.Look.Controls
{
    internal abstract class IntegerValueEditor : ValueEditorBase<EditableAppearances.IntegerValue>
    {
        const string translationPrefix = "IntegerValueEditor.";

        protected string displayName;

        protected IntegerValueEditor(ConfigPainter controlPainter, ContentPainter valuePainter, EditableAppearances.IntegerValue value)
            : base(controlPainter, valuePainter)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            Value = value;
            // The caption is set once here, so later changes to the value's name are not picked
            // up.
            displayName = ValueEditorBase.GetTranslation(translationPrefix, value.Name);
        }

        public static IntegerValueEditor Create(ConfigPainter controlPainter, ContentPainter valuePainter, EditableAppearances.IntegerValue value)
        {
            // Four names map to LineWidthEditor. Any other name throws ArgumentException, so a new
            // integer setting needs its own case here.
            switch (value.Name)
            {
                case "DefaultWidth":
                case "ChartSeriesLineWidth":
                case "ChartSeriesPointWidth":
                case "ChartDrawingToolWidth":
                    return new LineWidthEditor(controlPainter, valuePainter, value);
                default:
                    throw new ArgumentException(string.Format("Invalid value {0} in IntegerValueEditor.Create()", value.Name));
            }
        }
    }
}
