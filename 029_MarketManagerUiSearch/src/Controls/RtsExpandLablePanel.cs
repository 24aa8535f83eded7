/*
 * Shows a one-line strip docked to the top of its parent. On the left is a link that toggles
 * between a "more" and a "less" text, and on the right is a configuration link. A click on the
 * left link flips the stored state, rewrites the link text and raises LableClick with the new
 * state, all while layout is suspended up through the parent chain. A click on the configuration
 * link is passed on through LableConfigurationClick. Translated texts and the look from the
 * SearchConfigAppearance are applied once, in the constructor.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.FormattedLinkLabel;
using MarketManager.Ui.Search.Look.Appearance;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Search.Controls {
    internal class RtsExpandLablePanel: Panel {
		public event EventHandler<LableClickEventArgs> LableClick;
		public event EventHandler<EventArgs> LableConfigurationClick;

		public enum LableState {more, less}
		public class LableClickEventArgs: EventArgs {
			public readonly LableState NewState;

			public LableClickEventArgs(LableState newState) {
				this.NewState=newState;
			}
		}

		UltraFormattedLinkLabel linkLable;
		UltraFormattedLinkLabel linkLableConfiguration;

		string moreText;
		string lessText;
		LableState currentState;
		private SearchConfigAppearance configAppearance;

		/// <summary>
		/// Read-only from outside; the state changes only through a click on the left link.
		/// </summary>
		internal LableState CurrentState {
			get { return currentState; }
		}

		/// <summary>
		/// Starts in the "more" state, so the left link first shows the "more" text.
		/// </summary>
		public RtsExpandLablePanel(
			SearchConfigAppearance configAppearance, bool showConfigLabel) : 
			this(LableState.more, configAppearance, showConfigLabel) {
		}

        private int height = 17;
		private bool showConfigLabel = false;
		private IContainer components = null;

		public RtsExpandLablePanel(LableState initialState, SearchConfigAppearance configAppearance, bool showConfigLabel) {
			InitializeComponent();
			this.configAppearance=configAppearance;
			this.showConfigLabel = showConfigLabel;
			
			// The state has to be set before UpdateLableText runs further down, because that
			// method picks the link text from it.
			currentState=initialState;
			// Both texts are translated once here and only swapped later, so a click does not look
			// them up again.
			moreText=Translator.Translation("RTS.MORE");
			lessText=Translator.Translation("RTS.LESS");
			
			linkLable=new UltraFormattedLinkLabel();
			linkLable.Height=height;
			linkLable.Dock=DockStyle.Left;
			linkLable.Click+=new EventHandler(linkLable_Click);
			linkLable.Width=50;
			linkLable.Appearance.TextVAlign=Infragistics.Win.VAlign.Middle;
			// Has to come after linkLable is created, since it writes that label's Text.
			UpdateLableText();

			linkLableConfiguration=new UltraFormattedLinkLabel();
			linkLableConfiguration.Height=height;
			linkLableConfiguration.Dock=DockStyle.Right;
			linkLableConfiguration.Appearance.TextHAlign=Infragistics.Win.HAlign.Right;
			linkLableConfiguration.Appearance.TextVAlign=Infragistics.Win.VAlign.Middle;
			linkLableConfiguration.Text=Translator.Translation("RTS_LINK_LABEL_CONFIG");
			linkLableConfiguration.Click+=new EventHandler(linkLableConfiguration_Click);

			// The panel is given the same height as its two labels, so together they fill one row:
			// linkLable at 50 pixels on the left and the configuration link on the right.
			this.Height=height;
			this.Controls.Add(linkLable);
			this.Controls.Add(linkLableConfiguration);

			AppearanceUtil.ApplyAppearance(linkLableConfiguration, this.configAppearance);

			this.Dock=DockStyle.Top;

			AppearanceUtil.ApplyAppearance(linkLable, this.configAppearance);
			AppearanceUtil.ApplyAppearance(this, this.configAppearance);

			Translator.TranslateComponent(this, "RTS_");
		}

		/// <summary>
		/// Toggles between the two states; for example, from more it goes to less, the link shows
		/// lessText, and handlers receive LableState.less.
		/// </summary>
		private void linkLable_Click(object sender, EventArgs e) {
			// Layout stays suspended while handlers react. The resume in the finally block runs
			// even if a handler throws, so every suspend is matched by a resume.
			RtsMainSearchControlEx.SuspendLayoutExtendedToParent(this);
			switch (currentState) {
					case LableState.more:
					currentState=LableState.less;
					break;
					case LableState.less:
					currentState=LableState.more;
					break;
				}
			UpdateLableText();

			try {
				if (LableClick != null) {
					LableClick(this, new LableClickEventArgs(currentState));
				}
			}
			finally {
				RtsMainSearchControlEx.ResumeLayoutExtendedToParent(this);
			}
		}

		/// <summary>
		/// Forwards the original sender, which is the configuration label and not this panel.
		/// </summary>
		private void linkLableConfiguration_Click(object sender, EventArgs e) {
			if (LableConfigurationClick != null) {
				LableConfigurationClick(sender, e);
			}
		}

		/// <summary>
		/// When the configuration label is shown, only the more/less link is toggled and the panel
		/// stays. Otherwise the whole panel's visibility follows the argument.
		/// </summary>
		public void SetVisibleForMoreLessLabel(bool visible) {
			if (showConfigLabel) {
				linkLable.Visible = visible;
			}
			else {
				// both labels are on the locatio this panel which was lucky, but
				// now we have to hide the config labl as well
				this.Visible = visible;
				// The configuration label is hidden whichever value is passed in.
				linkLableConfiguration.Visible = false;
			}
		}

		private void UpdateLableText() {
			switch (currentState) {
					case LableState.more:
					linkLable.Text=moreText;
					break;
					case LableState.less:
					linkLable.Text=lessText;
					break;
				}
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			components = new Container();
		}
    }
}
