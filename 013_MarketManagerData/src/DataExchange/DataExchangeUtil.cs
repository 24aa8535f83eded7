/*
 * Turns a grid of fields and strings into clipboard data that a spreadsheet can paste as live
 * links. FillDataObject uses settings and permissions to choose between RTD formulas, DDE
 * references and plain values, and between Text and UnicodeText output. For RTD, the formula name
 * is looked up by the LCID that Excel stores in the registry. The registry paths and the
 * LCID-to-formula mapping come from RtdConfig.xml, read lazily into static fields on first use.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using Microsoft.Win32;
using MarketManager.Core;
using MarketManager.Data.Fields;
using MarketManager.Data.Xml.Schemes;
using System.Runtime.InteropServices;
using MarketManager.Core.Xml;
using System.IO;
using static MarketManager.Data.DataCore;

namespace MarketManager.Data.DataExchange
{
	public class DataExchangeUtil
	{
		private const string traceClassId = "DataExchangeUtil";

		/// <summary>
		/// Stays null until ReadRtdConfig succeeds, so the getter below retries the read on every
		/// access until settings are available and the file loads.
		/// </summary>
		private static List<string> excelRegKeyNames = null;

        private static Dictionary<int, string> rtdFormulas = new Dictionary<int, string>();

		private const string rtdConfigFile = "RtdConfig.xml";

		private static List<string> ExcelRegKeyNames
		{
			get
			{
				if(excelRegKeyNames == null)
				{
					ReadRtdConfig();
				}

				return excelRegKeyNames;
			}
		}

		private static Dictionary<int, string> RtdFormulas
		{
			get 
			{ 
				if (rtdFormulas == null)
				{
					ReadRtdConfig();
				}

				return rtdFormulas; 
			}
		}

		/// <summary>
		/// Fills both static lookups from RtdConfig.xml in the config directory; if the file does
		/// not load, the previous contents remain, and an exception midway leaves whatever was read
		/// up to that point.
		/// </summary>
		private static void ReadRtdConfig()
		{
			// Wir lesen die Konfiguration nur, wenn die Settings schon verfügbar sind.
			if(AppUtils.Settings != null)
			{
				string rtdConfigPath = Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.Config), rtdConfigFile);
				RtdConfig config = new RtdConfig();

				if(XmlSerializationHelper.LoadXmlFile(rtdConfigPath, config, false))
				{
					try
					{
						excelRegKeyNames = new List<string>();

						foreach(RtdConfig.RegKeyRow regKeyRow in config.RegKey.Rows)
						{
							excelRegKeyNames.Add(regKeyRow.RegKey_Column);
						}

						rtdFormulas = new Dictionary<int, string>();
						foreach(RtdConfig.FormulaMappingRow formulaMappingRow in config.FormulaMapping.Rows)
						{
							// The first formula for an LCID wins; later duplicates are logged and
							// dropped.
							if(!rtdFormulas.ContainsKey(formulaMappingRow.Lcid))
							{
								rtdFormulas.Add(formulaMappingRow.Lcid, formulaMappingRow.Formula);
							}
							else
							{
								AppUtils.Logger.Warn(string.Format("Mehrfacher Lcid '{0}' wird ignoriert.", formulaMappingRow.Lcid));
							}
						}
					}
					catch(Exception ex)
					{
						AppUtils.Logger.Warn(string.Format("Fehler in ReadRtdConfig. Exception: {0}", ex));
					}
				}
			}
			else
			{
				AppUtils.Logger.Warn("RtdConfig konnte nicht gelesen werden, da Settings nicht verfügbar.");
			}
		}

		public const int LOCALE_NAME_MAX_LENGTH = 85;

		[DllImport("kernel32.dll")]
		public static extern int GetUserDefaultLocaleName([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpLocaleName, int cchLocaleName);

		/// <summary>
		/// Asks Windows for the user's locale name into a buffer of LOCALE_NAME_MAX_LENGTH
		/// characters; if the call throws, the current .NET culture name is used instead.
		/// </summary>
		private static string GetUserDefaultLocaleName()
		{
			try
			{
				// The builder is created with LOCALE_NAME_MAX_LENGTH capacity, matching the buffer
				// length passed.
				StringBuilder lpLocaleName = new StringBuilder(LOCALE_NAME_MAX_LENGTH);
				GetUserDefaultLocaleName(lpLocaleName, LOCALE_NAME_MAX_LENGTH);

				return lpLocaleName.ToString();
			}
			catch(Exception ex)
			{
				AppUtils.Logger.Info("DataExchangeUtil: Aufruf von GetUserDefaultLCID fehlgeschlagen: " + ex.Message + '.');
			}

			return CultureInfo.CurrentCulture.Name;
		}

		/// <summary>
		/// Tries each configured registry path in order and returns the first value stored as an
		/// integer; -1 means no path gave one, and GetRtdFormulaName then falls back to RTD unless
		/// -1 itself is mapped.
		/// </summary>
		private static int GetExcelLcid()
		{
			List<string> regKeyNames = ExcelRegKeyNames;

			if(regKeyNames == null)
			{
				return -1;
			}

			foreach(string regKeyName in regKeyNames)
			{
				// Each entry is a full key path plus a value name, split at the last backslash:
				// HKEY_CURRENT_USER\X\Lcid gives key HKEY_CURRENT_USER\X and value name Lcid.
				int index = regKeyName.LastIndexOf('\\');

				// An entry ending in a backslash has no value name and is skipped with a log line.
				if(index < regKeyName.Length - 1)
				{
					try
					{
						object value = Registry.GetValue(regKeyName.Substring(0, index), regKeyName.Substring(index + 1), null);

						// A missing key or value yields null, which fails this test, so the loop
						// moves on to the next path.
						if(value is int)
						{
							return (int)value;
						}
					}
					catch(Exception ex)
					{
						AppUtils.Logger.Info("DataExchangeUtil: Aufruf von GetExcelLcid fehlgeschlagen: " + ex.Message + '.');
					}
				}
				else
				{
					AppUtils.Logger.Info("DataExchangeUtil: Aufruf von GetExcelLcid ohne Registrierungsschlüssel.");
				}
			}

			return -1; // Ungültiger Lcid.
		}

		private DataExchangeUtil()
		{
		}

		private static string GetRtdFormulaName(int lcid)
		{
			string formula;

			if(!RtdFormulas.TryGetValue(lcid, out formula))
			{
				formula = "RTD";
			}

			return formula;
		}

		public static string GetRtdFormulaName()
		{
            return GetRtdFormulaName(GetExcelLcid());
        }

		/// <summary>
		/// Writes objects, indexed [row, column], into dataObject as tab-separated rows; field
		/// cells become links to serviceName or to the RTD server, and other cells become their
		/// text.
		/// </summary>
		public static void FillDataObject(DataObject dataObject, object[,] objects, string serviceName)
		{
			// RTD links need the USE_RTD setting plus the RtdPlugIn permission; the DAXLWithIM
			// permission below turns them on regardless.
			bool rtd = AppUtils.Settings.GetBool("USE_RTD", false) && DataCore.Permissions.Instance.IsPermissioned(DataCore.Permissions.PermissionableFunction.RtdPlugIn);

			bool isOpenOfficePermissioned = true;
			bool isExcelPermissioned = true;

			if(AppUtils.Settings.TerminalMode)
			{
				isOpenOfficePermissioned = DataCore.Permissions.Instance.IsPermissioned(DataCore.Permissions.PermissionableFunction.CitrixOpenOffice);
				isExcelPermissioned = DataCore.Permissions.Instance.IsPermissioned(DataCore.Permissions.PermissionableFunction.CitrixExcel);
			}

			// UnicodeText is chosen when both office permissions hold and USE_OPEN_OFFICE is set,
			// or when only OpenOffice is permitted; otherwise plain Text is used. Outside terminal
			// mode, both permissions count as granted.
			bool useText = true;
			bool useUnicodeText = false;
			if(isOpenOfficePermissioned && isExcelPermissioned && AppUtils.Settings.GetBool("USE_OPEN_OFFICE", false))
			{
				useText = false;
				useUnicodeText = true;
			}
			if(isOpenOfficePermissioned && !isExcelPermissioned)
			{
				useUnicodeText = true;
				useText = false;
			}

			string rowStr = "";
			string ddeStr = "";
			string str = "";
			List<List<string>> unicodeStrLists = new List<List<string>>();

			uint maxUnicodeStrListsCount = 0;

			int dim1 = objects.GetLength(0);
			int dim2 = objects.GetLength(1);

			string valueListSeparator = null;

			if(DataCore.Permissions.Instance.IsPermissioned(DataCore.Permissions.PermissionableFunction.DAXLWithIM))
			{
				rtd = true;
			}

			for (int i = 0; i < dim1; i++)
			{
				ddeStr = "";
				List<string> unicodeStrList = new List<string>();

				for (int j = 0; j < dim2; j++)
				{
					object o = objects[i, j];
					str = "";

					if(o != null)
					{
						Field field = o as Field;

						if(field != null)
						{ 
							// Fields of the inactive provider are copied as their current text
							// rather than as a link.
							if(field.MetaData.ProviderId == FieldProvider.InactiveProviderId)
							{
								string temp = field.ToString();
								str = temp;
								unicodeStrList.Add(temp);
							}
							else if(rtd)
							{
								// Read once per call, on the first RTD cell; with an en-US locale
								// the separator is a comma, giving
								// =RTD("MarketManager.RTD","","ABC","25") for instrument ABC and
								// field 25.
								if(valueListSeparator == null)
								{
									valueListSeparator = new CultureInfo(GetUserDefaultLocaleName()).TextInfo.ListSeparator;
								}

								// RTD cells go into both the text output and unicodeStrList, so
								// Unicode mode keeps these cells in their columns.
								str = "=" + GetRtdFormulaName() + "(\"MarketManager.RTD\"" + valueListSeparator + "\"\"" + valueListSeparator + "\"" + field.Instrument + "\"" + valueListSeparator + "\"" + field.MetaData.Id.ToString() + "\")";
								unicodeStrList.Add(str);
							}
							else
							{
								// Excel-style DDE reference in the "GALSATO-instrument;UP" topic form,
								// which TransformOldTopicToInstrument maps back on the server
								// side.
								if(!useUnicodeText)
								{
									// For service S, instrument ABC and field 25 this gives
									// =S|'GALSATO-ABC;UP'!'25'.
									str = String.Format("={0}|'GALSATO-{1};UP'!'{2}'", serviceName, field.Instrument, field.MetaData.Id.ToString());
								}
								else
								{
									// Only the Unicode list gets this form; str stays empty, which
									// does not matter because Text output is not produced in
									// Unicode mode.
									unicodeStrList.Add(String.Format("=DDE(\"{0}\";\"{1}\";\"{2}\")", serviceName, field.Instrument, field.MetaData.Id.ToString()));
								}
							}
						}
						else if(o is string)
						{
							str = (string)o;
							unicodeStrList.Add((string)o);
						}
						else
						{
							str = String.Format("unknown <{0}>", o.GetType().ToString());
							unicodeStrList.Add(str);
						}
					}
					else
					{
						// A null cell still adds an empty entry so the Unicode columns stay
						// aligned; in the text row it becomes an empty cell too.
						unicodeStrList.Add("");
					}

					ddeStr += str + '\t';
				}
				// Every cell was followed by a tab; the last tab is cut and the row is closed with
				// a newline. A grid with no columns yields an empty ddeStr and adds no row.
				if(ddeStr.Length > 0)
				{
					rowStr += ddeStr.Remove(ddeStr.Length - 1, 1) + '\n';
				}
				maxUnicodeStrListsCount = (uint)Math.Max(maxUnicodeStrListsCount, unicodeStrList.Count);

				unicodeStrLists.Add(unicodeStrList);
			}
			// Drops the final newline, so a 2x2 grid a,b / c,d gives "a\tb\nc\td".
			if(rowStr.Length > 0)
			{
				rowStr = rowStr.Remove(rowStr.Length - 1, 1);
			}

			// Unicode rows keep a tab after every cell, including the last, and end with a
			// carriage return: the same grid gives "a\tb\t\rc\td\t\r".
			if(useUnicodeText)
			{
				StringBuilder unicodeStrBuilder = new StringBuilder();

				foreach(List<string> unicodeStrList in unicodeStrLists)
				{
					foreach(string aggregatedStr in unicodeStrList)
					{
						unicodeStrBuilder.Append(aggregatedStr);
						unicodeStrBuilder.Append("\t");
					}
					unicodeStrBuilder.Append("\r");
				}

				dataObject.SetData(DataFormats.UnicodeText, unicodeStrBuilder.ToString());
			}
			else
			{
				if(useText)
				{
					dataObject.SetData(DataFormats.Text, rowStr.ToString());
				}
			}
		}
	}
}
