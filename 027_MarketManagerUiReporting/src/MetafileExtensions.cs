using System.Drawing.Imaging;

namespace MarketManager.Ui.Reporting
{
	/// <summary>
	/// Saving a metafile as a file of its own kind.
	/// </summary>
	internal static class MetafileExtensions
	{
		internal static void SaveAsEmf(this Metafile metafile, string fileName)
		{
			metafile.Save(fileName, ImageFormat.Emf);
		}
	}
}
