/*
 * Requests alert executions from the middleware: the GetAlertExecutionsInput held in InputData is
 * sent inside a GetAlertExecutionsRequest built by RequestBlock, and the reply assigned to
 * Response fills ResponseData, an AlertReleaseInformation. Errors are recorded in ErrorCode and
 * ErrorMessage instead of being thrown, so a caller checks them after each step.
 */
using System;
using MarketManager.Data.Common;
using Galsato.Middleware.DataModel.Alert;

namespace MarketManager.Data.Web.Middleware.Alerts
{
    public class GetAlertExecutionsFunction : AlertFunctionBase
    {
        /// <summary>
        /// Holds the raw reply bytes; the getter returns exactly what was last assigned.
        /// </summary>
        byte[] response;

        /// <summary>
        /// Starts non-null so callers can fill its fields without creating one; the setter accepts
        /// null.
        /// </summary>
        private GetAlertExecutionsInput inputData = new GetAlertExecutionsInput();
        /// <summary>
        /// Gets or sets the input data.
        /// </summary>
        public GetAlertExecutionsInput InputData
        {
            get { return inputData; }
            set { inputData = value; }
        }

        private AlertReleaseInformation responseData;
        public AlertReleaseInformation ResponseData
        {
            get { return responseData; }
            set { responseData = value; }
        }

        /// <summary>
        /// Gets the function name.
        /// </summary>
        protected override string FunctionName
        {
            get { return "/GET_ALERT_EXECUTIONS"; }
        }
        /// <summary>
        /// Gets the address to call.
        /// </summary>
        public override string Address
        {
            // Target is the alert base plus /GET_ALERT_EXECUTIONS, with XML requested for input
            // and output.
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
                    GetAlertExecutionsRequest req = new GetAlertExecutionsRequest();
                    req.Culture = "";
                    req.Header = CreateHeader();
                    // Whatever InputData holds when RequestBlock is read goes into the request,
                    // not what it held at construction.
                    req.InputGetAlertExecutionsdata = inputData;
                    return Serialize<GetAlertExecutionsRequest>(req);
                }
                catch (Exception ex)
                {
                    ErrorCode = 99;
                    ErrorMessage = ex.Message;
                    // Returning null marks the failure; ErrorCode is then 99.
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
                    GetAlertExecutionsResponse resp = this.Deserialize<GetAlertExecutionsResponse>(value);
                    // Goes through the public setter, so the result is assigned before any
                    // middleware error is checked.
                    ResponseData = resp.GetAlertExecutionsResult;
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
