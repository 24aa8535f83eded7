/*
 * Wraps one call of the /GET_DATA_BY_NODE service. It sends the calling bank and user, a target
 * bank id, user id and node id, and receives a BANKORDNER_GLOBAL data set. Callers set the five
 * strings, RequestBlock serializes them with an empty Culture and a fresh header, and the Response
 * setter parses the reply into DataSet. Service errors and local exceptions are both surfaced
 * through ErrorCode and ErrorMessage rather than thrown.
 */
using Galsato.Middleware.Common.DataModel.Navigator;
using Galsato.Middleware.DataModel.Navigator;

namespace MarketManager.Data.Web.Middleware.Bankordner
{
    public class GetDataByNodeFunction : BankordnerFunctionBase
    {
        private byte[] response;

        private string callingBank;
        private string callingUser;
        private string bankId;
        private string userId;
        private string nodeId;
        /// <summary>
        /// Receives the reply's Result in the Response setter; the request does not carry it.
        /// </summary>
        private BANKORDNER_GLOBAL dataSet;

        public string CallingBank
        {
            get { return this.callingBank; }
            set { this.callingBank = value; }
        }

        public string CallingUser
        {
            get { return this.callingUser; }
            set { this.callingUser = value; }
        }

        public string BankId
        {
            get { return this.bankId; }
            set { this.bankId = value; }
        }

        public string UserId
        {
            get { return this.userId; }
            set { this.userId = value; }
        }

        public string NodeId
        {
            get { return this.nodeId; }
            set { this.nodeId = value; }
        }

        public BANKORDNER_GLOBAL DataSet
        {
            get { return this.dataSet; }
            set { this.dataSet = value; }
        }

        protected override string FunctionName
        {
            get { return "/GET_DATA_BY_NODE"; }
        }

        public override string Address
        {
            // With a BaseUrl of X this yields
            // X/GET_DATA_BY_NODE?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML.
            get { return BaseUrl + FunctionName + "?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML"; }
        }

        public override byte[] RequestBlock
        {
            get
            {
                try
                {
                    // Each read builds a new request from the current property values; any
                    // property left unset stays null on the request.
                    var request = new GetDataByNodeRequest();

                    request.Culture = "";
                    request.Header = this.CreateHeader();
                    request.BankId = this.bankId;
                    request.UserId = this.userId;
                    request.CallingBank = this.callingBank;
                    request.CallingUser = this.callingUser;
                    request.NodeId = this.nodeId;

                    return Serialize(request);
                }

                catch (System.Exception exception)
                {
                    // Exceptions from CreateHeader or Serialize are recorded as code 99 with their
                    // message, and null stands for the missing body.
                    ErrorCode = 99;
                    ErrorMessage = exception.Message;
                    return null;
                }
            }
        }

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
                    // Stored first, so the getter returns the bytes received even when they cannot
                    // be parsed.
                    response = value;
                    GetDataByNodeResponse responseData = Deserialize<GetDataByNodeResponse>(value);

                    // Taken before the error check, so DataSet follows the reply even when it
                    // reports an error; a failed parse keeps the former DataSet.
                    dataSet = responseData.Result;

                    if (HasError(responseData.Error))
                    {
                        ErrorCode = (int)responseData.Error.ErrorCode;
                        ErrorMessage = responseData.Error.ErrorMessage;
                    }
                }
                catch (System.Exception exception)
                {
                    ErrorCode = 99;
                    ErrorMessage = exception.Message;
                }
            }
        }
    }
}
