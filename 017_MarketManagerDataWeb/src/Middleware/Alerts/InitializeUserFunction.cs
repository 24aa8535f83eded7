/*
 * Wraps the middleware's INITIALIZE_USER call. Instead of building a new request per read, it
 * serializes the caller's InitializeUserRequest itself after writing Culture and a fresh Header
 * into it, and keeps the whole InitializeUserResponse as ResponseData. Errors are reported in
 * ErrorCode and ErrorMessage, with 99 for exceptions.
 */
using System;
using MarketManager.Data.Common;
using Galsato.Middleware.DataModel.Alert;

namespace MarketManager.Data.Web.Middleware.Alerts
{
    public class InitializeUserFunction : AlertFunctionBase
    {
        byte[] response;
        /// <summary>
        /// The request object itself, not just its payload; RequestBlock writes into it.
        /// </summary>
        private InitializeUserRequest inputData = new InitializeUserRequest();
       
        /// <summary>
        /// Holds the full reply, including its Error member.
        /// </summary>
        private InitializeUserResponse responseData;

        /// <summary>
        /// Gets or sets the input data.
        /// </summary>
        public InitializeUserRequest InputData
        {
            get { return inputData; }
            set { inputData = value; }
        }

        public InitializeUserResponse ResponseData
        {
            get { return responseData; }
            set { responseData = value; }
        }

        /// <summary>
        /// Gets the function name.
        /// </summary>
        protected override string FunctionName
        {
            get { return "/INITIALIZE_USER"; }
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
                    // Each read of RequestBlock overwrites Culture and Header on the object held
                    // in InputData, so values a caller placed there are replaced.
                    InputData.Culture = "";
                    InputData.Header = CreateHeader();

                    return Serialize<InitializeUserRequest>(InputData);
                }
                catch (Exception ex)
                {
                    ErrorCode = 99;
                    ErrorMessage = ex.Message;
                    // Null marks a build failure recorded as code 99.
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the response.
        /// </summary>
        public override byte[] Response
        {
            get { return response; }
            set
            {
                try
                {
                    response = value;
                    InitializeUserResponse resp = this.Deserialize<InitializeUserResponse>(value);
                    // The whole reply is kept, so callers can read any field of it; it is stored
                    // before the error check.
                    responseData = resp;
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
