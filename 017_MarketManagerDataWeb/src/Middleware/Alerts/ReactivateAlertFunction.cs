/*
 * Asks for an alert to be reactivated from an AlertUserInput and stores the reply's
 * ReactivateAlertResult, which has the same InsertAlertReturnMessage type that alert insertion
 * returns. Request and reply pass through the inherited Serialize and Deserialize helpers, and
 * every failure is reported through ErrorCode and ErrorMessage.
 */
using System;
using Google.ProtocolBuffers;
using Galsato.Middleware.DataModel.Alert;


namespace MarketManager.Data.Web.Middleware.Alerts
{
    public class ReactivateAlertFunction : AlertFunctionBase
    {
        /// <summary>
        /// Empty by default; RequestBlock sends whatever this object holds when the getter runs.
        /// </summary>
        private AlertUserInput inputData = new AlertUserInput();
        public AlertUserInput InputData
        {
            get { return inputData; }
            set { inputData = value; }
        }

        private byte[] response;
        private InsertAlertReturnMessage responseData;

        public InsertAlertReturnMessage ResponseData
        {
            get { return responseData; }
            set { responseData = value; }
        }

        protected override string FunctionName
        {
            get { return "/REACTIVATE_ALERT"; }
        }

        public override string Address
        {
            get { return BaseUrl + FunctionName + "?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML"; }
        }

        public override byte[] RequestBlock
        {
            get
            {
                try
                {
                    ReactivateAlertRequest request = new ReactivateAlertRequest();

                    request.Culture = "";
                    request.Header = CreateHeader();
                    request.InputReactivateData = inputData;

                    return Serialize<ReactivateAlertRequest>(request);
                }
                catch (Exception ex)
                {
                    ErrorCode = 99;
                    ErrorMessage = ex.Message;
                    // Callers must check for null here before posting anything to Address.
                    return null;
                }
            }
        }
        public override byte[] Response
        {
            get { return response; }
            set
            {
                try
                {
                    response = value;
                    ReactivateAlertResponse res = Deserialize<ReactivateAlertResponse>(value);

                    // Taken before the error check, so ResponseData is filled from the reply even
                    // when that reply also reports an error.
                    responseData = res.ReactivateAlertResult;

                    // An error in the reply overwrites ErrorCode with the reply's own code cast to
                    // int.
                    if (HasError(res.Error))
                    {
                        ErrorCode = (int)res.Error.ErrorCode;
                        ErrorMessage = res.Error.ErrorMessage;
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
