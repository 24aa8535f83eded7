/*
 * Pairs a Bitmap with a rectangle; the bitmap is fixed at construction, while the rectangle can be
 * replaced later through Bounds.
 */
using System.Drawing;

namespace MarketManager.Ui.Quotelist.Extension
{
	public class ImageInfo
	{
		private Bitmap image;
		private Rectangle clientRectangle;

		public ImageInfo(Bitmap image, Rectangle bounds)
		{
			this.image = image;
			this.clientRectangle = bounds;
		}

		public Bitmap Image
		{
			get
			{
				return image;
			}
		}

		public Rectangle Bounds
		{
			get
			{
				return clientRectangle;
			}
			set
			{
				clientRectangle = value;
			}
		}
	}
}
