/*
 * Holds the display settings for an advertisement (a key, an image layout and a background color)
 * and reads them from a small text file with one setting per line. TryCreate starts from the
 * shared Default, which has a null key, centered layout and white color. It overwrites a setting
 * only where its line is present and parses. A line that fails to parse is logged and leaves that
 * setting at its default. Only an exception while opening or reading the file as a whole makes it
 * return false with null options. The three fields are readonly, so an instance never changes
 * after construction.
 */
using static MarketManager.Core.AppUtils;
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace MarketManager.Data.Advertisement
{
    public class AdvertisementOptions
    {
        private const String traceClassId = "AdvertisementOptions";

        /// <summary>
        /// Shared fallback: TryCreate copies its layout and color from here before reading, so a
        /// file with missing or bad lines still yields these values.
        /// </summary>
        private static AdvertisementOptions
            @default =
                new AdvertisementOptions(null, ImageLayout.Center, System.Drawing.Color.White);

        private readonly String navigatorKey;
        private readonly ImageLayout imageLayout;
        private readonly Color color;

        public AdvertisementOptions(String navigatorKey,
            ImageLayout imageLayout,
            Color color)
        {
            this.navigatorKey = navigatorKey;
            this.imageLayout = imageLayout;
            this.color = color;
        }

        public static AdvertisementOptions Default
        {
            get
            {
                return @default;
            }
        }

        public String NavigatorKey
        {
            get
            {
                return navigatorKey;
            }
        }

        public ImageLayout ImageLayout
        {
            get
            {
                return imageLayout;
            }
        }

        public Color Color
        {
            get
            {
                return color;
            }
        }

        /// <summary>
        /// Example file "KEY", "Stretch", "-1": the key becomes "KEY", the layout becomes
        /// ImageLayout.Stretch, and the color becomes FromArgb(-1), which is opaque white.
        /// </summary>
        public static Boolean TryCreate(String path, out AdvertisementOptions options)
        {
            options = null;

            String navigatorKey = null;
            ImageLayout imageLayout = @default.ImageLayout;
            Color color = @default.Color;

            try
            {
                using (StreamReader reader = new StreamReader(path, Encoding.UTF8))
                {
                    // ReadLine returns null past the end of the file, so a file with fewer than
                    // three lines keeps the defaults for the lines it lacks; an empty first line
                    // leaves the key null.
                    String line = reader.ReadLine();

                    if (!String.IsNullOrEmpty(line))
                    {
                        navigatorKey = line;
                    }

                    line = reader.ReadLine();

                    if (!String.IsNullOrEmpty(line))
                    {
                        try
                        {
                            // Enum.Parse is case-sensitive here, so an unknown name throws and is
                            // caught below, keeping the default layout.
                            imageLayout = (ImageLayout)Enum.Parse(typeof(ImageLayout),
                                line);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(String.Format("Failed to parse image layout form downloaded link file. Exception: {0}",
                                ex));
                        }
                    }

                    line = reader.ReadLine();

                    if (!String.IsNullOrEmpty(line))
                    {
                        try
                        {
                            // The line must be a signed decimal 32-bit ARGB value; text or a
                            // number outside the Int32 range throws and keeps the default color.
                            color = Color.FromArgb(Int32.Parse(line));
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(String.Format("Failed to parse backcolor from downloaded link file. Exception: {0}",
                                ex));
                        }
                    }
                }

                // Reached only when no exception escaped the reading above, so a partly parsed
                // file still produces options.
                options = new AdvertisementOptions(navigatorKey, imageLayout, color);
            }
            catch (Exception ex)
            {
                Logger.Error(String.Format("Failed to read options file. Exception: {0}", ex));
            }

            return options != null;
        }
    }
}
