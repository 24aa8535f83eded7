/*
 * Resolves the Theme named by an appearance through the MainUi singleton's ThemeManager. When the
 * name, the MainUi instance, the manager or the theme is missing, it logs a warning that names the
 * failed step.
 */
using MarketManager.Core;

namespace MarketManager.Ui.Look
{
    public static class IAppearanceEx
    {
        private const string traceClassId = "IAppearanceEx";

        /// <summary>
        /// Every failure path falls through to the end, which sets theme to null and returns false.
        /// </summary>
        public static bool TryGetTheme(this IAppearance appearance, out Theme theme)
        {
            var themeName = appearance.ThemeName;
            // A null or empty name is rejected before MainUi is touched.
            if (string.IsNullOrEmpty(themeName))
            {
                AppUtils.Logger.Warn("Failed to resolve theme from appearance (no theme name).");
            }
            else
            {
                var mainUi = MainUi.Instance;
                if (mainUi != null)
                {
                    var themeManager = mainUi.ThemeManager;
                    if (themeManager != null)
                    {
                        if (themeManager.TryGet(themeName, out theme))
                        {
                            return true;
                        }

                        AppUtils.Logger.Warn("Failed to resolve theme from appearance (unknown theme) '" + themeName + "'.");
                    }
                    else
                    {
                        AppUtils.Logger.Warn("Failed to resolve theme from appearance (no ThemeManager) '" + themeName + "'.");
                    }
                }
                else
                {
                    AppUtils.Logger.Warn("Failed to resolve theme from appearance (no MainUi) '" + themeName + "'.");
                }
            }

            theme = null;
            return false;
        }
    }
}
