namespace ManagedZLib
{
    /// <summary>
    /// Stands in for the C++/CLI module class of the mixed-mode ManagedZLib.dll, whose
    /// __crt_dll_initialize/terminate started and stopped the module's native part. Here that part
    /// is the machine's zlib: starting loads it, stopping has nothing to release.
    /// </summary>
    internal static class Module
    {
        internal static bool __crt_dll_initialize()
        {
            return CompressionStream.zlibVersion() != System.IntPtr.Zero;
        }

        internal static bool __crt_dll_terminate()
        {
            return true;
        }
    }
}
