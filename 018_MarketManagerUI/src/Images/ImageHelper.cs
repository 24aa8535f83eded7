/*
 * Loads images from disk or from resources embedded in this assembly and caches them per key.
 * ReadImage tries a file first, then a manifest resource, and logs and yields null when both fail.
 * ImageDict builds each resource name from a base path, a key and an extension. GetCountryFlags
 * keeps one ImageDict per flag size in a static dictionary, so later lookups reuse it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;

using MarketManager.Core;

namespace MarketManager.Ui.Images
{
	public class ImageHelper
	{
		public enum TrendArrow { StrongUp = 0, Up = 1, Neutral = 2, Down = 3, StrongDown = 4 }
		public enum SortArrow { Unsorted = 0, Ascending = 1, Descending = 2 }
		/// <summary>
		/// Normal, DefaultSize, Small and small all have the value of Px16, so they share its cache
		/// entry and resource folder.
		/// </summary>
		public enum CountryFlagSize { Px16 = 0, Px24 = 1, Normal = Px16, DefaultSize = Px16, Small = Px16, small = Px16 }
		public enum DataCoreStatus { Unknown = 0, Connected = 1, PartiallyConnected = 2, Disconnected = 3 };

		protected ImageHelper() { }
		#region File Loading
		public static bool ReadImage(string fileName, out Image image)
		{
			// A file on disk with this relative path takes precedence over the embedded resource.
			bool ret = ReadImage(fileName, out image, false);
			if (!ret) ret = ReadImage(fileName, out image, true);
			if (!ret)
			{
				AppUtils.Logger.Info("ImageHelper: die Datei '" + fileName + "' konnte nicht gelesen werden.");
				image = null;
				return false;
			}
			return true;
		}

		public static bool ReadImage(string fileName, out Image image, bool embedded)
		{
			try
			{
				image = null;
				if (embedded)
				{
					// Manifest resource names use dots as separators, so a\b.png is looked up as
					// a.b.png; an unknown name gives a null stream and the method returns false.
					fileName = fileName.Replace('\\', '.');
					using (Stream stream = EmbeddedFilesAssembly.GetManifestResourceStream(fileName))
					{
						if (stream != null)
						{
							// GDI+ needs a bitmap's source stream to stay open while the bitmap
							// lives, so the bitmap is copied into one that does not depend on the
							// stream before the stream is disposed.
							using (Bitmap loaded = new Bitmap(stream))
							{
								image = new Bitmap(loaded);
							}
							return true;
						}
					}
				}
				else
				{
					if (File.Exists(fileName))
					{
						image = Image.FromFile(fileName);
						return true;
					}
				}

				return false;
			}
			catch (Exception ex)
			{
				AppUtils.Logger.Info("ImageHelper: Fehler beim Lesen der Datei '" + fileName + "' (" + ex.Message + ").");
				image = null;
				return false;
			}
		}
		#endregion
		#region Sinks
		private static Dictionary<CountryFlagSize, ImageDict<String>> countryFlags = new Dictionary<CountryFlagSize, ImageDict<string>>();

		public class ImageDict<T>
		{
			protected String extension;
			protected String basePath = null;

			protected Dictionary<T, Image> images = new Dictionary<T, Image>();

			bool lowerCase = false;
			internal ImageDict(string directory, string extension, bool lowerCase)
			{
				basePath = ImageHelper.PathCombine(EmbeddedFilesPath, directory);
				this.extension = extension;
				this.lowerCase = lowerCase;
			}
			internal ImageDict(string directory, bool lowerCase) : this(directory, ".png", lowerCase) { }
			internal ImageDict(string directory) : this(directory, false) { }

			public Image this[T key]
			{
				get
				{
					Image img;
					if (!images.TryGetValue(key, out img))
					{
						// With key Xy, extension .png and lowerCase set, the name becomes xy.png;
						// lowercasing touches only the key and extension, not basePath.
						String path = key + extension;
						if (lowerCase) path = path.ToLower();
						path = ImageHelper.PathCombine(basePath, path);
						ReadImage(path, out img);
						// A null result is cached too, so a missing image is searched for only
						// once.
						images.Add(key, img);
					}

					return img;
				}
			}

			public int Count
			{
				get { return images.Count; }
			}

			public bool TryGetValue(T key, out Image image)
			{
				// Goes through the indexer, so a miss also loads and caches the image; false means
				// loading failed.
				image = this[key];

				return image != null;
			}
			#endregion
		}
		#region Embedded Files
		private const String countryFiles16_EmbeddedPath = @"CountryFlags._16";
		private const String countryFiles24_EmbeddedPath = @"CountryFlags._24";

		protected static Assembly EmbeddedFilesAssembly = Assembly.GetAssembly(typeof(ImageHelper));
		protected static String EmbeddedFilesPath = @"MarketManager.Ui.Images";
		#endregion

		public static ImageDict<String> GetCountryFlags(CountryFlagSize size)
		{
			ImageDict<String> dic;

			if (!countryFlags.TryGetValue(size, out dic))
			{	//dict nicht geladen
				string path = null;
				switch (size)
				{
					case CountryFlagSize.Px16:
						path = countryFiles16_EmbeddedPath;
						break;
					case CountryFlagSize.Px24:
						path = countryFiles24_EmbeddedPath;
						break;
					default:
						break;
				}
				
				// A size that has no folder adds nothing and makes the method return null.
				if (path != null)
				{
					dic = new ImageDict<string>(path, true);
					countryFlags.Add(size, dic);
				}
			}

			return dic;
		}
		#region Statische Hilfsfunktionen
		public static String PathCombine(String path1, String path2)
		{
			// Example: ("A.", "B\c") becomes "A..B\c", then "A..B.c", then "A.B.c".
			var path = path1 + "." + path2;
			path = path.Replace('\\', '.');
			return path.Replace("..", ".");
		}
		#endregion
	}
}
