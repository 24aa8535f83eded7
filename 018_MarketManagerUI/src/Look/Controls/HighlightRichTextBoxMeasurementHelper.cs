using System;
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Look.Controls
{
    /// <summary>
    /// Measures the height wrapped text needs by loading it into a rich text box of fixed width and
    /// catching the ContentsResized size.
    /// </summary>
    internal static class HighlightRichTextBoxMeasurementHelper
    {
        /// <summary>
        /// Shared result field that the event handler fills; the lock keeps calls from overwriting
        /// each other's value.
        /// </summary>
        private static Size calculatedSize = Size.Empty;

        // Since the HighlightRichTextBoxMeasurementHelper is a static class and there is only one instance for all the threads,
        // lock the whole logic.
        private static object lockObject = new object();


        #region Static Methods

        /// <summary>
        /// Calculates the Height of the rich text box needed for display.
        /// </summary>
        /// <param name="text">Text to be displayed</param>
        /// <param name="width">Width of the rich text box</param>
        /// <param name="font">Font to be used when displaying</param>
        /// <returns>Height of the Rich Text Box</returns>
        public static int GetHeight(string text, int width, Font font)
        {
            lock (lockObject)
            {
                try
                {
                    // Null or empty text throws ArgumentNullException, and width must be at least
                    // 1.
                    if (String.IsNullOrEmpty(text)) throw new ArgumentNullException("text");
                    if (width <= 0) throw new ArgumentOutOfRangeException("width");
                    if (font == null) throw new ArgumentNullException("font");

                    using (HighlightRichTextBox richTextBox = GetConfiguredRichTextBox(width, font))
                    {
                        // The handler is attached only while Text is set, because the resize event
                        // reports the needed size during that assignment.
                        richTextBox.ContentsResized += RichTextBox_ContentsResized;
                        richTextBox.Text = text;
                        richTextBox.ContentsResized -= RichTextBox_ContentsResized;

                        // If no resize event fired, this is the Empty size's height, 0.
                        return calculatedSize.Height;
                    }
                }
                finally
                {
                    // Clears the shared size even on a throw, so the next call can't return a
                    // stale height.
                    Reset();
                }
            }
        }

        /// <summary>
        /// Sees to it that the HighlightRichTextBox has the needed specifications.
        /// </summary>
        /// <param name="width"></param>
        /// <param name="font"></param>
        /// <returns></returns>
        private static HighlightRichTextBox GetConfiguredRichTextBox(int width, Font font)
        {
            HighlightRichTextBox richTextBox = new HighlightRichTextBox();
            richTextBox.Width = width;
            // These two next lines prevent us from always getting back the maximum size.
            richTextBox.MinimumSize = new Size(width, 0);
            richTextBox.MaximumSize = new Size(width, 0);            
            richTextBox.Font = font;
            // Creates the control handle so that setting Text lays out the text and raises
            // ContentsResized.
            richTextBox.CreateControl();

            return richTextBox;
        }

        /// <summary>
        /// Event handler for the rich text box content resized. This method retrieves the needed height.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void RichTextBox_ContentsResized(object sender, ContentsResizedEventArgs e)
        {
            calculatedSize = e.NewRectangle.Size;
        }

        /// <summary>
        /// Resets the calculated size.
        /// </summary>
        private static void Reset()
        {
            calculatedSize = Size.Empty;
        }

        #endregion // Static Methods
    }
}
