/*
 * Wraps one call of the /UPDATE service. The caller's BANKORDNER_GLOBAL data set is sent together
 * with the calling bank and user, a bank id and a user id, and the reply's MetaData is kept in
 * MetaData. RequestBlock serializes a new request with an empty Culture and a fresh header. The
 * Response setter stores the raw bytes and the parsed result, and service errors and local
 * exceptions are reported through ErrorCode and ErrorMessage.
 */
using Galsato.Middleware.Common.DataModel.Navigator;
using Galsato.Middleware.DataModel.Navigator;

namespace MarketManager.Data.Web.Middleware.Bankordner
{
    public class UpdateFunction : BankordnerFunctionBase
    {
        private byte[] response;

        private string callingBank;
        private string callingUser;
        private string bankId;
        private string userId;
        /// <summary>
        /// Sent as request.DataSet; the reply does not write back into it.
        /// </summary>
        private BANKORDNER_GLOBAL dataSet;
        /// <summary>
        /// No access modifier is given, so this field is private by default; it is written by the
        /// Response setter.
        /// </summary>
        MetaData metaData;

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

        public MetaData MetaData
        {
            get { return this.metaData; }
            set { this.metaData = value; }
        }

        protected override string FunctionName
        {
            get { return "/UPDATE"; }
        }

        public override string Address
        {
            // With a BaseUrl of X this yields X/UPDATE?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML.
            get { return BaseUrl + FunctionName + "?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML"; }
        }

        public override byte[] RequestBlock
        {
            get
            {
                try
                {
                    // A new request is built on every read, so it sends the data set object
                    // referenced by DataSet at that moment.
                    var request = new UpdateRequest();

                    request.Culture = "";
                    request.Header = this.CreateHeader();
                    request.BankId = this.bankId;
                    request.CallingBank = this.callingBank;
                    request.CallingUser = this.callingUser;
                    request.DataSet = this.dataSet;
                    request.UserId = this.userId;

                    return Serialize(request);
                }

                catch (System.Exception exception)
                {
                    // A failure while creating the header or serializing, including the data set,
                    // sets code 99 and returns null.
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
                    // The raw reply is stored before parsing, so it can still be read after a
                    // parse failure.
                    response = value;
                    UpdateResponse responseData = Deserialize<UpdateResponse>(value);

                    // Taken before the error check, so MetaData reflects an error reply too; if
                    // Deserialize throws, the previous MetaData stays.
                    metaData = responseData.Result;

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
