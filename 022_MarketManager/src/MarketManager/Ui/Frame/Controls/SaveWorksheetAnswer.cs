namespace MarketManager.Ui.Frame.Controls
{
    /// <summary>
    /// This enum represents the user decesion in the form SaveWorkSheetBeforeClosingForm.
    /// </summary>
    public enum SaveWorksheetAnswer
    {
        /// <summary>
        /// User hasn't made a valid decesion yet.
        /// </summary>
        None,
        /// <summary>
        /// User wants to save the selected worksheet.
        /// </summary>
        Yes,
        /// <summary>
        /// User wants to save all worksheets, which changed.
        /// </summary>
        YesAll,
        /// <summary>
        /// User doesnt' want to save the selected worksheet.
        /// </summary>
        No,
        /// <summary>
        /// User i doesn't want not to save any changed worksheet.
        /// </summary>
        NoAll,
        /// <summary>
        /// User canceled to quit the whole application.
        /// </summary>
        Cancel
    }
}
