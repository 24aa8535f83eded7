/*
 * Retrieves alerts through the middleware's GET_ALERTS function. RequestBlock serializes a
 * GetAlertsRequest carrying a new header and the current InputData; assigning the reply bytes to
 * Response deserializes a GetAlertsResponse and exposes its AlertData as ResponseData. Build and
 * parse exceptions are caught and turned into ErrorCode 99, while errors sent by the middleware
 * keep their own code.
 */
using System;
using MarketManager.Data.Common;
using Galsato.Middleware.DataModel.Alert;

namespace MarketManager.Data.Web.Middleware.Alerts
{
    public class GetAlertsFunction : AlertFunctionBase
    {
        byte[] response;

        /// <summary>
        /// Initialized so a new instance already has an input object to fill.
        /// </summary>
        private GetAlertsInput inputData = new GetAlertsInput();
        /// <summary>
        /// Gets or sets the input data.
        /// </summary>
        public GetAlertsInput InputData
        {
            get { return inputData; }
            set { inputData = value; }
        }

        private AlertReturnData responseData;
        public AlertReturnData ResponseData
        {
            get { return responseData; }
            set { responseData = value; }
        }

        /// <summary>
        /// Gets the function name.
        /// </summary>
        protected override string FunctionName
        {
            get { return "/GET_ALERTS"; }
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
                    GetAlertsRequest req = new GetAlertsRequest();
                    // No Culture is assigned in this request; only header and input are set.
                    req.Header = CreateHeader();
                    req.InputGetAlerts = inputData;
                    return Serialize<GetAlertsRequest>(req);
                }
                catch (Exception ex)
                {
                    ErrorCode = 99;
                    ErrorMessage = ex.Message;
                    // On failure the getter yields null rather than throwing.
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
                    // Kept first so Response returns the bytes even when the code below throws.
                    response = value;
                    GetAlertsResponse resp =this.Deserialize<GetAlertsResponse>(value);
                    responseData = resp.AlertData;
                    if (HasError(resp.Error))
                    {
                        // Only reached when HasError accepts resp.Error; otherwise ErrorCode and
                        // ErrorMessage keep their previous values, which are not reset here.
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
