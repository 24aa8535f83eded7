using Raldator.Common.Data;

namespace Galsato.DataAnalyticsXL.Data.Web.Interfaces
{
    /// <summary>
    /// Base interface for myTSData Parameter
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IParameterBase : IParameter
    {
        /// <summary>
        /// Trys the get additional parameter (object).
        /// </summary>
        /// <param name="key">The name of the parameter..</param>
        /// <param name="parameter">The value of the parameter.</param>
        /// <returns><c>true</c> if the parameter is found, otherwise <c>false</c>.</returns>
        bool TryGetAdditionalParameter(string key, out object parameter);

        /// <summary>
        /// Trys the get additional parameter (string).
        /// </summary>
        /// <param name="key">The name of the parameter..</param>
        /// <param name="parameter">The value of the parameter.</param>
        /// <returns><c>true</c> if the parameter is found, otherwise <c>false</c>.</returns>
        bool TryGetAdditionalParameter(string key, out string parameter);

        /// <summary>
        /// Trys the get additional parameter (bool).
        /// </summary>
        /// <param name="key">The name of the parameter..</param>
        /// <param name="parameter">The value of the parameter.</param>
        /// <returns><c>true</c> if the parameter is found, otherwise <c>false</c>.</returns>
        bool TryGetAdditionalParameter(string key, out bool parameter);

        /// <summary>
        /// Trys the get additional parameter (double).
        /// </summary>
        /// <param name="key">The name of the parameter..</param>
        /// <param name="parameter">The value of the parameter.</param>
        /// <returns><c>true</c> if the parameter is found, otherwise <c>false</c>.</returns>
        bool TryGetAdditionalParameter(string key, out double parameter);


        /// <summary>
        /// Sets the additional parameter.
        /// </summary>
        /// <param name="key">The name of the parameter..</param>
        /// <param name="parameter">The parameter value, any content allowed.</param>
        /// <returns><c>true</c> if the parameter is changed, otherwise <c>false</c>.</returns>
        bool SetAdditionalParameter(string key, object parameter);
    }
}
