/*
 * Wraps a deserialized WorksheetElement together with a QuickAccessPanel built from it and the
 * control type and assembly names to use when the control is recreated. The constructor copies the
 * Bankordner id, the caption settings and the parent name into a new panel, then maps known old
 * type names to current ones and stores the result in TranslatedNames. Matching uses exact,
 * case-sensitive string comparison. Unmatched names pass through unchanged with Translated set to
 * false. ControlAssembly keeps both the original names and the resolved names.
 */
using System;

using BRANODOR.Workspace;
using BRANODOR.Workspace.Serialize;

using MarketManager.Ui.Frame.Controls;

using MarketManager.Ui.Chart;
using MarketManager.Ui.TimesAndSales;
using MarketManager.Ui.News;

namespace MarketManager.Ui.Frame.Serialize
    {
    public class DeserializedWorksheetElement
        {
        private QuickAccessPanel quickAccessPanel;
        private WorksheetElement element;
		private ControlAssembly translatedNames;

		public QuickAccessPanel QuickAccessPanel
            {
            get => quickAccessPanel;
            set => quickAccessPanel = value;
            }

        public WorksheetElement Element
            {
            get => element;
            set => element = value;
            }

        /// <summary>
        /// Defaults to false; the shown code never sets it.
        /// </summary>
        private bool loadFromBankordner = false;
        public bool LoadFromBankordner
            {
            get => loadFromBankordner;
            set => loadFromBankordner = value;
            }

		public ControlAssembly TranslatedNames
			{
			get => translatedNames;
			set => translatedNames = value;
			}

        public bool CanLoadFromBankordner
            {
            get
                {
                // Requires element to be set; true whenever the element carries a non-empty
                // Bankordner id.
                if (!String.IsNullOrEmpty(element.BankordnerId))
                    {
                    return true;
                    }
                return false;
                }
            }

        public DeserializedWorksheetElement(WorksheetElement element, IControlCreator controlCreator, MainForm mainForm)
            {
			// Replaced at the end of the constructor by TranslateControlTypeNameAndAssembly, so it
			// is never null after construction.
			translatedNames = new ControlAssembly();

			// This local shadows the field and is assigned to it only after it is configured.
			QuickAccessPanel quickAccessPanel = new QuickAccessPanel(mainForm);
			quickAccessPanel.BankOrdnerId = element.BankordnerId;
			quickAccessPanel.IsUserCaption = element.IsUserCaption;
			quickAccessPanel.UserCaption = element.UserCaption;
			quickAccessPanel.Name = element.ParentControlName;

			this.element = element;
			this.quickAccessPanel = quickAccessPanel;

			// Must run after this.element is assigned, because the translation reads from it.
			TranslateControlTypeNameAndAssembly(controlCreator);
			}
		
		/// <summary>
		/// Maps the RC4MLIB assembly name to MarketManager.Ui.Frame with the same version and
		/// token; any other name is returned unchanged. AssemblyName must not be null.
		/// </summary>
		private string TranslateAssembly()
            {
            string assemblyName = this.element.AssemblyName;
            if (this.element.AssemblyName.Equals("RC4MLIB, Version=1.0.0.0, Culture=neutral, PublicKeyToken=92fbe2be8c649fd2"))
                {
                assemblyName = "MarketManager.Ui.Frame, Version=1.0.0.0, Culture=neutral, PublicKeyToken=92fbe2be8c649fd2";
                }
            return assemblyName;
            }

		private void TranslateControlTypeNameAndAssembly(IControlCreator controlCreator)
			{
			// The resolved names start equal to the original names, so an unmatched type keeps its
			// stored names.
			ControlAssembly controlAssembly = new ControlAssembly();
			controlAssembly.OriginAssemblyName = this.element.AssemblyName;
			controlAssembly.OriginTypeName = this.element.ControlTypeFullName;
			controlAssembly.AssemblyName = this.element.AssemblyName;
			controlAssembly.TypeName = this.element.ControlTypeFullName;

			// ControlTypeFullName must not be null, because Equals is called on it.
			if (this.element.ControlTypeFullName.Equals("BRANODOR.Pages.PDLWindow"))
				{
				controlAssembly.TypeName = "MarketManager.Ui.Pages.Controls.PDLWindow";
				controlAssembly.AssemblyName = "MarketManager.Ui.Pages, Version=1.0.0.0, Culture=neutral, PublicKeyToken=92fbe2be8c649fd2";
				controlAssembly.Translated = true;
				}
			else if (this.element.ControlTypeFullName.Equals("BRANODOR.ABQuote.RC4ABQuote"))
				{
				controlAssembly.TypeName = "MarketManager.Ui.VisualQuote.RC4ABQuote";
				controlAssembly.AssemblyName = "MarketManager.Ui.VisualQuote, Version=1.0.0.0, Culture=neutral, PublicKeyToken=92fbe2be8c649fd2";
				controlAssembly.Translated = true;
				}
			else if (this.element.ControlTypeFullName.Equals("MarketManager.Ui.Calculators.OptionsCalculator.OptionsCalcControl"))
				{
				// The options calculator is resolved by the IControlCreator, which rewrites both
				// names by reference; its return value becomes Translated.
				controlAssembly.Translated = controlCreator.TranslateControlTypeNameAndAssembly(
					ControlType.SmallOptionCalculator,
					ref controlAssembly.TypeName,
					ref controlAssembly.AssemblyName);
				}
            else if (this.element.ControlTypeFullName.Equals("BRANODOR.Quotes.QuoteWindow"))
                {
                // The names come from the loaded type at runtime, so they follow the assembly
                // actually in use instead of a fixed string.
                controlAssembly.TypeName = typeof(BRANODOR.Quotes.QuoteWindow).FullName;
                controlAssembly.AssemblyName = typeof(BRANODOR.Quotes.QuoteWindow).Assembly.FullName;
                controlAssembly.Translated = true;
                }
            else if (this.element.ControlTypeFullName.Equals("BRANODOR.Services.JCF.JCFWindow"))
                {
                controlAssembly.TypeName = typeof(BRANODOR.Services.JCF.JCFWindow).FullName;
                controlAssembly.AssemblyName = typeof(BRANODOR.Services.JCF.JCFWindow).Assembly.FullName;
                controlAssembly.Translated = true;
                }
            else if (this.element.ControlTypeFullName.Equals("MarketManager.Ui.Ticker.TickerControl"))
                {
                // The old ticker controls are mapped to marquee windows: TickerControl to the
                // horizontal one and VerticalTicker to the vertical one.
                controlAssembly.TypeName = "MarketManager.Ui.Ticker.HorizontalMarqueeWindow";
                controlAssembly.AssemblyName = "MarketManager.Ui.Ticker, Version=1.0.0.0, Culture=neutral, PublicKeyToken=92fbe2be8c649fd2";
                controlAssembly.Translated = true;
                }
            else if (this.element.ControlTypeFullName.Equals("MarketManager.Ui.Ticker.VerticalTicker"))
                {
                controlAssembly.TypeName = "MarketManager.Ui.Ticker.VerticalMarqueeWindow";
                controlAssembly.AssemblyName = "MarketManager.Ui.Ticker, Version=1.0.0.0, Culture=neutral, PublicKeyToken=92fbe2be8c649fd2";
                controlAssembly.Translated = true;
                }
			this.TranslatedNames = controlAssembly;
			}
		}

	/// <summary>
	/// Holds public fields rather than properties, because TypeName and AssemblyName are passed by
	/// ref to the control creator.
	/// </summary>
	public class ControlAssembly
		{
		public string OriginAssemblyName;
		public string AssemblyName;
		public string OriginTypeName;
		public string TypeName;
		/// <summary>
		/// False means no mapping was applied and the resolved names equal the original ones.
		/// </summary>
		public bool Translated = false;
		}
	}
