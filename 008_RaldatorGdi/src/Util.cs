using System.Diagnostics;

namespace Raldator.Gdi
{
    /// <summary>
    /// Holds process-wide settings; its state is static.
    /// </summary>
    public class Util
    {
        /// <summary>
        /// Defaults to errors only.
        /// </summary>
        private static TraceLevel traceLevel = TraceLevel.Error;

        /// <summary>
        /// Gets or sets the the trace level for the trace output.
        /// </summary>
        public static TraceLevel TraceLevel
        {
            get
            {
                return traceLevel;
            }
            set
            {
                if (value != traceLevel)
                {
                    traceLevel = value;
                }
            }
        }
    }
}
