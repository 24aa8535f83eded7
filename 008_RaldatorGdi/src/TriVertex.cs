namespace Raldator.Gdi
{
    /// <summary>
    /// A vertex for GradientFill, in the field order of the Win32 TRIVERTEX. Each colour channel
    /// is 16 bit, the byte value in the high byte.
    /// </summary>
    internal struct TriVertex
    {
        public int x;
        public int y;
        public ushort Red;
        public ushort Green;
        public ushort Blue;
        public ushort Alpha;
    }
}
