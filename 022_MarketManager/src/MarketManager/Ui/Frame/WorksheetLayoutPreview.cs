/*
 * Records where a worksheet's docked control panes sit, as fractions of its group form's size, so
 * the layout can be redrawn at any other size. The constructor reads each pane's screen position
 * and size and shifts them to a shared origin. It then divides by one percent of the form's width
 * or height, so values run roughly 0 to 100. GetRectangles multiplies these back by a target size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Infragistics.Win.UltraWinDock;
using BRANODOR.Workspace;

namespace MarketManager.Ui.Frame
{
    /// <summary>
    /// Beschreibung: Diese Klasse dient zur Berechnung/Speicherung der Layout-Planinformationen für eine Arbeitsmappe
    /// </summary>
    [Serializable]
    public class WorksheetLayoutPreview
    {
        /// <summary>
        /// Individuelle Steuerelemente in der Arbeitsmappe
        /// </summary>
        private RectangleF[] rectangles;

        /// <summary>
        /// Leaves rectangles null until the Rectangles setter assigns them, and GetRectangles needs
        /// them set.
        /// </summary>
        public WorksheetLayoutPreview()
        {
        }

        /// <param name="worksheet">Die aktuelle Arbeitsmappe</param>
        public WorksheetLayoutPreview(Worksheet worksheet)
        {
            GroupForm1 groupForm = worksheet.GroupForm;
            List<Rectangle> rectangles = new List<Rectangle>();
            // x and y track the smallest left edge and top edge separately, so the origin is the
            // corner of the panes' bounding box, not any one pane's corner.
            var x = int.MaxValue;
            var y = int.MaxValue;

            //Steuerelemente zuweisen
            foreach (var paneControl in groupForm.UDM.ControlPanes)
            {
                // Position is taken in screen coordinates so all panes share one coordinate space,
                // while the size comes from the pane's ActualSize.
                Rectangle bounds = new Rectangle(paneControl.Control.RectangleToScreen(paneControl.Control.Bounds).Location, paneControl.ActualSize);
                if (bounds.X < x)
                    x = bounds.X;
                if (bounds.Y < y)
                    y = bounds.Y;
                rectangles.Add(bounds);
            }

            for (int i = 0; i < rectangles.Count; i++)
            {
                Rectangle rectangleN = rectangles[i];
                rectangles[i] = new Rectangle(rectangleN.X - x, rectangleN.Y - y, rectangleN.Width, rectangleN.Height);
            }

            //Wert einer Einheit berechnen
            float oneUnitW = groupForm.Width / 100f;
            float oneUnitH = groupForm.Height / 100f;

            //Koordinaten umrechnen
            List<RectangleF> rectanglesF = new List<RectangleF>();
            for (int i = 0; i < rectangles.Count; i++)
            {
                Rectangle rectangleN = rectangles[i];
                // With a form width of 800, oneUnitW is 8, so a pane 200 pixels from the origin
                // and 400 wide becomes X 25 and Width 50.
                rectanglesF.Add(new RectangleF(rectangleN.X / oneUnitW, rectangleN.Y / oneUnitH, rectangleN.Width / oneUnitW, rectangleN.Height / oneUnitH));
            }
            this.rectangles = rectanglesF.ToArray();
        }

        public RectangleF[] Rectangles
        {
            get { return rectangles; }
            set { rectangles = value; }
        }

        public Rectangle[] GetRectangles(Size size)
        {
            List<Rectangle> rectangles = new List<Rectangle>();
            float oneUnitW = size.Width / 100f;
            float oneUnitH = size.Height / 100f;
            foreach (var rect in this.rectangles)
                rectangles.Add(new Rectangle((int)Math.Round(rect.X * oneUnitW, 0), (int)Math.Round(rect.Y * oneUnitH, 0), (int)Math.Round(rect.Width * oneUnitW, 0), (int)Math.Round(rect.Height * oneUnitH, 0)));
            return rectangles.ToArray();
        }
    }
}
