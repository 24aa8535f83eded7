/*
 * Two appearance value types, one for content and one for configuration, that carry nothing but a
 * theme name.
 */
namespace MarketManager.Ui.Look
{
    public struct EmptyContentAppearance : IContentAppearance
    {
        public string ThemeName
        {
            get;
            set;
        }
    }

    public struct EmptyConfigAppearance : IConfigAppearance
    {
        public string ThemeName
        {
            get;
            set;
        }
    }
}
