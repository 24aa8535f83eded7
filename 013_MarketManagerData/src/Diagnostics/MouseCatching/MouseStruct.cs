/*
 * Mirrors the native mouse hook structure: the Point's two Int32 values fill bytes 0 to 7, and the
 * time lies at 16.
 */
using System.Drawing;
using System;
using System.Runtime.InteropServices;
using MarketManager.Core.Diagnostics.Interop;
using MarketManager.Data.Diagnostics.MouseCatching;

namespace MarketManager.Data.Diagnostics.MouseCatching
{
    [StructLayout(LayoutKind.Explicit)]
    internal struct MouseStruct
    {
        [FieldOffset(0)]
        public Point Point;

        /// <summary>
        /// Offset 10 reads the high word of the 32-bit mouseData at 8, which holds the wheel delta.
        /// </summary>
        [FieldOffset(10)]
        public Int16 MouseData;

        [FieldOffset(16)]
        public Int32 Timestamp;
    }
}
