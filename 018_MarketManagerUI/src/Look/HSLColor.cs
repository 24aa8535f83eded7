/*
 * Converts a hue, saturation and lightness triple into an opaque System.Drawing.Color using the
 * chroma-and-sector HSL formula.
 */
namespace MarketManager.Ui.Look
{
    internal static class HSLColor
    {
        public static System.Drawing.Color FromHSL(int hue, float saturation, float lightness)
        {
            // Hue is whole degrees from 0 to 359, and saturation and lightness are fractions from
            // 0 to 1; anything else throws ArgumentOutOfRangeException.
            if (hue < 0 || hue > 359)
            {
                throw new System.ArgumentOutOfRangeException(nameof(hue));
            }
            if (saturation < 0 || saturation > 1)
            {
                throw new System.ArgumentOutOfRangeException(nameof(saturation));
            }
            if (lightness < 0 || lightness > 1)
            {
                throw new System.ArgumentOutOfRangeException(nameof(lightness));
            }

            // Chroma peaks at lightness 0.5 and falls to 0 at 0 or 1, so full black and full white
            // carry no hue.
            var c = (1 - System.Math.Abs(2f * lightness - 1)) * saturation;
            var h = hue / 60f;

            var x = c * (1 - System.Math.Abs(h % 2 - 1));

            float r1 = 0f;
            float g1 = 0f;
            float b1 = 0f;

            // Each 60-degree sector puts chroma and x on two channels. Example: hue 120,
            // saturation 1, lightness 0.5 gives c 1, h 2, x 0, then r 0, g 1, b 0 and m 0, so the
            // result is (0, 255, 0).
            if (h < 1)
            {
                r1 = c;
                g1 = x;
                b1 = 0;
            }
            else if (h < 2)
            {
                r1 = x;
                g1 = c;
                b1 = 0;
            }
            else if (h < 3)
            {
                r1 = 0;
                g1 = c;
                b1 = x;
            }
            else if (h < 4)
            {
                r1 = 0;
                g1 = x;
                b1 = c;
            }
            else if (h < 5)
            {
                r1 = x;
                g1 = 0;
                b1 = c;
            }
            else if (h < 6)
            {
                r1 = c;
                g1 = 0;
                b1 = x;
            }
            else
            {
                throw new System.ArgumentException("Invalid h '" + h + "' calculated from hue '" + hue + "'.");
            }

            // Adding m to every channel makes the midpoint of the largest and smallest channels
            // equal the lightness.
            var m = lightness - 0.5f * c;

            r1 += m;
            g1 += m;
            b1 += m;

            // Channels are rounded to the nearest integer, with midpoints going to even as
            // Math.Round does by default.
            var r = (int)System.Math.Round(255 * r1, 0);
            var g = (int)System.Math.Round(255 * g1, 0);
            var b = (int)System.Math.Round(255 * b1, 0);
            return System.Drawing.Color.FromArgb(r, g, b);
        }
    }
}
