/*
 * Defines an internal tool that exposes an ImageId and takes an Image through SetImage.
 */
using System.Drawing;

using MarketManager.Ui.Look;

namespace MarketManager.Ui.Tools
{
	internal interface IImageTool
	{
		ImageId ImageId { get; }
		
		void SetImage(Image image);
	}
}
