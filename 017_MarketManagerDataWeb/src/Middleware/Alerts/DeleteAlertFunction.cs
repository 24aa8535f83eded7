/*
 * Calls the middleware's DELETE_ALERT function: InputData is wrapped with a header into a
 * DeleteAlertRequest when RequestBlock is read, and the reply bytes assigned to Response are
 * parsed into ResponseData. Failures are not thrown; they surface through ErrorCode and
 * ErrorMessage, with 99 for local exceptions and the middleware's own code otherwise.
 */
using System;
using MarketManager.Data.Common;
using Galsato.Middleware.DataModel.Alert;

namespace MarketManager.Data.Web.Middleware.Alerts
{
    public class DeleteAlertFunction : AlertFunctionBase
    {
        /// <summary>
        /// Last reply as assigned, kept even when parsing it fails because it is stored first.
        /// </summary>
        byte[] response;

        private AlertUserInput inputData = new AlertUserInput();
        /// <summary>
        /// Gets or sets the input data.
        /// </summary>
        public AlertUserInput InputData
        {
            get { return inputData; }
            set { inputData = value; }
        }

        private AlertReturnMessage responseData;
        public AlertReturnMessage ResponseData
        {
            get { return responseData; }
            set { responseData = value; }
        }

        /// <summary>
        /// Gets the function name.
        /// </summary>
        protected override string FunctionName
        {
            get { return "/DELETE_ALERT"; }
        }
        /// <summary>
        /// Gets the address to call.
        /// </summary>
        public override string Address
        {
            // Example: a base address B yields B/DELETE_ALERT?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML.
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
                    // Built anew on each read, with a new header, so later changes to InputData
                    // show up in the next request.
                    DeleteAlertRequest req = new DeleteAlertRequest();
                    req.Culture= "";
                    req.Header= CreateHeader();
                    req.InputDeleteData = inputData;
                    return Serialize<DeleteAlertRequest>(req);
                }
                catch (Exception ex)
                {
                    // A failed build returns null and records code 99 with the exception text.
                    ErrorCode = 99;
                    ErrorMessage = ex.Message;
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
                    DeleteAlertResponse resp = this.Deserialize<DeleteAlertResponse>(value);
                    // Stored before the error check, so ResponseData holds whatever the reply
                    // carried even when Error is set.
                    responseData = resp.DeleteAlertResult;
                    if (HasError(resp.Error))
                    {
                        ErrorCode = (int)resp.Error.ErrorCode;
                        ErrorMessage = resp.Error.ErrorMessage;
                    }
                }
                catch (Exception ex)
                {
                    // A null deserialization result fails on the dereference above and lands here
                    // as 99.
                    ErrorCode = 99;
                    ErrorMessage = ex.Message;
                }
            }
        }
    }
}
