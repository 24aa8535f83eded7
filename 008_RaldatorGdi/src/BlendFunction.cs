/*
 * Packs four blend settings into byte fields, all filled at once by the single constructor; the
 * field order is the layout the struct carries.
 */
namespace Raldator.Gdi
{
	internal struct BlendFunction
	{
		public byte BlendOp;
		public byte BlendFlags;
		public byte SourceConstantAlpha;
		public byte AlphaFormat;

		public BlendFunction(byte blendOp, byte blendFlags, byte sourceConstantAlpha, byte alphaFormat)
		{

			this.BlendOp = blendOp;
			this.BlendFlags = blendFlags;
			this.SourceConstantAlpha = sourceConstantAlpha;
			this.AlphaFormat = alphaFormat;

		}
	}
}
