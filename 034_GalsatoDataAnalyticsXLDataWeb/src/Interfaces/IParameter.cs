using Raldator.Common.Data;

namespace Galsato.DataAnalyticsXL.Data.Web.Interfaces
{
    /// <summary>
    /// Interface for myTSData Parameter.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IParameter
    {
        /// <summary>
        /// Gets or sets the instrument string.
        /// </summary>
        /// <value>
        /// The instrument.
        /// </value>
        string Instrument { get; set; }

        /// <summary>
        /// A numeric ID that was find for the instrument string.
        /// </summary>
        int Id { get; }

        /// <summary>
        /// Gets or sets the user.
        /// </summary>
        /// <value>
        /// The user.
        /// </value>
        string User { get; set; }

        /// <summary>
        /// Gets or sets the application identifier.
        /// </summary>
        /// <value>
        /// The application identifier.
        /// </value>
        string AppId { get; set; }

        /// <summary>
        /// Gets or sets the type of the authentication.
        /// </summary>
        /// <value>
        /// The type of the authentication.
        /// </value>
        string AuthType { get; set; }        
    }

}
