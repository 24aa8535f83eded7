/*
 * Gives the add-in UI's message and window-title texts as static properties, each looking up its
 * own fixed key in one embedded resource table. All properties go through the single
 * ResourceManager, which is made on first use and then kept for the life of the process. Each read
 * takes CultureInfo.CurrentUICulture anew, so a culture change on the calling thread shows in the
 * next text read.
 */
using System.Globalization;
using System.Resources;

namespace Galsato.DataAnalyticsXL.UI
{
    /// <summary>
    /// The Convensys texts of the add-in UI (Resource.resx), in the current UI culture.
    /// </summary>
    internal class Resource
    {
        /// <summary>
        /// Null until the ResourceManager getter first runs; after that the same instance serves
        /// every property.
        /// </summary>
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    // The base name must match the manifest name of the embedded Resource
                    // resources in this assembly; if no such resources are found, GetString throws
                    // MissingManifestResourceException instead of returning a text.
                    resourceManager = new ResourceManager("Galsato.DataAnalyticsXL.UI.Resource", typeof(Resource).Assembly);
                }
                return resourceManager;
            }
        }

        internal static string CONVENSYS_FUNCTION_SYMBOL_ERROR
        {
            // Each property looks its key up on every call. ResourceManager falls back from the UI
            // culture to its parent cultures and then to the neutral resources, and returns null
            // when no level holds the key.
            get { return ResourceManager.GetString("CONVENSYS_FUNCTION_SYMBOL_ERROR", CultureInfo.CurrentUICulture); }
        }

        internal static string DATE_FROM_BEFORE_DATE_TO
        {
            get { return ResourceManager.GetString("DATE_FROM_BEFORE_DATE_TO", CultureInfo.CurrentUICulture); }
        }

        internal static string DATE_FROM_NOT_FOUND
        {
            get { return ResourceManager.GetString("DATE_FROM_NOT_FOUND", CultureInfo.CurrentUICulture); }
        }

        internal static string DATE_TO_NOT_FOUND
        {
            get { return ResourceManager.GetString("DATE_TO_NOT_FOUND", CultureInfo.CurrentUICulture); }
        }

        internal static string ERROR_PARSING_DATE_FROM
        {
            get { return ResourceManager.GetString("ERROR_PARSING_DATE_FROM", CultureInfo.CurrentUICulture); }
        }

        internal static string ERROR_PARSING_DATE_TO
        {
            get { return ResourceManager.GetString("ERROR_PARSING_DATE_TO", CultureInfo.CurrentUICulture); }
        }

        internal static string ERROR_PARSING_INPUT_PARAMETER
        {
            get { return ResourceManager.GetString("ERROR_PARSING_INPUT_PARAMETER", CultureInfo.CurrentUICulture); }
        }

        internal static string FIELDH_NOT_FOUND
        {
            get { return ResourceManager.GetString("FIELDH_NOT_FOUND", CultureInfo.CurrentUICulture); }
        }

        /// <summary>
        /// The key is matched by this exact spelling, so the resx entry must carry the same name;
        /// changing the spelling on only one side makes this property return null.
        /// </summary>
        internal static string INSTRUMENTSEARCH_NOT_SUCCESSFULL
        {
            get { return ResourceManager.GetString("INSTRUMENTSEARCH_NOT_SUCCESSFULL", CultureInfo.CurrentUICulture); }
        }

        internal static string MISSING_SYMBOL_COL
        {
            get { return ResourceManager.GetString("MISSING_SYMBOL_COL", CultureInfo.CurrentUICulture); }
        }

        internal static string ONLY_ONE_FUNCTION
        {
            get { return ResourceManager.GetString("ONLY_ONE_FUNCTION", CultureInfo.CurrentUICulture); }
        }

        internal static string PERIOD_NOT_FOUND
        {
            get { return ResourceManager.GetString("PERIOD_NOT_FOUND", CultureInfo.CurrentUICulture); }
        }

        internal static string SYMBOL_FUNCTION_NOT_LAST
        {
            get { return ResourceManager.GetString("SYMBOL_FUNCTION_NOT_LAST", CultureInfo.CurrentUICulture); }
        }

        internal static string WINDOWHEADER_ADVICE
        {
            get { return ResourceManager.GetString("WINDOWHEADER_ADVICE", CultureInfo.CurrentUICulture); }
        }

        internal static string WINDOWHEADER_ERROR
        {
            get { return ResourceManager.GetString("WINDOWHEADER_ERROR", CultureInfo.CurrentUICulture); }
        }

        internal static string WORKSHEET_PROTECTED
        {
            get { return ResourceManager.GetString("WORKSHEET_PROTECTED", CultureInfo.CurrentUICulture); }
        }
    }
}
