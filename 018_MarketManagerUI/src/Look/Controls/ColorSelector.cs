/*
 * Combines a recent-colors list, a known-colors palette and a color editor into one dialog, using
 * a single shared instance. When either palette reports a non-null selection, the other palette
 * and the editor are updated to match. When the editor's color changes, both palettes are updated.
 * A double-click in any of the three is re-raised as ColorDoubleClicked. ShowDialog loads the
 * color and the transparency option into the shared instance and shows it through ThemeDialog; on
 * OK it copies the edited color back to the caller.
 */
using System.Collections.Generic;

using Raldator.Util;
using System.Drawing;


using System.Windows.Forms;




namespace MarketManager.Ui.Look.Controls

{
    public partial class ColorSelector : UserControl, IConfigDialogControl

    {

        /// <summary>
        /// The constructor is private, so the static instance is the only one. Its recent-colors
        /// list is therefore kept from one dialog to the next.
        /// </summary>
        private ColorSelector()

    	{

    		InitializeComponent();

        }



        #region Dialog



        private static ColorSelector instance = new ColorSelector();



        public event EventDelegate<ColorSelector, Color> ColorDoubleClicked;

        private void OnColorDoubleClicked(Color color)

        {

            // The null check means a double-click with no subscribers does nothing.
            if (ColorDoubleClicked != null)

            {

                ColorDoubleClicked(this, color);

            }

        }



        public bool ShowTransparent

        {

            get { return knownColors.ShowTransparent; }

            set { knownColors.ShowTransparent = value; }

        }



        public Color Color

        {

            get { return colorEditor.Color; }

            set { colorEditor.Color = value; }

        }



        private void recentColors_SelectedColorChanged(RecentColorsControl sender, Color? color)

        {

            // A null selection (nothing picked) is ignored, so the other palette and the editor
            // keep their current color.
            if (color.HasValue)

            {

                knownColors.SelectedColor = color.Value;

                colorEditor.Color = color.Value;

            }

        }



        private void knownColors_SelectedColorChanged(KnownColorsControl sender, Color? color)

        {

            if (color.HasValue)

            {

                recentColors.SelectedColor = color.Value;

                colorEditor.Color = color.Value;

            }

        }



        /// <summary>
        /// The editor's color is pushed into both palettes so they highlight whatever has just been
        /// edited.
        /// </summary>
        private void colorEditor_ColorChanged(ColorEditor sender, Color color)

        {

            knownColors.SelectedColor = color;

            recentColors.SelectedColor = color;

        }



        private void recentColors_ColorDoubleClicked(RecentColorsControl sender, Color color)

        {

            OnColorDoubleClicked(color);

        }



        private void knownColors_ColorDoubleClicked(KnownColorsControl sender, Color color)

        {

            OnColorDoubleClicked(color);

        }



        private void colorEditor_ColorDoubleClicked(ColorEditor sender, Color color)

        {

            OnColorDoubleClicked(color);

        }



        public void ButtonClicked(string buttonId)

        {

            // Only the Ok id records the editor's current color in the recent list; every other
            // button id is ignored.
            if (buttonId == CustomButtonDefinition.Ok.Id)

            {

                recentColors.Insert(Color);

            }

        }



        public void CheckChanged(bool isChecked)

        {

        }



        public ICollection<CustomButtonDefinition> ButtonCollection

        {

            get { return CustomButtonDefinition.Sets.OkCancel; }

        }



        public static bool ShowDialog(ref Color color, bool showTransparent)

        {

            // Both properties are set on every call, because the shared instance would otherwise
            // keep the color and option from the previous dialog.
            instance.Color = color;

            instance.ShowTransparent = showTransparent;



            if (ThemeDialog.ShowConfigControl(instance, null) == System.Windows.Forms.DialogResult.OK)

            {

                // The caller's color is overwritten only on OK. On any other result it is left
                // unchanged and false is returned.
                color = instance.Color;

                return true;

            }

            return false;

        }



        public static bool ShowDialog(ref Color color)

        {

            // This overload passes false, so the transparent choice is hidden.
            return ColorSelector.ShowDialog(ref color, false);

        }



        #endregion//Dialog

    }

}
