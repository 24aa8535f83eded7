/*
 * Reports whether a transaction succeeded, along with any error text; the class is serializable
 * and exposed to COM under a fixed GUID. Public callers can only read the outcome, while code in
 * the same assembly can change it later through SetSuccess and SetErrorMessage.
 */
using System;
using System.Runtime.InteropServices;

namespace MarketManager.Data.Contribution.Transactions
{
    [Serializable,
    ClassInterface(ClassInterfaceType.None), ComVisible(true),
    Guid("CC974157-7109-40af-A44E-A47ECD876B1D")]
    public class TransactionResult : ITransactionResult
    {
        #region Members

        private bool m_success;
        private string m_errorMessage;

        #endregion

        #region Constructors
        /// <summary>
        /// The parameterless form gives a failure with an empty message, so a result counts as
        /// unsuccessful until SetSuccess(true) is called.
        /// </summary>
        public TransactionResult() : this(false, string.Empty) { }
        public TransactionResult(bool success, string errorMessage)
        {
            m_success = success;
            m_errorMessage = errorMessage;
        }
        #endregion

        #region ITransactionResult Members
        public bool Success
        {
            get { return m_success; }
        }

        public string ErrorMessage
        {
            get { return m_errorMessage; }
        }

        internal void SetSuccess(bool success)
        {
            m_success = success;
        }

        internal void SetErrorMessage(string message)
        {
            m_errorMessage = message;
        }
        #endregion
    }
}
