/*
 * Sends an alert update built from AlertUpdateData and keeps the reply's UpdateAlertResult in
 * ResponseData, typed as AlertReturnMessage rather than the InsertAlertReturnMessage used by
 * insertion and reactivation. The call sequence is InputData, then RequestBlock sent to Address,
 * then Response set with the reply bytes.
 */
using System;
using Google.ProtocolBuffers;
using Galsato.Middleware.DataModel.Alert;


namespace MarketManager.Data.Web.Middleware.Alerts
{
    public class UpdateAlertFunction : AlertFunctionBase
    {
        /// <summary>
        /// The InputData setter replaces this reference, and RequestBlock picks up the current
        /// reference each time it is read.
        /// </summary>
        private AlertUpdateData inputData = new AlertUpdateData();
        public AlertUpdateData InputData
        {
            get { return inputData; }
            set { inputData = value; }
        }

        private byte[] response;
        private AlertReturnMessage responseData;

        public AlertReturnMessage ResponseData
        {
            get { return responseData; }
            set { responseData = value; }
        }

        protected override string FunctionName
        {
            get { return "/UPDATE_ALERT"; }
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
                    UpdateAlertRequest request = new UpdateAlertRequest();

                    request.Culture = "";
                    request.Header = CreateHeader();
                    request.AlertUpdateData = inputData;

                    return Serialize<UpdateAlertRequest>(request);
                }
                catch (Exception ex)
                {
                    // A serialization failure is reported as ErrorCode 99 with the exception text,
                    // and RequestBlock returns null.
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
                    // Kept even when the bytes fail to parse, so Response returns the raw reply
                    // while ErrorCode 99 and ErrorMessage describe the parse failure.
                    response = value;
                    UpdateAlertResponse res = Deserialize<UpdateAlertResponse>(value);
                    responseData = res.UpdateAlertResult;

                    if (HasError(res.Error))
                    {
                        // A reply error overrides ErrorCode with the code the reply carries.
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
