/*
 * Wraps one call of the /GET_STRUCTURE service. It sends the calling bank and user together with a
 * bank id and a user id, and receives a BANKORDNER_GLOBAL data set. RequestBlock serializes those
 * four strings with an empty Culture and a fresh header. The Response setter stores the raw reply
 * and the parsed DataSet, and errors from the service or from local code are reported through
 * ErrorCode and ErrorMessage.
 */
using Galsato.Middleware.Common.DataModel.Navigator;
using Galsato.Middleware.DataModel.Navigator;

namespace MarketManager.Data.Web.Middleware.Bankordner
{
    public class GetStructureFunction : BankordnerFunctionBase
    {
        private byte[] response;

        private string callingBank;
        private string callingUser;
        private string bankId;
        private string userId;
        /// <summary>
        /// Set from the reply's Result in the Response setter; this request does not send it.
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

        public BANKORDNER_GLOBAL DataSet
        {
            get { return this.dataSet; }
            set { this.dataSet = value; }
        }

        protected override string FunctionName
        {
            get { return "/GET_STRUCTURE"; }
        }

        public override string Address
        {
            // With a BaseUrl of X this yields X/GET_STRUCTURE?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML.
            get { return BaseUrl + FunctionName + "?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML"; }
        }

        public override byte[] RequestBlock
        {
            get
            {
                try
                {
                    // Built fresh on every read from the four id properties; any that are unset
                    // stay null on the request.
                    var request = new GetStructureRequest();

                    request.Culture = "";
                    request.Header = this.CreateHeader();
                    request.BankId = this.bankId;
                    request.CallingBank = this.callingBank;
                    request.CallingUser = this.callingUser;
                    request.UserId = this.userId;

                    return Serialize(request);
                }

                catch (System.Exception exception)
                {
                    // A failure in CreateHeader or Serialize sets code 99 and the exception
                    // message and returns null instead of a body.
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
                    // The raw reply is stored before parsing, so the getter still returns it after
                    // a parse exception.
                    response = value;
                    GetStructureResponse responseData = Deserialize<GetStructureResponse>(value);

                    // Taken before HasError is checked, so DataSet reflects an error reply too;
                    // when parsing throws, DataSet is left unchanged.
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
