/*
 * Adds themed tooltips and a tab-list drop-down button to Infragistics controls through creation
 * filters, and routes draw-filter callbacks to registered features such as the dock manager
 * recoloring. Each feature lists the UI element types it handles, paired with a creation or draw
 * phase, using UiElementHandlingPhase or UiElementDrawPhase entries. ToolTipFeature hangs a
 * ThemeToolTip on each handled element, and that item fills in text, font and colors when a
 * tooltip is about to show. TabListFeature puts a square button into a tab header area; clicking
 * it drops down a hidden combo of all tabs, and picking an entry selects that tab.
 * DrawFilterContainer matches elements against its features' draw lists and calls each matching
 * feature in turn on the same by-reference draw parameters.
 */
namespace MarketManager.Ui.Look
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;

	using Infragistics.Win;
	using Infragistics.Win.UltraWinMaskedEdit;
	using Infragistics.Win.UltraWinToolbars;

	using ExtensionMethods;


	using MarketManager.Core;
	using MarketManager.Ui.Look.Controls;

	using ToolTipInfo = Infragistics.Win.ToolTipInfo;

	public static partial class AppearanceUtil
	{
		private partial class ToolTipFeature : CreationFilterFeatureBase
		{
			/// <summary>
			/// A missing tooltip appearance is only logged, not thrown. AfterCreateChildElements
			/// then skips any element while the field is null.
			/// </summary>
			public ToolTipFeature(IAppearance appearance)
			{
				if (!TryGetToolTipAppearance(appearance, out this.appearance))
				{
					AppUtils.Logger.Error(
						"Failed to create toolTipAppearance.");
				}

				// Every registration uses AfterCreateChildElements, so the tooltip item is set
				// once the element's children exist. TabListButtonUIElement and
				// SpinScrollButtonUIElement are included so GetToolTipInfo can give them an empty
				// text.
				var localElements = new IUiElementCreationPhase[]
				{
					new UiElementHandlingPhase<Infragistics.Win.TextUIElement>(CreationPhase.AfterCreateChildElements),
					new UiElementHandlingPhase<Infragistics.Win.UltraWinTabs.TabItemUIElement>(CreationPhase.AfterCreateChildElements),
					new UiElementHandlingPhase<Infragistics.Win.UltraWinTabs.TabListButtonUIElement>(CreationPhase.AfterCreateChildElements),
					new UiElementHandlingPhase<Infragistics.Win.SpinScrollButtonUIElement>(CreationPhase.AfterCreateChildElements),
					new UiElementHandlingPhase<Infragistics.Win.ImageAndTextUIElement.ImageAndTextDependentTextUIElement>(CreationPhase.AfterCreateChildElements),
					new UiElementHandlingPhase<Infragistics.Win.UltraWinGrid.HeaderUIElement>(CreationPhase.AfterCreateChildElements),
					new UiElementHandlingPhase<Infragistics.Win.UltraWinToolbars.QuickCustomizeToolUIElement>(CreationPhase.AfterCreateChildElements),
				};

				elements = new System.Collections.ObjectModel.ReadOnlyCollection<IUiElementCreationPhase>(localElements);
			}

			/// <summary>
			/// Returns null when no tooltip appearance can be obtained, so callers must check the
			/// result before use.
			/// </summary>
			public static IToolTipItem GetToolTip(string text, IAppearance appearance)
			{
				IToolTipAppearance toolTipAppearance;
				if (TryGetToolTipAppearance(appearance, out toolTipAppearance))
				{
					return new ThemeToolTip(toolTipAppearance, text);
				}
				return null;
			}

			/// <summary>
			/// When a tooltip appearance is available, every handled element gets its own tooltip
			/// item after its children are built, so tabs, tools and grid headers all show themed tooltips.
			/// </summary>
			public override void AfterCreateChildElements(UIElement parent)
			{
				if (appearance == null)
				{
					return;
				}

				parent.ToolTipItem =
					new ThemeToolTip(
						appearance);
			}

			/// <summary>
			/// Returning false leaves the default child creation in place; this feature works only
			/// after the children have been created.
			/// </summary>
			public override bool BeforeCreateChildElements(UIElement parent)
			{
				return false;
			}

			/// <summary>
			/// Tooltip item whose text comes either from the element's context when the tooltip is
			/// shown or from a fixed string given at construction.
			/// </summary>
			private class ThemeToolTip : IToolTipItem
			{
				private IToolTipAppearance appearance;
				private System.Drawing.Font font;
				private string toolTipText = string.Empty;
				public ThemeToolTip(IToolTipAppearance appearance, string toolTipText) : this(appearance)
				{
					this.toolTipText = toolTipText;
				}

				/// <summary>
				/// Fails fast on an empty tooltip font, because every GetToolTipInfo call applies
				/// this font. The font is resolved once here and reused for each tooltip.
				/// </summary>
				public ThemeToolTip(IToolTipAppearance appearance)
				{
					if (appearance.ToolTipFont.IsEmpty())
					{
						throw new ArgumentException("ToolTipFont is empty in IToolTipAppearance (ThemeToolTip.ctor)");
					}

					this.appearance = appearance;

					font = GetFont(this.appearance.ToolTipFont);
				}

				/// <summary>
				/// Text sources are tried in a fixed order, and the first that applies wins: the
				/// translated quick-customize text, then an owning toolbar tool, then an owning
				/// tab, then the fixed text, then an empty text for tab-list and spin buttons. If
				/// none applies, the default text is kept. Font and colors are applied in every
				/// case.
				/// </summary>
				public Infragistics.Win.ToolTipInfo GetToolTipInfo(System.Drawing.Point mousePosition, UIElement element, UIElement previousToolTipElement, ToolTipInfo toolTipInfoDefault)
				{
					if (element is Infragistics.Win.UltraWinToolbars.QuickCustomizeToolUIElement)
					{
						toolTipInfoDefault.ToolTipText = Translator.Translation("QuickCustomizeToolUIElement.ToolTip");
					}
					else if (element.GetContext(typeof(Infragistics.Win.UltraWinToolbars.ToolBase), true) != null)
					{
						// GetContext searches up the element chain, with true, so a text element
						// inside a tool still finds the tool.
						var tool = ((Infragistics.Win.UltraWinToolbars.ToolBase)element.GetContext(typeof(Infragistics.Win.UltraWinToolbars.ToolBase), true));
						// If the tool does not want a tooltip, the default info is left as is, and
						// the later branches are not tried.
						if (tool.ShouldDisplayToolTip)
						{
							toolTipInfoDefault.ToolTipText = tool.SharedProps.ToolTipText;
							toolTipInfoDefault.Title = tool.SharedProps.ToolTipTitle;
						}
					}
					else if (element.GetContext(typeof(Infragistics.Win.UltraWinTabControl.UltraTab), true) != null)
					{
						var tab = ((Infragistics.Win.UltraWinTabControl.UltraTab)element.GetContext(typeof(Infragistics.Win.UltraWinTabControl.UltraTab), true));
						toolTipInfoDefault.ToolTipText = tab.ToolTipText;
					}
					else if (!string.IsNullOrEmpty(toolTipText))
					{
						toolTipInfoDefault.ToolTipText = toolTipText;
					}
					else if (element is Infragistics.Win.UltraWinTabs.TabListButtonUIElement || element is Infragistics.Win.SpinScrollButtonUIElement)
					{ // this Elements have no tooltip and should not get a generic one
						toolTipInfoDefault.ToolTipText = string.Empty;
					}

					// Styling is applied even when no branch set a text, so a default tooltip
					// still matches the theme.
					toolTipInfoDefault.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Default;
					toolTipInfoDefault.Font = font;
					toolTipInfoDefault.BackColor = appearance.ToolTipBackground;
					toolTipInfoDefault.ForeColor = appearance.ToolTipForeground;
					return toolTipInfoDefault;
				}
			}
		}

		/// <summary>
		/// Adds a drop-down button to the tab header so a user can jump to any tab, including tabs
		/// scrolled out of view. Disposing it releases the hidden combo and the current button
		/// element.
		/// </summary>
		private class TabListFeature : CreationFilterFeatureBase, IDisposable
		{
			private IAppearance appearance;
			private System.Collections.ObjectModel.ReadOnlyCollection<IUiElementCreationPhase> elements;
			/// <summary>
			/// Refers to the button added during the latest header-area creation; it is replaced on
			/// each new creation pass.
			/// </summary>
			private Infragistics.Win.ButtonUIElement currentButtonUiElement;
			private ThemeTabControl parentTabContol;
			/// <summary>
			/// A 1x1 combo hosted by the tab control's parent; it is shown only as a drop-down list
			/// of the tabs.
			/// </summary>
			private ThemeCombo hiddenCombo;

			public override System.Collections.ObjectModel.ReadOnlyCollection<IUiElementCreationPhase> Elements
			{
				get { return elements; }
			}

			/// <summary>
			/// The appearance and the tab control must be set before InitializeCombo, because
			/// InitializeCombo styles the combo and adds it to the control's parent.
			/// </summary>
			public TabListFeature(IAppearance appearance, ThemeTabControl parentTabContol)
			{
				this.appearance = appearance;
				this.parentTabContol = parentTabContol;
				InitializeCombo();

				var localElements = new IUiElementCreationPhase[]
				{
					new UiElementHandlingPhase<Infragistics.Win.UltraWinTabControl.TabHeaderAreaUIElement>(CreationPhase.AfterCreateChildElements),
				};

				elements = new System.Collections.ObjectModel.ReadOnlyCollection<IUiElementCreationPhase>(localElements);
			}

			public override bool BeforeCreateChildElements(UIElement parent)
			{
				return false;
			}

			/// <summary>
			/// Runs each time the header area's children are rebuilt. The previous button is
			/// unhooked and disposed first, so each button has its handler attached only once. A
			/// new button is always created, but it is added to the header only if the control is
			/// still present and the flag allows the button.
			/// </summary>
			public override void AfterCreateChildElements(UIElement parent)
			{
				if (currentButtonUiElement != null)
				{
					currentButtonUiElement.ElementClick -= tabListButton_ElementClick;
					currentButtonUiElement.Dispose();
				}

				currentButtonUiElement =
					new ButtonUIElement(parent);

				if (parentTabContol == null)
				{ // We should not be here if the xxxTabControl is deleted and the UI is still visible. But because of bad movement code that may happen
				  // and expotentially will cause the whole thing to crash.
					return;
				}

				if (!parentTabContol.ShowThemeTabListButton)
				{
					return;
				}

				Infragistics.Win.UltraWinTabs.TabScrollButtonUIElement tabScrollButtonUIElement;

				// With scroll buttons present, the button sits just left of them; otherwise it
				// sits at the right edge of the header area.
				if (TryGetTabScrollButtonUIElement(parent, out tabScrollButtonUIElement))
				{
					currentButtonUiElement.Rect = GetRectangle(tabScrollButtonUIElement);
				}
				else
				{
					// The cast holds because the button was created with parent as its parent, and
					// this feature only registers TabHeaderAreaUIElement.
					currentButtonUiElement.Rect = GetRectangle((Infragistics.Win.UltraWinTabControl.TabHeaderAreaUIElement)currentButtonUiElement.Parent);
				}

				// The tab row gives up one button's width so that no tabs are drawn under the new
				// button.
				ShrinkTabRow(parent);

				currentButtonUiElement.ElementClick += tabListButton_ElementClick;

				ApplyAppearance(currentButtonUiElement, appearance);

				parent.ChildElements.Add(
					(UIElement)currentButtonUiElement);
			}

			/// <summary>
			/// Refills the combo from the current tabs on every click, so added, removed or renamed
			/// tabs always show up. The combo is then placed at the button, focused and dropped
			/// down.
			/// </summary>
			void tabListButton_ElementClick(object sender, UIElementEventArgs e)
			{
				var collection = parentTabContol.Tabs.Cast<Infragistics.Win.UltraWinTabControl.UltraTab>();

				hiddenCombo.Items.Clear();
				hiddenCombo.Items.AddRange(collection.Select(p => new ThemeComboItem(p.Key, p.Text)).ToArray());
				hiddenCombo.LimitToList = true;

				hiddenCombo.Value = parentTabContol.SelectedTab.Key;
				hiddenCombo.Visible = true;
				var point = e.Element.RectInsideBorders.Location;
				// The element rectangle is in the control's client coordinates. Offsetting it by
				// the control's location moves it into the coordinates of the control's parent,
				// which hosts the combo.
				point.Offset(e.Element.Control.Location);
				hiddenCombo.SetBounds(point.X, point.Y, 1, 1);
				hiddenCombo.BringToFront();
				hiddenCombo.Focus();

				if (!hiddenCombo.IsDroppedDown)
				{
					hiddenCombo.ToggleDropdown();
				}
			}

			/// <summary>
			/// After the list closes, the value is reset to the selected tab, so the next drop-down
			/// shows the right entry again. The combo is sent behind the other controls so its 1x1
			/// box stays out of sight.
			/// </summary>
			void hiddenCombo_AfterCloseUp(object sender, EventArgs e)
			{
				hiddenCombo.Value = parentTabContol.SelectedTab.Key;
				hiddenCombo.SendToBack();
			}

			/// <summary>
			/// Items are keyed by tab key, as built in tabListButton_ElementClick, so the item
			/// value indexes straight into Tabs.
			/// </summary>
			void hiddenCombo_ItemSelected(object sender, ThemeComboItemSelectedEventArgs e)
			{
				if (hiddenCombo.Value != null)
				{
					parentTabContol.SelectedTab = parentTabContol.Tabs[e.Item.Value.ToString()];
				}
			}

			void hiddenCombo_BeforeDropDown(object sender, System.ComponentModel.CancelEventArgs e)
			{
				hiddenCombo.BringToFront();
			}

			/// <summary>
			/// Builds a square of the scroll button's height directly left of the scroll button and
			/// one pixel lower. Example: a scroll button rect of X=300, Y=2, H=20 gives a button
			/// rect of (280, 3, 20, 20).
			/// </summary>
			private System.Drawing.Rectangle GetRectangle(Infragistics.Win.UltraWinTabs.TabScrollButtonUIElement uiElement)
			{
				return new Rectangle
				{
					Location = uiElement.Rect.Location,
					Y = uiElement.Rect.Y + 1,
					X = uiElement.Rect.X - uiElement.Rect.Height,
					Height = uiElement.Rect.Height,
					Width =  uiElement.Rect.Height,
				};
			}

			/// <summary>
			/// Builds a square of the header's height flush with the header's right edge and one
			/// pixel lower. Example: a header rect of X=0, Y=0, W=400, H=24 gives a button rect of
			/// (376, 1, 24, 24).
			/// </summary>
			private System.Drawing.Rectangle GetRectangle(Infragistics.Win.UltraWinTabControl.TabHeaderAreaUIElement uiElement)
			{
				return new Rectangle
				{
					Location = uiElement.Rect.Location,
					Y = uiElement.Rect.Y + 1,
					X = uiElement.Rect.Right - uiElement.Rect.Height,
					Height = uiElement.Rect.Height,
					Width =  uiElement.Rect.Height,
				};
			}

			/// <summary>
			/// The button takes the tab control background color with a transparent border. The 3D
			/// border base comes from the scrollbar background only when that appearance exists.
			/// Without a theme, no image is set, so the button is drawn blank.
			/// </summary>
			private void ApplyAppearance(ButtonUIElement tabListButton, IAppearance appearance)
			{
				var tabAppearance = GetAppearance<ITabControlAppearance>(tabListButton, appearance);
				IScrollbarColorsAppearance scrollbarAppearance;
				bool hasScrollbarAppearance = TryGetScrollbarColorsAppearance(appearance, out scrollbarAppearance);

				tabListButton.Appearance = new Infragistics.Win.Appearance();
				tabListButton.Appearance.BackColor = tabAppearance.TabControlBackground;
				tabListButton.Appearance.BackGradientStyle = GradientStyle.None;
				tabListButton.Appearance.BorderColor = Color.Transparent;
				if (hasScrollbarAppearance && scrollbarAppearance != null)
				{
					tabListButton.Appearance.BorderColor3DBase = scrollbarAppearance.ScrollbarBackground;
				}

				Image image = null;
				Theme theme;

				if (appearance.TryGetTheme(out theme))
				{
					image = theme.GetImage(ImageId.Command_ExpandVerticalSmall, tabAppearance.TabDefaultForeground);
				}

				tabListButton.Appearance.ImageBackground = image;
				tabListButton.Appearance.ImageBackgroundStyle = ImageBackgroundStyle.Centered;
			}

			/// <summary>
			/// Returns the first scroll-button child only; nested elements are not searched.
			/// </summary>
			private bool TryGetTabScrollButtonUIElement(UIElement parent, out Infragistics.Win.UltraWinTabs.TabScrollButtonUIElement tabScrollButtonUIElement)
			{
				foreach (UIElement item in parent.ChildElements)
				{
					if (item is Infragistics.Win.UltraWinTabs.TabScrollButtonUIElement)
					{
						tabScrollButtonUIElement = (Infragistics.Win.UltraWinTabs.TabScrollButtonUIElement)item;
						return true;
					}
				}

				tabScrollButtonUIElement = null;
				return false;
			}

			/// <summary>
			/// Shrinks each tab row by its own height, which matches the width of the square
			/// button. Example: a row 400 wide and 24 high becomes 376 wide.
			/// </summary>
			private void ShrinkTabRow(UIElement parent)
			{
				foreach (UIElement item in parent.ChildElements)
				{
					var currentItem = item as Infragistics.Win.UltraWinTabs.TabRowUIElement;
					if (currentItem != null)
					{
						Rectangle rect = currentItem.Rect;
						rect.Width -= rect.Height;
						currentItem.Rect = rect;
					}
				}
			}

			/// <summary>
			/// Requires parentTabContol and its Parent to be non-null, since the combo is added to
			/// the parent's Controls.
			/// </summary>
			void InitializeCombo()
			{
				hiddenCombo = new ThemeCombo();
				hiddenCombo.Size = new Size(1,1);
				hiddenCombo.ItemSelected += hiddenCombo_ItemSelected;
				hiddenCombo.BeforeDropDown += hiddenCombo_BeforeDropDown;
				hiddenCombo.AfterCloseUp += hiddenCombo_AfterCloseUp;

				AppearanceUtil.ApplyAppearance(hiddenCombo, appearance);

				parentTabContol.Parent.Controls.Add(hiddenCombo);
			}

			public void Dispose()
			{
				Dispose(true);
			}

			/// <summary>
			/// Nulling parentTabContol makes later AfterCreateChildElements calls return before a
			/// button is positioned or added. The combo's handlers are detached before it is
			/// disposed.
			/// </summary>
			public void Dispose(bool disposing)
			{
				if (disposing)
				{
					parentTabContol = null;
					if (hiddenCombo != null)
					{
						hiddenCombo.AfterCloseUp -= hiddenCombo_AfterCloseUp;
						hiddenCombo.ItemSelected -= hiddenCombo_ItemSelected;
						hiddenCombo.BeforeDropDown -= hiddenCombo_BeforeDropDown;

						if (hiddenCombo.DrawFilter != null && hiddenCombo.DrawFilter is IDisposable)
						{
							((IDisposable)hiddenCombo.DrawFilter).Dispose();
							hiddenCombo.DrawFilter = null;
						}
						hiddenCombo.Dispose();
					}

					if (currentButtonUiElement != null)
					{
						currentButtonUiElement.ElementClick -= tabListButton_ElementClick;
						currentButtonUiElement.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Draw filter that fans each callback out to the features added through AddFeature, in the
		/// order they were added.
		/// </summary>
		private class DrawFilterContainer : FilterContainerBase, IUIElementDrawFilter
		{
			private List<IDrawFilterFeature> features = new List<IDrawFilterFeature>();

			public DrawFilterContainer(System.ComponentModel.IComponent parent) : base(parent) { }

			public void AddFeature(IDrawFilterFeature drawFilterFeature)
			{
				features.Add(drawFilterFeature);
			}

			/// <summary>
			/// Each matching feature receives the same drawParams by reference, so changes made by
			/// one feature are seen by the next. The returned value is that of the last matching
			/// feature; with no match it is false.
			/// </summary>
			public bool DrawElement(Infragistics.Win.DrawPhase drawPhase, ref Infragistics.Win.UIElementDrawParams drawParams)
			{
				bool result = false;
				var localDrawParams = drawParams;
				var elementType = localDrawParams.Element.GetType();

				// A feature matches when it lists the element's type or a base type of it for this
				// exact phase.
				var handlingItems = features.Where(p => p.HandlesElement(elementType, drawPhase));

				foreach (var handlingItem in handlingItems)
				{
					result = handlingItem.ApplyFilter(drawPhase, ref drawParams);
				}

				return result;
			}

			/// <summary>
			/// Returns the union of the phases of every feature that handles this element type in
			/// any phase. Distinct keeps a phase named by two features from being counted twice in
			/// the sum.
			/// </summary>
			public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
			{
				var localDrawParams = drawParams;
				var elementType = localDrawParams.Element.GetType();

				var handlingItems = features.Where(
					p => p.Elements.Any(
						q => AppearanceUtil.IsSameOrSubclass(elementType, q.UiElement)));

				if (handlingItems.Any())
				{
					return (DrawPhase)handlingItems.SelectMany(item => item.RelevantPhases.GetFlags()).Distinct().Cast<int>().Sum();
				}
				else
				{
					return DrawPhase.None;
				}
			}


			/// <summary>
			/// Features that implement IDisposable are disposed here before the base cleanup runs.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				if (disposed)
					return;

				if (disposing)
				{
					foreach (var item in features)
					{
						if (item is IDisposable)
						{
							((IDisposable)item).Dispose();
						}
					}
				}

				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Captures typeof(T) at construction, so registration lists can name element types as type
		/// arguments. The constraint limits them to UIElement types.
		/// </summary>
		private struct UiElementHandlingPhase<T> : IUiElementCreationPhase where T : UIElement
		{
			private readonly Type uiElement;
			private readonly CreationPhase creationPhase;

			public UiElementHandlingPhase(CreationPhase handlingPhase)
			{
				this.uiElement = typeof(T);
				this.creationPhase = handlingPhase;
			}

			public Type UiElement
			{
				get { return uiElement; }
			}

			public CreationPhase CreationPhase
			{
				get { return creationPhase; }
			}
		}

		private struct UiElementDrawPhase<T> : IUiElementDrawPhase where T : UIElement
		{
			private readonly Type uiElement;
			private readonly DrawPhase drawPhase;

			public UiElementDrawPhase(DrawPhase drawPhase)
			{
				this.uiElement = typeof(T);
				this.drawPhase = drawPhase;
			}

			public Type UiElement
			{
				get { return uiElement; }
			}

			public DrawPhase DrawPhase
			{
				get { return drawPhase; }
			}
		}

		/// <summary>
		/// Recolors dock manager borders and splitters, tints the tab group background, and draws
		/// custom min/max button images.
		/// </summary>
		private class DockManagerFeature : DrawFilterFeatureBase
		{
			private System.Collections.ObjectModel.ReadOnlyCollection<IUiElementDrawPhase> elements;
			private IBorderColorAppearance defaultBorderColorAppearance;
			private ISelectionBorderColorAppearance selectionBorderColorAppearance;
			private Color tabAreaBackColor;
			private Infragistics.Win.Appearance infragisticsDefaultAppearance;
			private Infragistics.Win.Appearance infragisticsSelectionAppearance;

			public override System.Collections.ObjectModel.ReadOnlyCollection<IUiElementDrawPhase> Elements
			{
				get { return elements; }
			}

			/// <summary>
			/// Both appearances use a single color for border, 3D base and back color. They are
			/// built once and their Data is reused on every draw call.
			/// </summary>
			public DockManagerFeature(IBorderColorAppearance defaultBorderColorAppearance, ISelectionBorderColorAppearance selectionBorderColorAppearance, System.Drawing.Color tabAreaBackColor)
			{
				this.tabAreaBackColor = tabAreaBackColor;
				this.defaultBorderColorAppearance = defaultBorderColorAppearance;
				infragisticsDefaultAppearance = new Infragistics.Win.Appearance();
				infragisticsDefaultAppearance.BorderColor = this.defaultBorderColorAppearance.Border;
				infragisticsDefaultAppearance.BorderColor3DBase = this.defaultBorderColorAppearance.Border;
				infragisticsDefaultAppearance.BackColor = this.defaultBorderColorAppearance.Border;
				this.selectionBorderColorAppearance = selectionBorderColorAppearance;
				infragisticsSelectionAppearance = new Infragistics.Win.Appearance();
				infragisticsSelectionAppearance.BorderColor = this.selectionBorderColorAppearance.SelectionBorder;
				infragisticsSelectionAppearance.BorderColor3DBase = this.selectionBorderColorAppearance.SelectionBorder;
				infragisticsSelectionAppearance.BackColor = this.selectionBorderColorAppearance.SelectionBorder;
				// The min/max element is registered for BeforeDrawBorders; the others are
				// registered for AfterDrawBackground.
				var localElements = new IUiElementDrawPhase[]
				{
					new UiElementDrawPhase<Infragistics.Win.UltraWinDock.FloatingWindowContainerUIElement>(Infragistics.Win.DrawPhase.AfterDrawBackground),
					new UiElementDrawPhase<Infragistics.Win.UltraWinDock.PaneSplitterUIElement>(Infragistics.Win.DrawPhase.AfterDrawBackground),
					new UiElementDrawPhase<Infragistics.Win.UltraWinDock.WindowDockingAreaSplitterUIElement>(Infragistics.Win.DrawPhase.AfterDrawBackground),
					new UiElementDrawPhase<Infragistics.Win.UltraWinTabs.TabGroupUIElement>(Infragistics.Win.DrawPhase.AfterDrawBackground),
					new UiElementDrawPhase<CustomMinMaxWindowUIElement>(Infragistics.Win.DrawPhase.BeforeDrawBorders),
				};

				elements = new System.Collections.ObjectModel.ReadOnlyCollection<IUiElementDrawPhase>(localElements);
			}

			public override bool ApplyFilter(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
			{
				// Min/max buttons are checked first. The image toggles with the pane state: a
				// maximized pane gets the minimize image, otherwise the maximize image is used.
				if (drawParams.Element is CustomMinMaxWindowUIElement)
				{
					var element = drawParams.Element as CustomMinMaxWindowUIElement;

					Image minMaxImage;

					var dockableWindow = drawParams.Element.Control as Infragistics.Win.UltraWinDock.DockableWindow;
					// If the hosting control is not a DockableWindow, the button falls back to the
					// maximize image.
					if (dockableWindow != null && dockableWindow.Pane.Maximized)
					{
						minMaxImage = element.MinimizeImage;
					}
					else
					{
						minMaxImage = element.MaximizeImage;
					}

					drawParams.Graphics.DrawImageUnscaled(minMaxImage, element.RectInsideButtonBorders.Location);
					return false;
				}
				else if (drawParams.Element is Infragistics.Win.UltraWinDock.FloatingWindowContainerUIElement)
				{
					switch (drawPhase)
					{
						// The active floating window gets the selection border color, and an
						// inactive one the default color. This is the only branch that returns
						// true.
						case Infragistics.Win.DrawPhase.AfterDrawBackground:
							if (((Infragistics.Win.UltraWinDock.FloatingWindowContainerUIElement)drawParams.Element).DockAreaPane.IsActive)
							{
								drawParams.AppearanceData = infragisticsSelectionAppearance.Data;
							}
							else
							{
								drawParams.AppearanceData = infragisticsDefaultAppearance.Data;
							}
							return true;
					}
				}
				else if (drawParams.Element is Infragistics.Win.UltraWinDock.PaneSplitterUIElement ||
					drawParams.Element is Infragistics.Win.UltraWinDock.WindowDockingAreaSplitterUIElement)
				{
					drawParams.AppearanceData = infragisticsDefaultAppearance.Data;
				}
				else if (drawParams.Element is Infragistics.Win.UltraWinTabs.TabGroupUIElement)
				{
					// Only the back color is changed, so the rest of the tab group's appearance
					// data is kept.
					drawParams.AppearanceData.BackColor = this.tabAreaBackColor;
				}
				return false;
			}
		}

		private abstract class DrawFilterFeatureBase : IDrawFilterFeature
		{

			/// <summary>
			/// None doubles as the "not yet computed" marker. The value is filled on first read
			/// from the Elements phases and then reused.
			/// </summary>
			private DrawPhase relevantPhases = DrawPhase.None;
			public DrawPhase RelevantPhases
			{
				get
				{
					if (relevantPhases == DrawPhase.None)
						relevantPhases = (DrawPhase)Elements.SelectMany(item => item.DrawPhase.GetFlags()).Distinct().Cast<int>().Sum();
					return relevantPhases;
				}
			}

			public abstract System.Collections.ObjectModel.ReadOnlyCollection<IUiElementDrawPhase> Elements { get; }

			/// <summary>
			/// Matches when the element type equals, or derives from, a registered type and that
			/// registration includes the requested phase. Returns false when Elements is null.
			/// </summary>
			public bool HandlesElement(Type uiElementType, DrawPhase drawPhase)
			{
				if (Elements != null)
				{
					return Elements.Any(
							p => AppearanceUtil.IsSameOrSubclass(uiElementType, p.UiElement) && p.DrawPhase.IsFlagSet(drawPhase));
				}
				else return false;
			}

			public abstract bool ApplyFilter(DrawPhase drawPhase, ref UIElementDrawParams drawParams);
		}

		private partial class ImageReplacerFeature : DrawFilterFeatureBase
		{
			private IAppearance appearance;
			private System.Collections.ObjectModel.ReadOnlyCollection<IUiElementDrawPhase> elements;

		}
	}
}
