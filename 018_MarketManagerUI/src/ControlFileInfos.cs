/*
 * Turns the control-type configuration file and the user's saved default files into one
 * ControlFileInfo per control type. Each ControlFileInfo resolves that type's directories,
 * extensions, and default file and style paths. ControlFileInfos reads both XML files in its
 * constructor, matches the default rows to each configured control by name, and keeps the results
 * in a dictionary keyed by ControlType. Each ControlFileInfo stores a default either as a bare
 * name, when it lies in the type's own directory, or as an absolute path, and rebuilds full file
 * names from that on demand. SaveFileDefaults writes the current defaults back to the same
 * defaults file the constructor reads.
 */
using System;
using System.IO;
using System.Collections.Generic;

using MarketManager.Core;
using MarketManager.Core.Xml;
using MarketManager.Ui.Style;

using ControlFileInfosOrg = MarketManager.Ui.Xml.Schemes.ControlFileInfos;

namespace MarketManager.Ui
{
	/// <summary>
	/// Contains all file configuration settings of the available control types.
	/// </summary>
	public class ControlFileInfo
	{
		/// <summary>
		/// Only to construct from ControlFileInfos!
		/// </summary>
		internal ControlFileInfo(ControlType controlType, string directory, string fileDirectory, string fileExtension, string defaultFile, string styleDirectory, string styleExtension, string defaultStyle, string defaultStyleAbsolutePath, string defaultFileAbsolutePath, string defaultFilesDirectory)
		{
			// Unknown is rejected here, and the collection's constructor skips rows that parse to
			// Unknown, so every stored info has a real type.
			if (controlType == ControlType.Unknown)
			{
				throw new ArgumentOutOfRangeException("controlType");
			}
			if (string.IsNullOrEmpty(directory))
			{
				throw new ArgumentOutOfRangeException("directory");
			}
			// A type needs at least one of the two extensions; either one alone may be null or
			// empty.
			if (string.IsNullOrEmpty(fileExtension) && string.IsNullOrEmpty(styleExtension))
			{
				throw new ArgumentOutOfRangeException("Atleast one of fileExtension and styleExtension must be set.");
			}

			this.controlType = controlType;

			this.directory = directory;
			// Null sub-directories become empty strings, so Path.Combine below and in
			// StyleDirectory returns the parent directory unchanged.
			this.fileDirectory = fileDirectory == null ? "" : fileDirectory;
			this.fileExtension = fileExtension;
			this.defaultFile = defaultFile;

			this.styleDirectory = styleDirectory == null ? "" : styleDirectory;
			this.styleExtension = styleExtension;
			this.defaultStyle = defaultStyle;
            this.defaultStyleAbsolutePath = defaultStyleAbsolutePath;

			this.defaultFileAbsolutePath = defaultFileAbsolutePath;
			this.defaultFilesDirectory = defaultFilesDirectory;

			// Computed once from Directory, so this keeps the launcher directory in effect at
			// construction even if that setting later changes. DefaultFile and DefaultFileFileName
			// both compare and resolve against it.
			factoryFileDirectory = Path.Combine(Directory, this.fileDirectory);
		}

		#region Readonly file info properties

		/// <summary>
		/// Readonly
		/// </summary>
		public ControlType ControlType
		{
			get { return controlType; }
		}

		/// <summary>
		/// Readonly
		/// Normalerweise das gleiche Verzeichnis wie _launcherDir.
		/// </summary>
		public string Directory
		{
			get
			{
				// Recomputed on every call, so it follows the current launcher directory setting.
				// A rooted configured directory is returned as is by Path.Combine.
				return Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.LauncherDir), this.directory);
			}
		}

		/// <summary>
		/// Read only
		/// </summary>
		public string FileDirectory
		{
			get
			{
				// A user-chosen default files directory replaces the factory one; an empty string
				// means none was chosen.
				if (string.IsNullOrEmpty(defaultFilesDirectory))
				{
					return factoryFileDirectory;
				}
				else
				{
					return defaultFilesDirectory;
				}
			}
		}

		public string DefaultFilesDirectory
		{
			get
			{
				// Empty is reported as null, so callers and SaveFileDefaults see a single "not
				// set" value.
				if (string.IsNullOrEmpty(defaultFilesDirectory))
				{
					return null;
				}
				else
				{
					return defaultFilesDirectory;
				}
			}
			set
			{
				defaultFilesDirectory = value;
			}
		}

		/// <summary>
		/// Readonly
		/// </summary>
		public string FileExtension
		{
			get
			{
				return fileExtension;
			}
		}

		/// <summary>
		/// Nur absolute Pfade als Defaults speichern.
		/// Keine relativen Pfade, da dadrüber keine Migration der Dateivorgaben laufen wird und damit der Pfad ungültig wird.
		/// </summary>
		public string DefaultFile
		{
			get
			{
				return defaultFile;
			}
			set
			{
				// An empty string clears both the name and the absolute path, leaving
				// HasDefaultFile false.
				if (value == "")
				{
					defaultFile = null;
					defaultFileAbsolutePath = null;
				}
				else
				{
					string fileDirectory = Path.GetDirectoryName(value);
					// Only a file directly in the factory directory, compared as an exact string,
					// is stored by name. For example, with factoryFileDirectory "C:\L\Files", the
					// value "C:\L\Files\A.ext" keeps "A", while "D:\Other\A.ext" is kept whole as
					// the absolute path.
					if (fileDirectory.Equals(factoryFileDirectory))
					{
						defaultFile = Path.GetFileNameWithoutExtension(value);
						defaultFileAbsolutePath = null;
					}
					else
					{
						defaultFile = null;
						defaultFileAbsolutePath = value;
					}
				}
			}
		}

		//Für die Settings
		internal bool HasDefaultFile
		{
			get
			{
				// True when either a name or a non-empty absolute path is stored; the DefaultFile
				// setter always clears whichever of the two it does not use.
				return defaultFile != null | !string.IsNullOrEmpty(defaultFileAbsolutePath);
			}
		}

		/// <summary>
		/// Readonly
		/// </summary>
		public string DefaultFileFileName
		{
			get
			{
				if (HasDefaultFile)
				{
					// The absolute path wins when set; otherwise the stored name is turned back
					// into a full path.
					if (string.IsNullOrEmpty(defaultFileAbsolutePath))
					{
						if (!string.IsNullOrEmpty(defaultFile))
						{
							// A name-only default resolves against the factory file directory,
							// matching the rule used when it was stored.
							return Path.Combine(factoryFileDirectory, defaultFile + "." + fileExtension);
						}
						else
						{
							// Reached when defaultFile is an empty string, which counts as set for
							// HasDefaultFile but names no file.
							return null;
						}
					}
					else
					{
						return defaultFileAbsolutePath;
					}
				}
				else return null;
			}
		}

		/// <summary>
		/// Readonly
		/// </summary>
		public string StyleDirectory
		{
			get
			{
				// Unlike files, styles resolve against the live Directory rather than the
				// directory captured at construction.
				return Path.Combine(Directory, styleDirectory);
			}
		}

		/// <summary>
		/// Readonly
		/// </summary>
		public string StyleExtension
		{
			get
			{
				return styleExtension;
			}
		}

		/// <summary>
		/// Nur absolute Pfade als Defaults speichern.
		/// Keine relativen Pfade, da dadrüber keine Migration der Dateivorgaben laufen wird und damit der Pfad ungültig wird.
		/// </summary>
		public string DefaultStyle
		{
			get
			{
				return defaultStyle;
			}
			set
			{
				if (value == "")
				{
					defaultStyle = null;
					defaultStyleAbsolutePath = null;
				}
				else
				{
					defaultStyle = value;
					string styleDirectory = Path.GetDirectoryName(value);
					// Compared against the current StyleDirectory, with the same name-or-absolute
					// rule as DefaultFile. For example, with StyleDirectory "C:\L\Styles",
					// "C:\L\Styles\Blue.xml" is stored as "Blue".
					if (styleDirectory == StyleDirectory)
					{
						defaultStyle = Path.GetFileNameWithoutExtension(value);
						defaultStyleAbsolutePath = null;
					}
					else
					{
						defaultStyle = null;
						defaultStyleAbsolutePath = value;
					}
				}
			}
		}

		public string DefaultStyleAbsolutePath
		{
			get
			{
				// Like DefaultFileAbsolutePath below, an empty path is returned as null.
				if (string.IsNullOrEmpty(defaultStyleAbsolutePath))
				{
                    return null;
				}
				else
				{
                    return defaultStyleAbsolutePath;
				}
			}
		}

		public string DefaultFileAbsolutePath
		{
			get
			{
				if (string.IsNullOrEmpty(defaultFileAbsolutePath))
				{
					return null;
				}
				else
				{
					return defaultFileAbsolutePath;
				}
			}
		}

		//Für die Settings
		internal bool HasDefaultStyle
		{
			get
			{
				// Same test as HasDefaultFile, applied to the style name and absolute path.
				return defaultStyle != null | !string.IsNullOrEmpty(defaultStyleAbsolutePath);
			}
		}

		/// <summary>
		/// Readonly
		/// </summary>
		public string DefaultStyleFileName
		{
			get
			{
				// Without a user default, the factory style for the type is used, so a style file
				// name is still produced.
				if (HasDefaultStyle)
				{
					if (string.IsNullOrEmpty(defaultStyleAbsolutePath))
					{
						// Example: default style "Blue" with extension "sty" gives
						// StyleDirectory\Blue.sty.
						return Path.Combine(StyleDirectory, defaultStyle + "." + styleExtension);
					}
					else
					{
						return defaultStyleAbsolutePath;
					}
				}
				else
					return GetFactorySettingStyleFileName(controlType);
			}
		}

		#endregion
		
		#region Public static methods

		public static string GetFactorySettingStyleFileName(ControlType controlType)
		{
			// The factory style file is named after the enum value; a value named Foo maps to
			// "Foo.xml" in the factory style directory.
			return Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.FactorySettingStyleDir, false), controlType.ToString() + ".xml");
		}

		public static string GetFactorySettingPatternFileName(ControlType controlType)
		{
			return null;
		}

		#endregion

		#region Private variabels

		private ControlType controlType;

		private string directory;
		private string fileDirectory;
		private string fileExtension;
		private string styleDirectory;
		private string styleExtension;
		private string defaultStyle;
		private string defaultFile;

		private string defaultStyleAbsolutePath;
		private string defaultFileAbsolutePath;
	    /// <summary>
	    /// Empty means no user-chosen default files directory; FileDirectory then falls back to
	    /// factoryFileDirectory.
	    /// </summary>
	    private string defaultFilesDirectory = "";

		private string factoryFileDirectory = "";
		#endregion
	}

	/// <summary>
	/// Contains configuration data for all available control types, see ControlFileInfo.
	/// No changeable properties, always loaded from file when instantiated.
	/// It is also the typed DataSet of that file (table ControlFileInfo), which the settings'
	/// directories page (031) fills from the layouts' copy.
	/// </summary>
	public class ControlFileInfos : ControlFileInfosOrg
	{
		#region Constructors

        public ControlFileInfos()
        {
            // Load Control Info
            ControlFileInfosOrg controlFileInfos = new ControlFileInfosOrg();
            // The configuration is read into a separate instance, not into this object's own
            // tables, and only its ControlFileInfo rows are used. A missing or unreadable file
            // aborts construction.
            if (!XmlSerializationHelper.LoadXmlFile(Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.DefaultDir), fileInfosFile), controlFileInfos))
            {
                controlFileInfos = null;
                throw new ApplicationException("Failed to read control file infos file '" + fileInfosFile + "'.");
            }

            // LoadDefaultFiles
            DefaultFiles defaultFiles = new DefaultFiles();
            string debugFDPath = Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.Settings_FileDefaults), defaultFilesFile);
            // Missing or unreadable defaults are not fatal: every type then starts without user
            // defaults.
            if (!XmlSerializationHelper.LoadXmlFile (debugFDPath, defaultFiles))
            {
                defaultFiles = new DefaultFiles();
                AppUtils.Logger.Info("ControlFileInfos: Laden der Voreinstellungen fehlgeschlagen.");
                // The unreadable file is copied aside, overwriting any earlier copy of that name,
                // so it survives the next SaveFileDefaults that rewrites the original.
                if (File.Exists(debugFDPath))
                {
                    string debugFDPathNew = Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.Settings_FileDefaults), "FailedToLoadFile_" + defaultFilesFile);
                    File.Copy(debugFDPath, debugFDPathNew, true);
                    AppUtils.Logger.Info(String.Format("ControlFileInfos: Datei {0} nach {1} kopiert.", debugFDPath, debugFDPathNew));
                }
            }

            foreach (ControlFileInfosOrg.ControlFileInfoRow row in controlFileInfos.ControlFileInfo.Rows)
            {
                string styleDefault = null;
                string styleDefaultAbsolutePath = "";
                string fileDefaultfilesDirectory = "";
                string fileDefaultFileAbsolutePath = "";

                // If several rows name the same control, later rows overwrite earlier non-null
                // values, so the last row wins for each column.
                foreach (DefaultFiles.StyleDefaultRow styleDefaultRow in defaultFiles.StyleDefault.Rows)
                {
                    if (styleDefaultRow.control == row.control)
                    {
                        if (!styleDefaultRow.IsvalueNull())
                        {
                            styleDefault = styleDefaultRow.value;
                        }
                        if (!styleDefaultRow.Isabsolute_pathNull())
                        {
                            styleDefaultAbsolutePath = styleDefaultRow.absolute_path;
                        }
                    }
                }

                string fileDefault = null;
                foreach (DefaultFiles.FileDefaultRow fileDefaultRow in defaultFiles.FileDefault.Rows)
                {
                    if (fileDefaultRow.control == row.control)
                    {
                        if (!fileDefaultRow.IsvalueNull())
                        {
                            fileDefault = fileDefaultRow.value;
                        }
                        if (!fileDefaultRow.Isabsolute_pathNull())
                        {
                            fileDefaultFileAbsolutePath = fileDefaultRow.absolute_path;
                        }
                        if (!fileDefaultRow.Isdefault_files_directoryNull())
                        {
                            fileDefaultfilesDirectory = fileDefaultRow.default_files_directory;
                        } 
                    }
                }

                //Convert ControlType and Add
                ControlType controlType = ControlType.Unknown;
                try
                {
                    // Enum.Parse matches names case-sensitively and throws for names not in
                    // ControlType; such rows are logged and skipped.
                    controlType = (ControlType)Enum.Parse(typeof(ControlType), row.control);
                }
                catch
                {
                    AppUtils.Logger.Info("ControlFileInfos: Unbekannter ControlType '" + row.control + "'.");
                }
                if (controlType != ControlType.Unknown)
                {
                    // Dictionary.Add throws ArgumentException if the configuration lists the same
                    // control twice, which aborts construction.
                    dictionary.Add(controlType, new ControlFileInfo(controlType, row.dir, row.fileDir, row.fileExt, fileDefault, row.styleDir, row.styleExt, styleDefault, styleDefaultAbsolutePath, fileDefaultFileAbsolutePath, fileDefaultfilesDirectory));
                }
            }
        }
		#endregion

		#region Indexator including Method

		public ControlFileInfo this[ControlType controlType]
		{
			get
			{
				ControlFileInfo controlFileInfo;
				// Types absent from the configuration, or skipped while loading, yield null rather
				// than an exception.
				if (dictionary.TryGetValue(controlType, out controlFileInfo))
				{
					return controlFileInfo;
				}
				else
					return (ControlFileInfo)null;
			}
		}
		#endregion

		#region Misc public functions

		/// <summary>
		/// Iterates over all current styles to find out which yield the same Directory and StyleExtension.
		/// Used to check Dir dependent stuff.
		/// </summary>
		public Dictionary<string, LayoutElement> GetLayoutElements()
		{
			Dictionary<string, LayoutElement> aLayoutElements = new Dictionary<string, LayoutElement>();
			foreach (KeyValuePair<ControlType, ControlFileInfo> kvp in dictionary)
			{
				ControlFileInfo controlFileInfo = kvp.Value;
				// Types sharing the same Directory and StyleExtension end up in one LayoutElement
				// listing all of them. For example, two types in "Lists" with extension "sty" give
				// one element that allows both.
				String key = LayoutElement.GetKey(controlFileInfo.Directory, controlFileInfo.StyleExtension);
                LayoutElement layoutElement;
				if (!aLayoutElements.TryGetValue(key, out layoutElement))
				{
					//No dir plus styleExt found, create new LayoutElement
					layoutElement = new LayoutElement(controlFileInfo.Directory, controlFileInfo.StyleExtension);
					aLayoutElements.Add(key, layoutElement);
				}

				layoutElement.AddAllowedControl(kvp.Key);
			}
			return aLayoutElements;
		}

		public void SaveFileDefaults()
		{
			DefaultFiles defaultFiles = new DefaultFiles();

			// Every file and style row written below hangs off this single parent row.
			DefaultFiles.FileDefaultsRow fileDefaults = defaultFiles.FileDefaults.AddFileDefaultsRow();

			foreach (KeyValuePair<ControlType, ControlFileInfo> kvp in dictionary)
			{
				string control = kvp.Key.ToString();
				// Types with no default file and no custom directory are left out, so they read
				// back as having no defaults; likewise types with no default style.
				if (kvp.Value.HasDefaultFile || !string.IsNullOrEmpty(kvp.Value.DefaultFilesDirectory))
				{
					// The absolute-path and directory getters return null for empty values, so
					// unset columns are passed as null.
					defaultFiles.FileDefault.AddFileDefaultRow(control, kvp.Value.DefaultFile, kvp.Value.DefaultFileAbsolutePath, 
                        kvp.Value.DefaultFilesDirectory, fileDefaults);
					
				}
				if (kvp.Value.HasDefaultStyle)
				{
					// Null style values become DBNull.Value, so they are stored as nulls and
					// report as null through IsvalueNull and Isabsolute_pathNull on the next load.
					defaultFiles.StyleDefault.Rows.Add(control, (object)kvp.Value.DefaultStyle ?? DBNull.Value,
						(object)kvp.Value.DefaultStyleAbsolutePath ?? DBNull.Value, fileDefaults["FileDefaults_Id"]);
				}
			}

			// Replaces the whole defaults file with the current state of every loaded type.
			XmlSerializationHelper.SaveXmlFile(Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.Settings_FileDefaults), defaultFilesFile), defaultFiles);
		}

		internal void SaveBackup()
		{
			string fileDefaultsFile = Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.Settings_FileDefaults), defaultFilesFile);
			// The timestamp has minute resolution and File.Copy is called without overwrite, so a
			// second backup in the same minute fails. That failure, like a missing source file, is
			// only logged.
			string backupFileDefaultsFile = Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.Settings_FileDefaults), "FileDefaults_Backup_" + DateTime.Now.ToString("yyyyMMdd_HHmm") + ".xml");
			try
			{
				File.Copy(fileDefaultsFile, backupFileDefaultsFile);
			}
			catch (Exception ex)
			{
				AppUtils.Logger.Error(String.Format("Failed to save FileDefaults backup. Exception: {0}", ex));
			}
		}
		#endregion

		#region Private variabels

		/// <summary>
		/// Type safe dictionary
		/// </summary>
		private Dictionary<ControlType, ControlFileInfo> dictionary = new Dictionary<ControlType, ControlFileInfo>();
        /// <summary>
        /// Configuration file, read from the default directory.
        /// </summary>
        private static string fileInfosFile = "ControlFileInfos.xml";
        /// <summary>
        /// User defaults file, read and written in the Settings_FileDefaults directory; the copy
        /// made after a failed load is named by prefixing it.
        /// </summary>
        private static string defaultFilesFile = "FileDefaults.xml";
		#endregion
	}
}
