/*
 * Delegate types for exporting to a file path, optionally with image options.
 */
using DevExpress.XtraPrinting;

namespace MarketManager.Ui.Reporting
{
	delegate void ExportDel(string filePath);
	delegate void ExportImageDel(string filePath, ImageExportOptions imageExportOptions);
}
