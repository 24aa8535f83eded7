/*
 * Holds a named theme: its translated display name, three registered element groups (Application,
 * Config, Content) and the images drawn with it. Images are PNG resources in an assembly,
 * recolored through a GDI+ remap table that swaps fixed placeholder colors in the art for theme
 * colors. InitializeImageSet must run before InitializeColorMap, which only configures image sets
 * that already exist, and before GetImage, which reads defaultImageSet without a null check.
 * Loaded images are cached per id and per main color, and a failed load is cached as a shared
 * placeholder image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using Raldator.Util;
using MarketManager.Core;

namespace MarketManager.Ui.Look
{
	public class Theme : ThemeElementBase
	{
		#region Properties

		[ThemeValuesIgnore(ThemeValuesId.All)]
		public String Name
		{
			get { return name; }
		}
		[ThemeValuesIgnore(ThemeValuesId.All)]
		public String DisplayName
		{
			get
			{
				// Resolved once and then kept; while AppUtils.Translations is null the result
				// stays null and the lookup is retried on the next read.
				if (displayName == null)
				{
					var translation = AppUtils.Translations;
					if (translation != null)
					{
						var tag = "THEME.";
						// For a theme named "Dark" the key is "THEME.Dark"; when the lookup yields
						// the literal "THEME.Empty" the raw name is shown instead.
						var value = translation[tag + name];
						if (value != tag + "Empty")
							displayName = value;
						else
							displayName = name;
					}
				}
				return displayName;
			}
		}

		internal ThemeValuesBase Values
		{
			get { return values; }
			set { values = value; }
		}
		protected internal virtual ThemeValuesId ValuesId
		{
			// Reports None while no values object is attached.
			get { return values != null ? values.Id : ThemeValuesId.None; }
		}

		internal Boolean SupportsOldStyles
		{
			get { return supportsOldStyles; }
		}

		[ThemeEditor(0)]
		public Application Application
		{
			get { return application; }
		}
		[ThemeEditor(1)]
		public Config Config
		{
			get { return config; }
		}
		[ThemeEditor(2)]
		public Content Content
		{
			get { return content; }
		}

		#endregion

		#region Fields

		private String name;
		private Boolean supportsOldStyles;
		private Application application = new Application();
		private Config config = new Config();
		private Content content = new Content();
		private ThemeValuesBase values = null;

		#endregion

		#region Images

		/// <summary>
		/// Loads and caches theme images from one resource location, optionally recolored; owns
		/// every image it hands out except missingImage, which is shared by all failed lookups.
		/// </summary>
		private class ImageSet : IDisposable
		{
			private static Color colorMain = Color.FromArgb(0, 0, 0); // Black
			private static Color colorTextBackground = Color.FromArgb(0, 255, 255); // Cyan
			private static Color colorTextForeground = Color.FromArgb(255, 255, 0); // Yellow
			private static Color colorInput = Color.FromArgb(32, 32, 32); // Dark Gray
			private static Color colorPositive = Color.FromArgb(0, 255, 0); // Green
			private static Color colorNeutral = Color.FromArgb(0, 0, 255); // Blue
			private static Color colorNegative = Color.FromArgb(255, 0, 0); // Red

			private Image missingImage;
			private Assembly resourceAssembly;
			private String resourcePath;
			/// <summary>
			/// Both stay null until the color overload of Initialize runs; until then images load
			/// unmodified and any requested color is ignored.
			/// </summary>
			private Color? mainColor = null;
			private ColorMap[] mainColorMap = null;
			/// <summary>
			/// Remap tables and image caches for main colors other than mainColor, keyed by Color
			/// equality.
			/// </summary>
			private Dictionary<Color, ColorMap[]> colorMaps = null;
			private Dictionary<ImageId, Image> mainImages = new Dictionary<ImageId, Image>();
			private Dictionary<Color, Dictionary<ImageId, Image>> images = new Dictionary<Color, Dictionary<ImageId, Image>>();

			internal ImageSet()
			{
				missingImage = GetMissingImage();
			}

			public Image this[ImageId id, Color? color]
			{
				get
				{
					CheckDisposed();
					ColorMap[] thisColorMap;
					Dictionary<ImageId, Image> thisImages;
					if (mainColor.HasValue && mainColorMap != null)
					{
						// Compared through ToArgb because Color equality also checks name and
						// known-color state, so Color.Black would not equal FromArgb(0, 0, 0).
						if (color.HasValue && color.Value.ToArgb() != mainColor.Value.ToArgb())
						{
							if (!colorMaps.TryGetValue(color.Value, out thisColorMap))
							{
								thisColorMap = CopyColorMap(color.Value);
								colorMaps[color.Value] = thisColorMap;
							}
							if (!images.TryGetValue(color.Value, out thisImages))
							{
								thisImages = new Dictionary<ImageId, Image>();
								images[color.Value] = thisImages;
							}
						}
						else
						{
							thisColorMap = mainColorMap;
							thisImages = mainImages;
						}
					}
					else
					{
						thisColorMap = null;
						thisImages = mainImages;
					}
					Image result;
					// A failed read is cached too, so a missing resource is tried and logged only
					// once per cache.
					if (!thisImages.TryGetValue(id, out result))
					{
						if (!TryReadImage(id, thisColorMap, out result))
							result = missingImage;
						thisImages.Add(id, result);
					}
					return result;
				}
			}

			private static Image GetMissingImage()
			{
				var bitmap = new Bitmap(10, 10);
				using (var graphics = Graphics.FromImage(bitmap))
				{
					// One pixel smaller than the bitmap so the outline drawn by DrawRectangle
					// stays inside it.
					var rectangle = new Rectangle(0, 0, bitmap.Size.Width - 1, bitmap.Size.Height - 1);
					using (Brush brush = new SolidBrush(Color.FromArgb(255, 128, 255)))
						graphics.FillRectangle(brush, rectangle);
					using (var pen = new Pen(Color.FromArgb(255, 0, 255)))
						graphics.DrawRectangle(pen, rectangle);
				}
				return bitmap;
			}

			private static ColorMap GetColorMap(Color oldColor, Color newColor)
			{
				var result = new ColorMap();
				result.OldColor = oldColor;
				result.NewColor = newColor;
				return result;
			}

			/// <summary>
			/// Draws the source onto a clone of itself through the remap table, which keeps size
			/// and pixel format; with a null map the copy is unchanged.
			/// </summary>
			private static Bitmap ModifyBitmap(Bitmap bitmap, ColorMap[] colorMap)
			{
				var size = bitmap.Size;
				var result = (Bitmap)bitmap.Clone();
				var attributes = new ImageAttributes();
				if (colorMap != null)
					attributes.SetRemapTable(colorMap);
				using (var graphics = Graphics.FromImage(result))
					graphics.DrawImage(bitmap, new Rectangle(0, 0, size.Width, size.Height), 0, 0, size.Width, size.Height, GraphicsUnit.Pixel, attributes);
				return result;
			}

			/// <summary>
			/// The stored path is the assembly's simple name plus "." plus resourcePath, and
			/// TryReadImage appends the id and ".png" directly, so resourcePath needs its own
			/// trailing dot. A null assembly leaves both fields null and every lookup yields the
			/// placeholder.
			/// </summary>
			public void Initialize(Assembly resourceAssembly, String resourcePath)
			{
				this.resourceAssembly = null;
				this.resourcePath = null;
				if (resourceAssembly != null)
				{
					this.resourceAssembly = resourceAssembly;
					this.resourcePath = this.resourceAssembly.GetName().Name + "." + resourcePath;
				}
			}

			public void Initialize(Color main, Color textBackground, Color textForeground, Color input, Color positive, Color neutral, Color negative)
			{
				// Earlier recolored images are discarded first, so the caches never mix images
				// made with different maps.
				ClearBuffers();
				mainColor = main;
				// Seven pairs, each mapping one placeholder color in the source art to the color
				// passed in the same position.
				mainColorMap = new ColorMap[]
				{
					GetColorMap(colorMain, main),
					GetColorMap(colorTextBackground, textBackground),
					GetColorMap(colorTextForeground, textForeground),
					GetColorMap(colorInput, input),
					GetColorMap(colorPositive, positive),
					GetColorMap(colorNeutral, neutral),
					GetColorMap(colorNegative, negative)
				};
				colorMaps = new Dictionary<Color, ColorMap[]>();
			}

			/// <summary>
			/// Derives a map for another main color: the main and input placeholders both get the
			/// requested color, the other five keep their current targets. Asking for red turns
			/// both black and dark gray into red.
			/// </summary>
			private ColorMap[] CopyColorMap(Color color)
			{
				var list = new List<ColorMap>();
				for (int i = 0; i < mainColorMap.Length; ++i)
				{
					var item = mainColorMap[i];
					if (item.OldColor == colorMain || item.OldColor == colorInput)
						list.Add(GetColorMap(item.OldColor, color));
					else
						list.Add(GetColorMap(item.OldColor, item.NewColor));
				}
				return list.ToArray();
			}

			private Boolean TryReadImage(ImageId id, ColorMap[] colorMap, out Image image)
			{
				image = null;
				if (resourceAssembly != null)
				{
					// The id contributes its enum name, e.g. "Command_Configure.png" after the
					// prefix.
					var path = resourcePath + id + ".png";
					try
					{
						// When the resource does not exist the stream is null and constructing the
						// Bitmap throws; that lands in the catch, is logged, and the method
						// returns false.
						using (var stream = resourceAssembly.GetManifestResourceStream(path))
						using (var bitmap = new Bitmap(stream))
							image = ModifyBitmap(bitmap, colorMap);
						return true;
					}
					catch (Exception exception)
					{
						AppUtils.Logger.Error($"Failed to read image '{path}' from '{resourceAssembly.FullName}'. Exception: {exception}");
					}
				}
				return false;
			}

			private void CheckDisposed()
			{
				// A null images dictionary is the disposed marker set by Dispose.
				if (images == null)
					throw new ObjectDisposedException(nameof(ImageSet));
			}

			private void DeleteImages(Dictionary<ImageId, Image> images)
			{
				foreach (var item in images.Values)
					if (item != missingImage)
						item.Dispose();
				images.Clear();
			}

			private void ClearBuffers()
			{
				if (colorMaps != null)
					colorMaps.Clear();
				DeleteImages(mainImages);
				if (images != null)
				{
					foreach (var item in images.Values)
						DeleteImages(item);
					images.Clear();
				}
			}

			public void Dispose()
			{
				// After this every indexer access throws ObjectDisposedException.
				ClearBuffers();
				colorMaps = null;
				mainImages = null;
				images = null;
				DisposeHelper.Dispose(ref missingImage);
			}
		}

		private ImageSet defaultImageSet = null;
		private ImageSet disabledImageSet = null;

		/// <summary>
		/// The disabled set is optional; without it GetImageDisabled falls back to dedicated
		/// *_Disabled resources. Neither set is recolored until InitializeColorMap runs.
		/// </summary>
		protected void InitializeImageSet(Assembly resourceAssembly, String resourcePath, Boolean initializeDisabled)
		{
			defaultImageSet = new ImageSet();
			defaultImageSet.Initialize(resourceAssembly, resourcePath);
			if (initializeDisabled)
			{
				disabledImageSet = new ImageSet();
				disabledImageSet.Initialize(resourceAssembly, resourcePath);
			}
		}

		protected virtual void InitializeColorMap()
		{
			if (defaultImageSet != null)
			{
				// Config's default foreground fills the input slot, the content primaries fill the
				// value slots.
				defaultImageSet.Initialize(
					application.ImageMain,
					application.ImageTextBackground,
					application.ImageTextForeground,
					config.DefaultForeground,
					content.PositiveValuePrimary,
					content.NeutralValuePrimary,
					content.NegativeValuePrimary
				);
			}
			if (disabledImageSet != null)
			{
				// All three value colors collapse to the disabled main color, so positive, neutral
				// and negative art looks alike when disabled.
				disabledImageSet.Initialize(
					application.ImageMainDisabled,
					application.ImageTextBackgroundDisabled,
					application.ImageTextForegroundDisabled,
					config.DisabledForeground,
					application.ImageMainDisabled,
					application.ImageMainDisabled,
					application.ImageMainDisabled
				);
			}
		}

		/// <summary>
		/// A null color, or one with the same ARGB as the main image color, uses the main cache;
		/// any other color is recolored and cached separately.
		/// </summary>
		internal Image GetImage(ImageId id, Color? mainColor)
		{
			return defaultImageSet[id, mainColor];
		}
		public Image GetImage(ImageId id)
		{
			return defaultImageSet[id, null];
		}
		/// <summary>
		/// With a disabled set the same id is recolored with disabled colors; otherwise the id must
		/// have a *_Disabled counterpart listed below.
		/// </summary>
		public Image GetImageDisabled(ImageId id)
		{
			if (disabledImageSet != null)
				return disabledImageSet[id, null];
			else
			{
				var imageId = ImageId.None;
				switch (id)
				{
					case ImageId.Command_AddFilter:
						imageId = ImageId.Command_AddFilter_Disabled;
						break;
					case ImageId.Command_Configure:
						imageId = ImageId.Command_Configure_Disabled;
						break;
					case ImageId.Command_RemoveFilter:
						imageId = ImageId.Command_RemoveFilter_Disabled;
						break;
					case ImageId.Command_ClearFilters:
						imageId = ImageId.Command_ClearFilters_Disabled;
						break;
					case ImageId.Command_CheckBoxUnchecked:
						imageId = ImageId.Command_CheckBoxUnchecked_Disabled;
						break;
					case ImageId.Command_CheckBoxChecked:
						imageId = ImageId.Command_CheckBoxChecked_Disabled;
						break;
					case ImageId.Command_OptionButtonUnchecked:
						imageId = ImageId.Command_OptionButtonUnchecked_Disabled;
						break;
					case ImageId.Command_OptionButtonChecked:
						imageId = ImageId.Command_OptionButtonChecked_Disabled;
						break;
					case ImageId.NavigationTab_First:
						imageId = ImageId.NavigationTab_First_Disabled;
						break;
					case ImageId.NavigationTab_Last:
						imageId = ImageId.NavigationTab_Last_Disabled;
						break;
					case ImageId.NavigationTab_Next:
						imageId = ImageId.NavigationTab_Next_Disabled;
						break;
					case ImageId.NavigationTab_Previous:
						imageId = ImageId.NavigationTab_Previous_Disabled;
						break;
					case ImageId.NavigationTab_FirstUp:
						imageId = ImageId.NavigationTab_FirstUp_Disabled;
						break;
					case ImageId.NavigationTab_LastDown:
						imageId = ImageId.NavigationTab_LastDown_Disabled;
						break;
					case ImageId.NavigationTab_NextUp:
						imageId = ImageId.NavigationTab_NextUp_Disabled;
						break;
					case ImageId.NavigationTab_PreviousDown:
						imageId = ImageId.NavigationTab_PreviousDown_Disabled;
						break;
					case ImageId.ResetAll_BlueArrows:
						imageId = ImageId.ResetAll_BlueArrows_Disabled;
						break;
					case ImageId.MenuOverlay1:
						imageId = ImageId.MenuOverlay1_Disabled;
						break;
					case ImageId.SortMenuButton:
						imageId = ImageId.SortMenuButton_Disabled;
						break;
					case ImageId.Arrow11:
						imageId = ImageId.Arrow11_Disabled;
						break;
					case ImageId.Arrow17:
						imageId = ImageId.Arrow17_Disabled;
						break;
				}
				// Ids without a counterpart stay None and are rejected.
				if (imageId != ImageId.None)
					return defaultImageSet[imageId, null];
				else
					throw new ArgumentException("Invalid image id in Theme.GetImageDisabled.");
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// An empty name is rejected along with null, both with ArgumentNullException; the three
		/// element groups are registered with the base class in a fixed order.
		/// </summary>
		protected internal Theme(String name, Boolean supportsOldStyles)
		{
			if (String.IsNullOrEmpty(name))
				throw new ArgumentNullException("name");
			this.name = name;
			this.supportsOldStyles = supportsOldStyles;
			Register(application);
			Register(config);
			Register(content);
		}
		protected internal Theme(String name)
			: this(name, false) { }

		#endregion

		#region Other

		private String displayName = null;

		/// <summary>
		/// Default tool images are 20 by 20 pixels with no spacing; derived themes can override
		/// this.
		/// </summary>
		public virtual void GetToolImageInfo(out Size size, out Int32 spacing)
		{
			size = new Size(20, 20);
			spacing = 0;
		}

		#endregion
	}
}
