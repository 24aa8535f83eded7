/*
 * Fetches the text field operator list for a language through GET_TEXT_FIELD_OPERATORS. The caller
 * sets Language, reads RequestBlock for the serialized GetTextFieldOperatorsRequest, and assigns
 * the reply to Response, which fills OperatorList; problems are reported in ErrorCode and
 * ErrorMessage rather than thrown.
 */
using System;
using MarketManager.Data.Common;
using Galsato.Middleware.DataModel.Alert;

namespace MarketManager.Data.Web.Middleware.Alerts
{
    public class GetTextFieldOperatorsFunction : AlertFunctionBase
    {
        byte[] response;
        /// <summary>
        /// Sent unchanged; there is no default, so an unset Language is passed into the request as
        /// null.
        /// </summary>
        private string language;
        /// <summary>
        /// Filled from the reply; a failed parse leaves the previous list in place.
        /// </summary>
        private OperatorList operatorList;

        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        public string Language
        {
            get { return language; }
            set { language = value; }
        }

        /// <summary>
        /// Gets the function name.
        /// </summary>
        protected override string FunctionName
        {
            get { return "/GET_TEXT_FIELD_OPERATORS"; }
        }
        /// <summary>
        /// Gets the address to call.
        /// </summary>
        public override string Address
        {
            get { return BaseUrl + FunctionName + "?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML"; }
        }

        /// <summary>
        /// The public setter lets callers replace the list, but a later Response assignment
        /// overwrites it.
        /// </summary>
        public OperatorList OperatorList
        {
            get { return operatorList; }
            set { operatorList = value; }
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
                    GetTextFieldOperatorsRequest req = new GetTextFieldOperatorsRequest();
                    // A new header is created for every read of RequestBlock.
                    req.Header = CreateHeader();
                    req.Language = language;
                    return Serialize<GetTextFieldOperatorsRequest>(req);
                }
                catch (Exception ex)
                {
                    ErrorCode = 99;
                    ErrorMessage = ex.Message;
                    // Null return with ErrorCode 99 marks a build failure.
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
                    GetTextFieldOperatorsResponse resp = this.Deserialize<GetTextFieldOperatorsResponse>(value);
                    // Assigned before the error check, so a reply with an error can still supply a
                    // list.
                    operatorList = resp.OperatorList;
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
