/*
 * Fetches the server language list through GET_SERVER_LANGUAGES. The request needs no input beyond
 * culture and header, so the class has no InputData; the reply assigned to Response is parsed and
 * its LanguageList exposed through Result, with failures reported through ErrorCode and
 * ErrorMessage.
 */
using System;
using MarketManager.Data.Common;
using Galsato.Middleware.DataModel.Alert;

namespace MarketManager.Data.Web.Middleware.Alerts
{
    public class GetAlertServerLanguagesFunction : AlertFunctionBase
    {
        /// <summary>
        /// Raw reply, kept as given even if it cannot be parsed.
        /// </summary>
        byte[] response;
        /// <summary>
        /// Null until a reply is parsed; a later failed parse leaves the previous value in place.
        /// </summary>
        private GetAlertServerLanguagesResult result;
       
        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        public GetAlertServerLanguagesResult Result
        {
            get { return result; }
            set { result = value; }
        }

        /// <summary>
        /// Gets the function name.
        /// </summary>
        protected override string FunctionName
        {
            get { return "/GET_SERVER_LANGUAGES"; }
        }
        /// <summary>
        /// Gets the address to call.
        /// </summary>
        public override string Address
        {
            get { return BaseUrl + FunctionName + "?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML"; }
        }

        /// <summary>
        /// Gets the request block.
        /// </summary>
        public override byte[] RequestBlock
        {
            get
            {
                try
                {
                    GetAlertServerLanguagesRequest req = new GetAlertServerLanguagesRequest();
                    // Only culture and a fresh header go into this request.
                    req.Culture = "";
                    req.Header = CreateHeader();
                    return Serialize<GetAlertServerLanguagesRequest>(req);
                }
                catch (Exception ex)
                {
                    ErrorCode = 99;
                    ErrorMessage = ex.Message;
                    // Null tells the caller the body could not be built; see ErrorMessage.
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the response.
        /// </summary>
        public override byte[] Response
        {
            get
            {
                return response;
            }
            set
            {
                try
                {
                    response = value;
                    GetAlertServerLanguagesResponse resp = Deserialize<GetAlertServerLanguagesResponse>(value);
                    // Set before the error check, so Result may be filled even when the middleware
                    // reports an error.
                    Result = resp.LanguageList;
                    if (HasError(resp.Error))
                    {
                        ErrorCode = (int)resp.Error.ErrorCode;
                        ErrorMessage = resp.Error.ErrorMessage;
                    }
                }
                catch (Exception ex)
                {
                    ErrorCode = 99;
                    ErrorMessage = ex.Message;
                }
            }
        }
    }
}
