using static MarketManager.Core.AppUtils;
using MarketManager.Data.Metadata;
using MarketManager.Ui.Search.Look.Appearance;

namespace MarketManager.Ui.Search.Equities
{
	/// <summary>
	/// User control that allows user to search in the Equities database
	/// </summary>
	internal class RtsEquitiesSearch : RtsBaseSearchSubControl
	{
		private System.ComponentModel.IContainer components = null;

		/// <param name="ownerControl">Reference of the owner control for the RTSESearch control</param>
		/// <param name="searchParameters">Reference of the <see cref="MarketManager.Ui.Search.SearchParameters"/></param>
		/// <param name="searchConfigAppearance"></param>
		/// <param name="searchContentAppearance"></param>
		public RtsEquitiesSearch(RtsMainSearchControlEx ownerControl, SearchParameters searchParameters, SearchConfigAppearance searchConfigAppearance, SearchContentAppearance searchContentAppearance)
			: base(ownerControl, searchParameters, searchConfigAppearance, searchContentAppearance)
		{
			//Required for Windows Form Designer support
			InitializeComponent();

			// Runs after the designer setup, so the components container already exists.
			InitializeComponents();
		}

		#region Properties

		/// <summary>
		/// Each search panel keeps its own settings file; this name keeps equity settings separate
		/// from the other panels.
		/// </summary>
		protected override string UserSettingsFileName
		{
			get { return "equitysearch_user_settings.xml"; }
		}


		/// <summary>
		/// Selects the equity metadata, which decides the fields this panel offers.
		/// </summary>
		public override MetadataConsumer SearchSecType
		{
			get { return MetadataConsumer.EquitySearch; }
		}
		public override ControlType ControlType
		{
			get { return ControlType.EquitySearch; }
		}


		#endregion

		#region Dispose Can Leave without auto Generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">
		/// true if managed resources should be disposed; otherwise, false.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			// The container is created in InitializeComponent; it is disposed here before the base
			// releases its own resources.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region The Component desigener Initalize component need not be vissible
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
        }
		#endregion
	}
}
