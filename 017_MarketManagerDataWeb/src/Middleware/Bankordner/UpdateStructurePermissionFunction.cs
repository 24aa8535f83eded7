/*
 * Calls the middleware's UPDATE_STRUCTURE_PERMISSION function through the Bankordner base.
 * RequestBlock sends the calling bank, calling user and IdGroupCodes, each read at that moment,
 * with culture and a new header in an UpdateStructurePermissionRequest; assigning the reply bytes
 * to Response deserializes an UpdateStructurePermissionResponse and stores its Result in MetaData.
 * Exceptions while building or parsing are caught and reported as ErrorCode 99, while an error
 * carried by the reply sets ErrorCode and ErrorMessage from its own values.
 */
using System;

namespace MarketManager.Data.Web.Middleware.Bankordner
{
    /// <summary>
    /// Beinhaltet Funktionalität zum Aufruf der Middlewarefunktion UPDATE_STRUCTURE_PERMISSION
    /// </summary>
    public class UpdateStructurePermissionFunction : BankordnerFunctionBase
    {
        /// <summary>
        /// Raw reply, saved before parsing so Response returns it even if deserialization throws.
        /// </summary>
        byte[] response;
        /// <summary>
        /// Copied into the request as CallingBank; there is no default, so it stays null unless
        /// set.
        /// </summary>
        string callingbank;
        /// <summary>
        /// Gets or sets the Callingbank.
        /// </summary>
        public string Callingbank
        {
            get { return callingbank; }
            set { callingbank = value; }
        }

        string callingUser;
        /// <summary>
        /// Gets or sets the CallingUser.
        /// </summary>
        public string CallingUser
        {
            get { return callingUser; }
            set { callingUser = value; }
        }

        /// <summary>
        /// Sent as the request's IdGroupCodes; null unless assigned.
        /// </summary>
        Galsato.Middleware.Common.DataModel.Navigator.IdGroupCodes idGroupCodes;
        /// <summary>
        /// Gets or sets the idGroupCodes.
        /// </summary>
        public Galsato.Middleware.Common.DataModel.Navigator.IdGroupCodes IdGroupCodes
        {
            get { return idGroupCodes; }
            set { idGroupCodes = value; }
        }

        /// <summary>
        /// Not part of the request; it is only written from the reply's Result, replacing any value
        /// a caller assigned.
        /// </summary>
        Galsato.Middleware.Common.DataModel.Navigator.MetaData metaData;
        /// <summary>
        /// Gets or sets the MetaData.
        /// </summary>
        public Galsato.Middleware.Common.DataModel.Navigator.MetaData MetaData
        {
            get { return metaData; }
            set { metaData = value; }
        }

        /// <summary>
        /// Gets the function name.
        /// </summary>
        protected override string FunctionName
        {
            get { return "/UPDATE_STRUCTURE_PERMISSION"; }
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
                    Galsato.Middleware.DataModel.Navigator.UpdateStructurePermissionRequest req = new Galsato.Middleware.DataModel.Navigator.UpdateStructurePermissionRequest();
                    req.Culture = "";
                    req.Header = CreateHeader();
                    // CallingBank and CallingUser take the field values unchanged; nothing here
                    // checks them for null or empty.
                    req.CallingBank = callingbank;
                    req.CallingUser = callingUser;
                    req.IdGroupCodes = idGroupCodes;
                    return Serialize<Galsato.Middleware.DataModel.Navigator.UpdateStructurePermissionRequest>(req);
                }
                catch (Exception ex)
                {
                    ErrorCode = 99;
                    ErrorMessage = ex.Message;
                    // A null body paired with ErrorCode 99 signals that the request could not be
                    // built.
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
                    Galsato.Middleware.DataModel.Navigator.UpdateStructurePermissionResponse resp =
                    Deserialize<Galsato.Middleware.DataModel.Navigator.UpdateStructurePermissionResponse>(value);
                    // Goes through the public setter and happens before the error check, so
                    // MetaData is replaced even on an error reply.
                    MetaData = resp.Result;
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
