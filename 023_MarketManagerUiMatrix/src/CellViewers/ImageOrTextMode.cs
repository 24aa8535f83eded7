namespace MarketManager.Ui.Matrix.CellViewers
{
    /// <summary>
    /// defines if the value should be displayed left value, right value or something else?
    /// </summary>
    public enum ImageOrTextMode
    {
        /// <summary>
        /// Display text
        /// </summary>
        Text = 0,

        /// <summary>
        /// Display image
        /// </summary>
        Image = 1,

        /// <summary>
        /// Display both,image and text
        /// </summary>
        ImageAndText = 2,

        /// <summary>
        /// Display both,text and image
        /// </summary>
        TextAndImage = 3
    }
}
