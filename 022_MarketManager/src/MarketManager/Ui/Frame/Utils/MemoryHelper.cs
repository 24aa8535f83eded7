using System;
using System.IO;

namespace MarketManager.Ui.Frame.Utils
{
    /// <summary>
    /// The memory streams the workspace and worksheet serialization writes into and reads from,
    /// and the garbage collections the workspace save asks for between worksheets.
    /// </summary>
    public static class MemoryHelper
    {
        public static Stream CreateMemoryStream()
        {
            return new MemoryStream();
        }

        public static Stream CreateMemoryStream(byte[] buffer)
        {
            return new MemoryStream(buffer);
        }

        /// <summary>
        /// All bytes of the stream, whatever its position.
        /// </summary>
        public static byte[] ToArray(Stream stream)
        {
            MemoryStream memoryStream = stream as MemoryStream;
            if (memoryStream != null)
            {
                return memoryStream.ToArray();
            }
            stream.Position = 0;
            using (MemoryStream copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                return copy.ToArray();
            }
        }

        public static void GcCollect()
        {
            GC.Collect();
        }

        public static void GcFullCollect()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }
    }
}
