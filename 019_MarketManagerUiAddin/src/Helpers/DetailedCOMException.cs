using System;
using System.Runtime.InteropServices;

namespace MarketManager.Ui.Addin.Helpers
{
    /// <summary>
    /// Names the error of a COMException that Excel raised, for the callers that check which one
    /// it was.
    /// </summary>
    [ComVisible(false)]
    public class DetailedCOMException
    {
        /// <summary>
        /// VBA's "Object required" (error 424), raised by a range whose cell or workbook is gone.
        /// </summary>
        private const int VBA_E_OBJECT_NULL = unchecked((int)0x800A01A8);

        private readonly COMException m_exception;

        public DetailedCOMException(COMException exception)
        {
            m_exception = exception;
        }

        public bool Is_VBA_E_OBJECT_NULL
        {
            get { return m_exception.ErrorCode == VBA_E_OBJECT_NULL; }
        }
    }
}
