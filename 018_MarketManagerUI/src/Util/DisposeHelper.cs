using System;

namespace Raldator.Util
{
    /// <summary>
    /// Disposes an object held in a field or variable and clears the reference.
    /// </summary>
    public static class DisposeHelper
    {
        public static void Dispose<T>(ref T obj) where T : class, IDisposable
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }
    }
}
