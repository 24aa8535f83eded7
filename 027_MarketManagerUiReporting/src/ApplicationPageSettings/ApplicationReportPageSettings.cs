/*
 * Keeps one page setup per report ControlType and stores it as an XML file in the application data
 * directory. The constructor first builds a table of built-in defaults, then loads any saved rows
 * into the dictionary itself. Later, the indexer fills a missing key from those defaults, or from
 * a portrait A4 fallback, and writes the whole dictionary back to disk. ApplyReportPageSettings
 * copies the page setup chosen in a DevExpress printing system into the stored entry and saves
 * again. QuoteList and AppraisalScreeningList are given one shared ReportPageSettings object, so a
 * change made through either key is seen through both.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using MarketManager.Core;
using MarketManager.Core.Xml;
using MarketManager.Ui.Reporting;
using DevExpress.XtraReports.UI;

namespace MarketManager.Ui.Reporting.ApplicationPageSettings
{
	/// <summary>
	/// The dictionary holds the settings in use and on disk; the custom indexer below creates a
	/// missing entry on first read instead of throwing like the base Dictionary indexer.
	/// </summary>
	internal class ApplicationReportPageSettings : System.Collections.Generic.Dictionary<ControlType, ReportPageSettings>
	{
		// das ist nicht Teil der Liste von Control
		private ReportPageSettings quoteListReportPageSettings = null;

		/// <summary>
		/// Reading a key can add an entry and write the settings file, so even a get has effects on
		/// disk.
		/// </summary>
		public ReportPageSettings this[ControlType key]
		{
			get
			{
				// Begutachtungsbogenliste und Angebotsliste sehen immer gleich aus
				if (key == ControlType.QuoteList || key == ControlType.AppraisalScreeningList)
				{
					// Created only when neither the file nor an earlier access supplied it:
					// landscape A4, margins of 100 on each side, scale 1, no fit-to-width.
					if (quoteListReportPageSettings == null)
					{
						quoteListReportPageSettings = new ReportPageSettings();
						quoteListReportPageSettings.AutoFitToPagesWidth = 0;
						quoteListReportPageSettings.FitX = false;
						quoteListReportPageSettings.Landscape = true;
						quoteListReportPageSettings.Margins = new System.Drawing.Printing.Margins(100, 100, 100, 100);
						quoteListReportPageSettings.PaperKind = System.Drawing.Printing.PaperKind.A4;
						quoteListReportPageSettings.ScaleFactor = 1;
					}

					// The ContainsKey checks keep Add from throwing when one or both keys are
					// already present, for example after loading from the file.
					if (this.ContainsKey(ControlType.QuoteList) == false)
					{
						this.Add(ControlType.QuoteList, quoteListReportPageSettings);
					}

					if (this.ContainsKey(ControlType.AppraisalScreeningList) == false)
					{
						this.Add(ControlType.AppraisalScreeningList, quoteListReportPageSettings);
					}

					// Saves on every read of these two keys, even when nothing was added, so
					// ApplyReportPageSettings writes the file once per property access here as
					// well as at its end.
					SaveSettings();
					ReportPageSettings returnValue = null;
					this.TryGetValue(key, out returnValue);

					return returnValue;
				}


				// For other keys, a first read adds an entry, taking the built-in default for that
				// ControlType when there is one.
				if (this.ContainsKey(key) == false)
				{
					ReportPageSettings newSetting = null; ;

					if (standardSettings.ContainsKey(key))
					{
						// The default object itself is stored, not a copy, because
						// ReportPageSettings is a reference type; later changes through this key
						// also show in standardSettings.
						newSetting = standardSettings[key];
					}
					else
					{
						// Fallback for ControlTypes without a default: portrait A4, margins of
						// 100, scale 1, no fit-to-width.
						newSetting = new ReportPageSettings();
						newSetting.AutoFitToPagesWidth = 0;
						newSetting.FitX = false;
						newSetting.Landscape = false;
						newSetting.Margins = new System.Drawing.Printing.Margins(100, 100, 100, 100);
						newSetting.PaperKind = System.Drawing.Printing.PaperKind.A4;
						newSetting.ScaleFactor = 1;
					}
				
					// Saved at once so the new entry is in the file even before any page setup is
					// applied to it.
					this.Add(key, newSetting);
					SaveSettings();
				}

				ReportPageSettings resultValue = null;
				if (this.TryGetValue(key, out resultValue))
				{
					return resultValue;
				}
				else
				{
					return new ReportPageSettings();
				}
			}
		}

		/// <summary>
		/// Filled by FillStandardSettings before the file is read; only the indexer consults it,
		/// and only when a key is missing.
		/// </summary>
		private Dictionary<ControlType, ReportPageSettings> standardSettings = null;
		/// <summary>
		/// A relative name; the constructor and SaveSettings both combine it with the application
		/// data directory, so loading and saving use the same path.
		/// </summary>
		private string settingsFilename = "ReportPageSettings.xml";

		public ApplicationReportPageSettings()
		{
			// jetzt fülle die Standardeinstellungen
			FillStandardSettings();


			// Without a file the dictionary starts empty, and the indexer then creates every entry
			// on demand.
			string configFileName = Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.ApplicationData), settingsFilename);
			if (File.Exists(configFileName))
			{ 
				ReportPageSettingsData reportPageSettingsData = new ReportPageSettingsData();

				// If the file cannot be loaded, no rows are read and the same empty start applies.
				if (XmlSerializationHelper.LoadXmlFile(configFileName, reportPageSettingsData, false))
				{
					foreach (ReportPageSettingsData.ControlPageSettingsRow controlPageSettingsRow in reportPageSettingsData.ControlPageSettings.Rows)
					{
						// Each row is handled in its own try, so one bad row is logged and skipped
						// while the remaining rows still load.
						try
						{
							// Enum.Parse throws for a name that ControlType does not define, which
							// lands in the catch below.
							ControlType controlType = (ControlType)Enum.Parse(typeof(ControlType), controlPageSettingsRow.ControlType);

							// nimm nur Werte, die noch undefiniert sind, damit überspielt man nicht die Default-Werte
							if (!this.ContainsKey(controlType))
							{
								// Only the first row for a ControlType is used; a later duplicate
								// row finds the key already present and is ignored.
								ReportPageSettings reportPageSettings = new ReportPageSettings();
								reportPageSettings.AutoFitToPagesWidth = controlPageSettingsRow.AutoFitToPagesWidth;
								reportPageSettings.FitX = controlPageSettingsRow.LogicalFitX;
								reportPageSettings.Landscape = controlPageSettingsRow.Landscape;
								// Margins takes left, right, top and bottom in that order,
								// matching the four columns SaveSettings writes.
								reportPageSettings.Margins = new System.Drawing.Printing.Margins(controlPageSettingsRow.MarginLeft, controlPageSettingsRow.MarginRight, controlPageSettingsRow.MarginTop, controlPageSettingsRow.MarginBottom);

								string paperString = controlPageSettingsRow.PaperKind;
								// PaperKind was saved with ToString, so a defined enum name parses
								// back; any other text falls back to A4.
								if (Enum.IsDefined(typeof(System.Drawing.Printing.PaperKind), paperString) == true)
								{
									reportPageSettings.PaperKind = (System.Drawing.Printing.PaperKind)Enum.Parse(typeof(System.Drawing.Printing.PaperKind), paperString);
								}
								else
								{
									reportPageSettings.PaperKind = System.Drawing.Printing.PaperKind.A4;
								}

								reportPageSettings.ScaleFactor = controlPageSettingsRow.ScaleFactor;

								// Begutachtungsbogenliste und Angebotsliste sehen immer gleich aus
								if (controlType == ControlType.QuoteList || controlType == ControlType.AppraisalScreeningList)
								{
									// Whichever of the two list rows comes first supplies the
									// shared object. For example, an AppraisalScreeningList row
									// with Landscape false read before a QuoteList row with
									// Landscape true gives both keys Landscape false, because the
									// ContainsKey check above skips the later row.
									if (quoteListReportPageSettings == null)
									{
										quoteListReportPageSettings = reportPageSettings;
									}

									if (this.ContainsKey(ControlType.QuoteList) == false)
									{
										this.Add(ControlType.QuoteList, quoteListReportPageSettings);
									}

									if (this.ContainsKey(ControlType.AppraisalScreeningList) == false)
									{
										this.Add(ControlType.AppraisalScreeningList, quoteListReportPageSettings);
									}
								}
								else
								{
									this.Add(controlType, reportPageSettings);
								}
							}
						}
						catch (Exception e)
						{
							// The exception is logged at Info level and swallowed, so a bad row
							// does not make the constructor fail.
							AppUtils.Logger.Info("ApplicationReportPageSettings(). Ein Problem beim Lesen der Konfigdatei ReportPageSettings.xml.");
							AppUtils.Logger.Info("ApplicationReportPageSettings()." + e.Message);
							AppUtils.Logger.Info("ApplicationReportPageSettings()." + e.StackTrace);
						}
					}
				}
			}
		}

		private void FillStandardSettings()
		{
			// Each call starts a new table; Dictionary.Add throws on a repeated key, so each
			// ControlType may be listed only once below.
			standardSettings = new Dictionary<ControlType, ReportPageSettings>();

			ReportPageSettings reportPageSettings = null;

			// Only Landscape, FitX and, for some entries, ScaleFactor are set here; every other
			// property keeps the value a new ReportPageSettings starts with.
			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = false;
			reportPageSettings.FitX = true;
			standardSettings.Add(ControlType.BidComparison, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = false;
			reportPageSettings.FitX = true;
			reportPageSettings.ScaleFactor = 1;
			standardSettings.Add(ControlType.CONTRACT, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = false;
			reportPageSettings.FitX = true;
			reportPageSettings.ScaleFactor = 1;
			standardSettings.Add(ControlType.CONTRACT2, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = true;
			reportPageSettings.FitX = false;
			standardSettings.Add(ControlType.Cover_Conditions_On_Offer_List, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = true;
			reportPageSettings.FitX = false;
			reportPageSettings.ScaleFactor = 1;
			standardSettings.Add(ControlType.CSTApprlWithQuote, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = true;
			reportPageSettings.FitX = false;
			standardSettings.Add(ControlType.CSVExport, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = false;
			reportPageSettings.FitX = true;
			standardSettings.Add(ControlType.DEV2, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = true;
			reportPageSettings.FitX = false;
			standardSettings.Add(ControlType.DistributionWatchList, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = true;
			reportPageSettings.FitX = false;
			standardSettings.Add(ControlType.Documents, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = true;
			reportPageSettings.FitX = false;
			standardSettings.Add(ControlType.DocumentsForPrinting, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = false;
			reportPageSettings.FitX = false;
			standardSettings.Add(ControlType.Envelopes, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = true;
			reportPageSettings.FitX = false;
			standardSettings.Add(ControlType.Evaluation, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = false;
			reportPageSettings.FitX = false;
			standardSettings.Add(ControlType.FinalAgreement, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = false;
			reportPageSettings.FitX = false;
			standardSettings.Add(ControlType.FinalContract, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = false;
			reportPageSettings.FitX = false;
			standardSettings.Add(ControlType.FinalNotification, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = true;
			reportPageSettings.FitX = false;
			standardSettings.Add(ControlType.JobList, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = true;
			reportPageSettings.FitX = false;
			standardSettings.Add(ControlType.QuoteList, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = true;
			reportPageSettings.FitX = false;
			standardSettings.Add(ControlType.AppraisalScreeningList, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = true;
			reportPageSettings.FitX = false;
			standardSettings.Add(ControlType.LeadingTendersList, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = false;
			reportPageSettings.FitX = true;
			standardSettings.Add(ControlType.NewScheme, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = true;
			reportPageSettings.FitX = false;
			standardSettings.Add(ControlType.Quote, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = true;
			reportPageSettings.FitX = false;
			standardSettings.Add(ControlType.QuoteToCancelOrder, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = true;
			reportPageSettings.FitX = false;
			standardSettings.Add(ControlType.RecipientList, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = true;
			reportPageSettings.FitX = false;
			standardSettings.Add(ControlType.RecipientLists, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = false;
			reportPageSettings.FitX = true;
			standardSettings.Add(ControlType.Registration, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = false;
			reportPageSettings.FitX = true;
			standardSettings.Add(ControlType.Negotiations, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = true;
			reportPageSettings.FitX = false;
			standardSettings.Add(ControlType.SupplierList, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = true;
			reportPageSettings.FitX = false;
			standardSettings.Add(ControlType.ContactList, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = true;
			reportPageSettings.FitX = false;
			standardSettings.Add(ControlType.ProjectList, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = true;
			reportPageSettings.FitX = false;
			standardSettings.Add(ControlType.OrderList, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = true;
			reportPageSettings.FitX = false;
			standardSettings.Add(ControlType.OrderItemList, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = true;
			reportPageSettings.FitX = false;
			standardSettings.Add(ControlType.ArticleList, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = true;
			reportPageSettings.FitX = false;
			standardSettings.Add(ControlType.XrSubreportTest, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = false;
			reportPageSettings.FitX = false;
			standardSettings.Add(ControlType.NestedXrSubreport, reportPageSettings);

			reportPageSettings = new ReportPageSettings();
			reportPageSettings.Landscape = false;
			reportPageSettings.FitX = false;
			standardSettings.Add(ControlType.Letter, reportPageSettings);
		}

		/// <summary>
		/// Rebuilds the whole file from the current entries each time, one row per key, so
		/// QuoteList and AppraisalScreeningList get two rows with the same values.
		/// </summary>
		private void SaveSettings()
		{
			// Speichere die aktuellen PageSettings

			ReportPageSettingsData reportPageSettingsData = new ReportPageSettingsData();

			foreach (KeyValuePair<ControlType, ReportPageSettings> keyValuePair in this)
			{
				ReportPageSettingsData.ControlPageSettingsRow controlPageSettingsRow = reportPageSettingsData.ControlPageSettings.NewControlPageSettingsRow();
				// Enum names are written as text so the constructor can read them back with
				// Enum.Parse.
				controlPageSettingsRow.ControlType = keyValuePair.Key.ToString();
				controlPageSettingsRow.AutoFitToPagesWidth = keyValuePair.Value.AutoFitToPagesWidth;
				controlPageSettingsRow.Landscape = keyValuePair.Value.Landscape;
				controlPageSettingsRow.MarginBottom = keyValuePair.Value.Margins.Bottom;
				controlPageSettingsRow.MarginTop = keyValuePair.Value.Margins.Top;
				controlPageSettingsRow.MarginLeft = keyValuePair.Value.Margins.Left;
				controlPageSettingsRow.MarginRight = keyValuePair.Value.Margins.Right;
				controlPageSettingsRow.PaperKind = keyValuePair.Value.PaperKind.ToString();
				controlPageSettingsRow.ScaleFactor = keyValuePair.Value.ScaleFactor;
				controlPageSettingsRow.LogicalFitX = keyValuePair.Value.FitX;


				reportPageSettingsData.ControlPageSettings.AddControlPageSettingsRow(controlPageSettingsRow);
			}

			reportPageSettingsData.AcceptChanges();
			string configFileName = Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.ApplicationData), settingsFilename);

			try
			{
				// A failed write is logged and not rethrown, and the in-memory values stay in use.
				reportPageSettingsData.WriteXml(configFileName);
			}
			catch (Exception expt)
			{
				AppUtils.Logger.Info("Report Page Settings: Datei '" + configFileName + "' konnte nicht geschrieben werden (" + expt.Message + ").");
			}
		}

		/// <summary>
		/// Copies orientation, margins, paper kind, fit-to-width and scale from the printing system
		/// into the stored settings for controlType, then saves them; FitX is not changed here.
		/// </summary>
		internal void ApplyReportPageSettings(ControlType controlType, DevExpress.XtraPrinting.PrintingSystemBase printingSystem)
		{
			// Both keys hold one object, so the second block assigns the same values to the same
			// object again.
			if (controlType == ControlType.QuoteList || controlType == ControlType.AppraisalScreeningList)
			{

				this[ControlType.QuoteList].Landscape = printingSystem.PageSettings.Landscape;
				this[ControlType.QuoteList].Margins = printingSystem.PageSettings.Margins;
				this[ControlType.QuoteList].PaperKind = printingSystem.PageSettings.PaperKind;
				this[ControlType.QuoteList].AutoFitToPagesWidth = printingSystem.Document.AutoFitToPagesWidth;
				this[ControlType.QuoteList].ScaleFactor = printingSystem.Document.ScaleFactor;

				this[ControlType.AppraisalScreeningList].Landscape = printingSystem.PageSettings.Landscape;
				this[ControlType.AppraisalScreeningList].Margins = printingSystem.PageSettings.Margins;
				this[ControlType.AppraisalScreeningList].PaperKind = printingSystem.PageSettings.PaperKind;
				this[ControlType.AppraisalScreeningList].AutoFitToPagesWidth = printingSystem.Document.AutoFitToPagesWidth;
				this[ControlType.AppraisalScreeningList].ScaleFactor = printingSystem.Document.ScaleFactor;
			}
			else
			{
				// The first indexer read creates the entry from the defaults if needed, so the
				// page setup is applied on top of that entry.
				this[controlType].Landscape = printingSystem.PageSettings.Landscape;
				this[controlType].Margins = printingSystem.PageSettings.Margins;
				this[controlType].PaperKind = printingSystem.PageSettings.PaperKind;
				this[controlType].AutoFitToPagesWidth = printingSystem.Document.AutoFitToPagesWidth;
				this[controlType].ScaleFactor = printingSystem.Document.ScaleFactor;
			}

			// A final save puts the copied values on disk even for keys whose indexer reads did
			// not save.
			SaveSettings();
		}
	}
}
