namespace Galsato.DataAnalyticsXL.UI.Translations
{
    /// <summary>
    /// Names the add-in UI's text resources (Translations.resx, embedded as
    /// Galsato.DataAnalyticsXL.UI.Translations.Translations.resources); the forms read them with
    /// a ComponentResourceManager of this type.
    /// </summary>
    public class Translations
    {
    }
}
