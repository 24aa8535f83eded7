/*
 * Adds a typed value of T to the editor base. Assigning a different value stores it and triggers a
 * redraw. SelectedProperties asks that value for the property names under the selected rectangle.
 */
using Raldator.Util;



namespace MarketManager.Ui.Look.Controls

{
    internal abstract class ValueEditorBase<T> : ValueEditorBase

        where T : EditableAppearances.ValueBase

    {

        protected T value;



        public ValueEditorBase(ConfigPainter controlPainter,

            ContentPainter valuePainter)

            : base(controlPainter, valuePainter)

        {

        }



        public T Value

        {

            get { return value; }

            set

            {

                // Assigning the value the editor already holds skips the Invalidate call.
                if (value != this.value)

                {

                    this.value = value;

                    Invalidate();

                }

            }

        }



        protected override string SelectedProperties

        {

            get

            {

                // Returns an empty string when no value is set or when no rectangle is selected.
                if ((value != null) && SelectedRectangle.HasValue)

                {

                    return value.GetPropertyNames(SelectedRectangle.Value);

                }

                return string.Empty;

            }

        }



    }

}
