/*
 * Draws a row of five-pointed stars inside a rectangle, first the highlighted ones in orange-gold,
 * then the remaining ones in grays. DrawStars works out each star's centre, moving left to right,
 * and hands it to DrawStar. DrawStar builds a ten-point star outline and fills it with a
 * horizontal gradient.
 */
using System;
using System.Drawing;

namespace MarketManager.Ui
{
    public class StarPainter
    {
        public static void DrawStars(Graphics g, int numOfHighlightedStars, int maxNumberOfStars, Rectangle bounds, int starRadius)
        {
            Color[] highlightedStarColors = { Color.Orange, Color.Gold };
            Color[] unHighlightedStarColors = { Color.Gray, Color.LightGray };
            float x = bounds.Left + starRadius;
            // Centres the stars vertically using integer division, then shifts them down 2 pixels;
            // with Height 20 and radius 8, y is Top + 6 + 2 = Top + 8.
            float y = bounds.Top + (bounds.Height - starRadius) / 2 + 2;
            for (int i = 0; i < numOfHighlightedStars; ++i)
            {
                DrawStar(g, starRadius, x, y, highlightedStarColors[0], highlightedStarColors[1], bounds);
                // Centres are starRadius + 6 apart, so radius 8 gives centres at Left+8, Left+22
                // and Left+36.
                x += starRadius + 6;
            }
            // If numOfHighlightedStars exceeds maxNumberOfStars, this count is negative and no
            // gray stars are drawn.
            for (int i = 0; i < maxNumberOfStars - numOfHighlightedStars; ++i)
            {
                DrawStar(g, starRadius, x, y, unHighlightedStarColors[0], unHighlightedStarColors[1], bounds);
                x += starRadius + 6;
            }
        }
        private static void DrawStar(Graphics g, float r, float locationX, float locationY, Color linearGradientColor1,
            Color linearGradientColor2, Rectangle bounds)
        {
            float sin36 = (float)Math.Sin(0.2 * Math.PI);
            float sin72 = (float)Math.Sin(0.4 * Math.PI);
            float cos36 = (float)Math.Cos(0.2 * Math.PI);
            float cos72 = (float)Math.Cos(0.4 * Math.PI);
            // The inner radius is r·cos72/cos36, about 0.382·r, which places the inner corners on
            // the lines between tips.
            float R2 = r * cos72 / cos36;
            // Even indices hold outer tips and odd indices hold inner corners, going clockwise
            // from the top tip.
            PointF[] points = new PointF[10];
            points[0] = new PointF(locationX, locationY - r);
            points[1] = new PointF(locationX + R2 * sin36, locationY - R2 * cos36);
            points[2] = new PointF(locationX + r * sin72, locationY - r * cos72);
            points[3] = new PointF(locationX + R2 * sin72, locationY + R2 * cos72);
            points[4] = new PointF(locationX + r * sin36, locationY + r * cos36);
            points[5] = new PointF(locationX, locationY + R2);
            points[6] = new PointF(locationX - r * sin36, locationY + r * cos36);
            points[7] = new PointF(locationX - R2 * sin72, locationY + R2 * cos72);
            points[8] = new PointF(locationX - r * sin72, locationY - r * cos72);
            points[9] = new PointF(locationX - R2 * sin36, locationY - R2 * cos36);
            System.Drawing.Drawing2D.GraphicsPath star = new System.Drawing.Drawing2D.GraphicsPath();
            star.AddLines(points);
            // The gradient spans the whole bounds rectangle rather than one star, so each star
            // shows a different slice of the colour range.
            using (System.Drawing.Drawing2D.LinearGradientBrush myBrush = new System.Drawing.Drawing2D.LinearGradientBrush(bounds,
                linearGradientColor1, linearGradientColor2, System.Drawing.Drawing2D.LinearGradientMode.Horizontal))
            {
                g.FillPath(myBrush, star);
            }
        }
    }
}
