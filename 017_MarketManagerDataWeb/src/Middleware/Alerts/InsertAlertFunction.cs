/*
 * Sends one alert insertion: the caller fills InputData, posts RequestBlock to Address, then
 * assigns the reply bytes to Response, which unpacks the ReturnMessage into ResponseData. Building
 * the request and parsing the reply both catch every exception and report it through ErrorCode and
 * ErrorMessage rather than throwing.
 */
using System;
using Google.ProtocolBuffers;
using Galsato.Middleware.DataModel.Alert;


namespace MarketManager.Data.Web.Middleware.Alerts
{
    public class InsertAlertFunction : AlertFunctionBase
    {
        /// <summary>
        /// Starts as an empty object, so reading RequestBlock before setting InputData sends empty
        /// alert data rather than null.
        /// </summary>
        private AlertInsertData inputData = new AlertInsertData();
        public AlertInsertData InputData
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
            get { return "/INSERT_ALERT"; }
        }

        public override string Address
        {
            get { return BaseUrl + FunctionName + "?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML"; }
        }

        public override byte[] RequestBlock
        {
            get
            {
                // inputData is read when this getter runs, not when InputData is set, and on any
                // failure the getter returns null with ErrorCode 99.
                try
                {
                    InsertAlertRequest request = new InsertAlertRequest();

                    request.Culture = "";
                    request.Header = CreateHeader();
                    request.InsertAlertData = inputData;
                    return Serialize<InsertAlertRequest>(request);
                }
                catch (Exception ex)
                {
                    ErrorCode = 99;
                    ErrorMessage = ex.Message;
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
                    // Stored before parsing, so the getter returns these bytes even if Deserialize
                    // throws, while ResponseData then keeps its earlier value.
                    response = value;
                    InsertAlertResponse res = Deserialize<InsertAlertResponse>(value);

                    responseData = res.ReturnMessage;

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
