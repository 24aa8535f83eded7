/*
 * Paints a cell into an in-memory EMF+ dual metafile. It creates a Graphics from the control to
 * supply a reference device context. It wraps the metafile in GdiGraphics clipped to the bounds,
 * then uses reflection to call the named method on cellManager. It returns the metafile, or null
 * when no method name is set or any step throws; the exception message is logged.
 */
using System;
using System.IO;

using System.Windows.Forms;

using System.Drawing;
using System.Drawing.Imaging;

using Raldator.Gdi;


namespace MarketManager.Ui.Reporting {
    public class TableCellPaintManager : CellPaintManager {
        private string paintMethod = null;
        private object cell = null;
        private Control control = null;
        private object cellManager = null;

        public TableCellPaintManager(object cell, string paintMethod, Control control, object cellManager) {
            this.cell = cell;
            this.paintMethod = paintMethod;
            this.control = control;
            this.cellManager = cellManager;
        }

        public override Metafile PaintCell(Rectangle bounds) {
            // A null or empty method name returns null without touching the control.
            if(!string.IsNullOrEmpty(paintMethod)) {
                Metafile result = null;
                try {
                    using(Graphics graphics = control.CreateGraphics()) {
                        using(MemoryStream memoryStream = new MemoryStream()) {
                            // The control's device context serves as the reference device for the
                            // new metafile.
                            result = new Metafile(memoryStream, graphics.GetHdc(), EmfType.EmfPlusDual, string.Empty);
                            using(GdiGraphics gdiGraphics = new GdiGraphics(result)) {
                                gdiGraphics.Clip = new Region(bounds);

                                // The method is looked up by name on the runtime type and is
                                // passed the cell, the graphics and the bounds. If no public
                                // method with that name exists, GetMethod returns null, the call
                                // throws, and the catch below returns null.
                                cellManager.GetType().GetMethod(paintMethod).Invoke(cellManager, new object[] { cell, gdiGraphics, new GdiRectangle(bounds) });
                            }
                        }
                    }

                    return result;
                }
                catch(Exception ex) {
                    MarketManager.Core.AppUtils.Logger.Info("ReportGrid: Fehler in PaintControl (" + ex.Message + ").");
                    return null;
                }
            }
            else return null;
        }

    }
}
