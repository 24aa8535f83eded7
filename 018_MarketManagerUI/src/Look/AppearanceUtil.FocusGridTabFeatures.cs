/*
 * Supplies draw-filter features that restyle Infragistics controls. Each feature exposes, through
 * Elements, a fixed list of element types with DrawPhase flags, and overrides ApplyFilter to
 * change matching elements as they are drawn. ImageReplacerFeature swaps check-mark and
 * desktop-alert button images for themed ones. FocusRectangleFeature outlines an element found by
 * searching an element and its descendants. GridFeature, ScrollBarFeature and TabControlFeature
 * recolor grid, scrollbar and tab parts, and ToolbarFeature routes toolbar and menu elements to
 * type-specific handlers. Colors come from the appearance interfaces passed to the constructors,
 * and TabControlFeature releases its painter through Dispose.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Reflection;
using Raldator.Gdi;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinSchedule.MonthViewMulti;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinScrollBar;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabs;
using Infragistics.Win.UltraWinTabControl;

namespace MarketManager.Ui.Look
{
  public static partial class AppearanceUtil
  {
    private partial class ImageReplacerFeature : DrawFilterFeatureBase
    {
      /// <summary>
      /// Element types and the phases at which this feature is called. The list is built in the
      /// constructor and covers the two element types tested in ApplyFilter.
      /// </summary>
      public override ReadOnlyCollection<IUiElementDrawPhase> Elements
      {
        get { return elements; }
      }

      /// <summary>
      /// Keeps the appearance rather than an image, so the theme is asked for again on every draw
      /// instead of being stored.
      /// </summary>
      public ImageReplacerFeature(IAppearance appearance)
      {
        this.appearance = appearance;
        elements = new ReadOnlyCollection<IUiElementDrawPhase>(new IUiElementDrawPhase[]
        {
          new UiElementDrawPhase<CheckMarkImageUIElement>(DrawPhase.BeforeDrawImage),
          new UiElementDrawPhase<DesktopAlertImageUIElementBase>(DrawPhase.BeforeDrawImage),
        });
      }

      /// <summary>
      /// Resolves an image through the current theme. When TryGetTheme fails it returns null
      /// instead of throwing.
      /// </summary>
      private Image GetImage(ImageId id)
      {
        Theme theme;

        if (appearance.TryGetTheme(out theme))
          return theme.GetImage(id);
        else
          return null;
      }

      /// <summary>
      /// Replaces the element's image before it is drawn and always returns false, so the default
      /// image drawing still runs, now with the substituted image.
      /// </summary>
      public override bool ApplyFilter(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
      {
        if (drawParams.Element is CheckMarkImageUIElement)
        {
          switch (drawPhase)
          {
            // Only the BeforeDrawImage phase assigns the image; any other phase leaves the element
            // untouched.
            case DrawPhase.BeforeDrawImage:
              ((CheckMarkImageUIElement)drawParams.Element).Image = GetImage(ImageId.Misc_CheckSmall);
              break;

            default:
              break;
          }
        }
        else if (drawParams.Element is DesktopAlertImageUIElementBase)
        {
          Image image = null;
          DesktopAlertImageUIElementBase imageElement = (DesktopAlertImageUIElementBase)drawParams.Element;

          // The image depends on the owning button. Pin buttons pick the pinned or unpinned image
          // from their Pinned state each time they are drawn, and close buttons get the close
          // image.
          if (imageElement.Parent is PinButtonUIElement)
          {
            if (((PinButtonUIElement)imageElement.Parent).Pinned)
              image = GetImage(ImageId.Command_Pinned);
            else
              image = GetImage(ImageId.Command_Unpinned);
          }
          else if (imageElement.Parent is CloseButtonUIElement)
          {
            image = GetImage(ImageId.Command_Close);
          }
          else
          {
            // Alert images under any other parent keep their own image.
            return false;
          }

          imageElement.Image = image;
        }

        return false;
      }
    }

    /// <summary>
    /// Draws a one-pixel dotted rectangle in the focus color after an element has been painted.
    /// </summary>
    private class FocusRectangleFeature : DrawFilterFeatureBase
    {
      private IFocusAppearance appearance;
      /// <summary>
      /// Registered against the base UIElement type at AfterDrawElement only; GetFocusRect decides
      /// which elements actually get a rectangle.
      /// </summary>
      private ReadOnlyCollection<IUiElementDrawPhase> elements = new ReadOnlyCollection<IUiElementDrawPhase>(new IUiElementDrawPhase[]
      {
        new UiElementDrawPhase<UIElement>(DrawPhase.AfterDrawElement),
      });

      public FocusRectangleFeature(IFocusAppearance appearance)
      {
        Appearance = appearance;
      }

      public override ReadOnlyCollection<IUiElementDrawPhase> Elements
      {
        get { return elements; }
      }

      private IFocusAppearance Appearance
      {
        get { return appearance; }
        set { appearance = value; }
      }

      /// <summary>
      /// Returns true only when a rectangle was drawn. When GetFocusRect finds nothing, control
      /// reaches the break and false is returned.
      /// </summary>
      public override bool ApplyFilter(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
      {
        switch (drawPhase)
        {
          case DrawPhase.AfterDrawElement:
            // The pen is created and disposed on every AfterDrawElement call, even when no
            // rectangle turns out to be needed.
            using (Pen p = new Pen(Appearance.Focus, 1))
            {
              Rectangle focusRect = GetFocusRect(drawParams.Element);
            
              if (!focusRect.IsEmpty)
              {
                p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                // Width and height are reduced by one because DrawRectangle outlines an area one
                // pixel wider and taller than its size. For a 40 by 20 area at 0,0, the outline
                // then spans pixels 0 to 39 and 0 to 19 and stays inside the area.
                drawParams.Graphics.DrawRectangle(p, new Rectangle(focusRect.X, focusRect.Y, focusRect.Width - 1, focusRect.Height - 1));
                return true;
              }
            }
            break;
        }

        return false;
      }

      /// <summary>
      /// Finds the rectangle to outline. Listed text and cell elements give their
      /// RectInsideBorders, and a plain TextUIElement gives its text area. Any other element is
      /// searched depth first through its children, returning the first non-empty result or
      /// Rectangle.Empty.
      /// </summary>
      private Rectangle GetFocusRect(UIElement element)
      {
        // These types are tested before TextUIElement, so an element matching one of them and also
        // TextUIElement uses RectInsideBorders.
        if (element is ImageAndTextUIElement ||
            element is EditorWithTextDisplayTextUIElement ||
            element is RowCellAreaUIElement ||
            element is DayUIElement ||
            element is NodeTextUIElement ||
            element is UltraListViewItemEditorAreaUIElement ||
            element is EditorWithTextUIElement)
        {
          return element.RectInsideBorders;
        }
        else if (element is TextUIElement)
        {
          TextUIElement textElement = (TextUIElement)element;
          // The text area is shifted right by one pixel and narrowed by one, which keeps its right
          // edge: a TextArea of 10,5,50,20 becomes 11,5,49,20, still ending at x 60.
          return new Rectangle(textElement.TextArea.X + 1, textElement.TextArea.Y, textElement.TextArea.Width - 1, textElement.TextArea.Height);
        }
        else
        {
          // Children are visited in ChildElements order, and the search stops at the first
          // descendant that yields a non-empty rectangle. An element with no children yields
          // Rectangle.Empty.
          foreach (UIElement childElement in element.ChildElements)
          {
            Rectangle childRect = GetFocusRect(childElement);

            if(!childRect.IsEmpty)
              return childRect;
          }
        }

        return Rectangle.Empty;
      }
    }

    /// <summary>
    /// Gives grid sibling-row connectors, pre-row areas and expansion indicators one fixed
    /// appearance built from the default colors and the border color.
    /// </summary>
    private class GridFeature : DrawFilterFeatureBase
    {
      private IBorderColorAppearance borderAppearance;
      private IDefaultColorsAppearance defaultColorsAppearance;
      private Appearance infragisticsAppearance;
      private ReadOnlyCollection<IUiElementDrawPhase> elements = new ReadOnlyCollection<IUiElementDrawPhase>(new IUiElementDrawPhase[]
      {
        new UiElementDrawPhase<SiblingRowConnectorUIElement>(DrawPhase.BeforeDrawBorders),
        new UiElementDrawPhase<PreRowAreaUIElement>(DrawPhase.BeforeDrawBorders),
        new UiElementDrawPhase<ExpansionIndicatorUIElement>(DrawPhase.BeforeDrawBackColor),
      });

      public override ReadOnlyCollection<IUiElementDrawPhase> Elements
      {
        get { return elements; }
      }

      /// <summary>
      /// The colors are read once here and copied into a single Appearance, so later changes to the
      /// passed appearance objects do not reach this feature.
      /// </summary>
      public GridFeature(IBorderColorAppearance borderAppearance, IDefaultColorsAppearance defaultColorsAppearance)
      {
        this.borderAppearance = borderAppearance;
        this.defaultColorsAppearance = defaultColorsAppearance;

        infragisticsAppearance = new Appearance();
        infragisticsAppearance.BackColor = this.defaultColorsAppearance.DefaultBackground;
        infragisticsAppearance.BorderColor = this.borderAppearance.Border;
        infragisticsAppearance.ForeColor = this.defaultColorsAppearance.DefaultForeground;
      }

      public override bool ApplyFilter(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
      {
        if (drawParams.Element is SiblingRowConnectorUIElement ||
            drawParams.Element is PreRowAreaUIElement ||
            drawParams.Element is ExpansionIndicatorUIElement)
        {
          // The whole AppearanceData is replaced, not merged, so colors the grid resolved for
          // these elements are discarded in favor of the three set in the constructor. Returns
          // false so normal drawing continues with that data.
          drawParams.AppearanceData = infragisticsAppearance.Data;
        }

        return false;
      }
    }

    /// <summary>
    /// Recolors scrollbar parts from the scrollbar color set before they are drawn.
    /// </summary>
    private class ScrollBarFeature : DrawFilterFeatureBase
    {
      private ReadOnlyCollection<IUiElementDrawPhase> elements = new ReadOnlyCollection<IUiElementDrawPhase>(new IUiElementDrawPhase[]
      {
        new UiElementDrawPhase<ScrollbarIntersectionUIElement>(DrawPhase.BeforeDrawBackColor),
        new UiElementDrawPhase<ScrollArrowUIElement>(DrawPhase.BeforeDrawElement),
        new UiElementDrawPhase<ScrollThumbUIElement>(DrawPhase.BeforeDrawElement),
        new UiElementDrawPhase<ScrollTrackUIElement>(DrawPhase.BeforeDrawElement),
        new UiElementDrawPhase<ScrollTrackSubAreaUIElement>(DrawPhase.BeforeDrawElement),
      });

      private IScrollbarColorsAppearance appearance;

      public override ReadOnlyCollection<IUiElementDrawPhase> Elements
      {
        get { return elements; }
      }

      public ScrollBarFeature(IScrollbarColorsAppearance appearance)
      {
        this.appearance = appearance;
      }

      /// <summary>
      /// Every branch only edits drawParams.AppearanceData and the method returns false, so the
      /// control's own scrollbar drawing runs with the new colors.
      /// </summary>
      public override bool ApplyFilter(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
      {
        if (drawParams.Element is ScrollbarIntersectionUIElement)
        {
          switch (drawPhase)
          {
            case DrawPhase.BeforeDrawBackColor:
              // The corner where two scrollbars meet takes ScrollbarForeground, the same fill as
              // the track, not ScrollbarBackground.
              drawParams.AppearanceData.BackColor = appearance.ScrollbarForeground;
              break;

            default:
              break;
          }
        }
        else if (drawParams.Element is ScrollArrowUIElement ||
                 drawParams.Element is ScrollThumbUIElement)
        {
          switch (drawPhase)
          {
            case DrawPhase.BeforeDrawElement:
              // Arrows and thumbs share one scheme: a ScrollbarBackground fill, with
              // ScrollbarBorder used for both the glyph color and the 3D border base.
              drawParams.AppearanceData.BackColor = appearance.ScrollbarBackground;
              drawParams.AppearanceData.ForeColor = appearance.ScrollbarBorder;
              drawParams.AppearanceData.BorderColor3DBase = appearance.ScrollbarBorder;
              break;

            default:
              break;
          }
        }
        else if (drawParams.Element is ScrollTrackUIElement)
        {
          switch (drawPhase)
          {
            case DrawPhase.BeforeDrawElement:
              drawParams.AppearanceData.BackColor = appearance.ScrollbarForeground;
              drawParams.AppearanceData.ForeColor = appearance.ScrollbarForeground;
              drawParams.AppearanceData.BorderColor3DBase = appearance.ScrollbarBorder;
              break;

            default:
              break;
          }
        }
        else if (drawParams.Element is ScrollTrackSubAreaUIElement)
        {
          // Track sub-areas get the track colors without a drawPhase check, so the colors are
          // applied at whatever phase this feature is called with for this element.
          ScrollTrackSubAreaUIElement scrollSubAreaElement = (ScrollTrackSubAreaUIElement)drawParams.Element;
          drawParams.AppearanceData.BackColor = appearance.ScrollbarForeground;
          drawParams.AppearanceData.ForeColor = appearance.ScrollbarForeground;
          drawParams.AppearanceData.BorderColor3DBase = appearance.ScrollbarBorder;
        }

        return false;
      }
    }

    /// <summary>
    /// Draws tabs in a flat style. Unselected tabs get only a thin separator line, selected tabs
    /// keep their default borders, and spin scroll buttons are recolored.
    /// </summary>
    private class TabControlFeature : DrawFilterFeatureBase, IDisposable
    {
      private ReadOnlyCollection<IUiElementDrawPhase> elements = new ReadOnlyCollection<IUiElementDrawPhase>(new IUiElementDrawPhase[]
      {
        new UiElementDrawPhase<TabItemUIElement>(DrawPhase.BeforeDrawBorders),
        new UiElementDrawPhase<SpinScrollButtonUIElement>(DrawPhase.BeforeDrawForeground | DrawPhase.BeforeDrawBackColor),
      });

      private PainterBase painter;
      private ITabControlAppearance tabControlAppearance;
      private IDisabledColorsAppearance disabledAppearance;

      /// <summary>
      /// Picks the painter from the runtime type of appearance. IConfigAppearance is tested first,
      /// so an object implementing both interfaces gets a ConfigPainter, and one implementing
      /// neither throws ArgumentException.
      /// </summary>
      public TabControlFeature(IAppearance appearance, ITabControlAppearance tabControlAppearance, IDisabledColorsAppearance disabledAppearance)
      {
        if (appearance is IConfigAppearance)
          painter = new ConfigPainter((IConfigAppearance)appearance);
        else if (appearance is IContentAppearance)
          painter = new ContentPainter((IContentAppearance)appearance);
        else
          throw new ArgumentException("Must be IConfigAppearance or IContentAppearance", "appearance");

        this.tabControlAppearance = tabControlAppearance;
        this.disabledAppearance = disabledAppearance;
      }

      public override ReadOnlyCollection<IUiElementDrawPhase> Elements
      {
        get { return elements; }
      }

      /// <summary>
      /// For tabs this runs at BeforeDrawBorders. Returning true for an unselected tab reports that
      /// phase as handled, which in the Infragistics draw-filter contract skips its default border
      /// drawing. Selected tabs fall through and return false.
      /// </summary>
      public override bool ApplyFilter(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
      {
        if (drawParams.Element is TabItemUIElement)
        {
          TabItemUIElement tabElement = (TabItemUIElement)drawParams.Element;
          // Selection and last-visible checks compare the TabItem references held by the
          // TabManager.
          bool isSelected = tabElement.TabManager.SelectedTabItem == tabElement.TabItem;
          bool isLast = tabElement.TabManager.LastVisibleTabItem == tabElement.TabItem;

          if (!isSelected)
          {
            // The last visible tab and tabs cut off at the edge of the tab area get no separator
            // line. They still return true, so they still lose their borders.
            if (!isLast && tabElement.IsFullyVisible)
            {
              using (GdiGraphics g = new GdiGraphics(drawParams.Graphics, false))
              {
                Point p1, p2;

                // Vertical tabs get the separator along the bottom edge, and horizontal tabs along
                // the right edge. Either way it is inset two pixels at both ends: a horizontal tab
                // whose RectInsideBorders runs from y 4 to 24 gets a line from y 6 to 22.
                if (tabElement.Vertical)
                {
                  p1 = new Point(tabElement.RectInsideBorders.Left + 2, tabElement.RectInsideBorders.Bottom);
                  p2 = new Point(tabElement.RectInsideBorders.Right - 2, tabElement.RectInsideBorders.Bottom);
                }
                else
                {
                  p1 = new Point(tabElement.RectInsideBorders.Right, tabElement.RectInsideBorders.Top + 2);
                  p2 = new Point(tabElement.RectInsideBorders.Right, tabElement.RectInsideBorders.Bottom - 2);
                }

                // The line color is the painter's Border color, taken from the appearance chosen
                // in the constructor.
                painter.DrawLine(g, p1, p2, PainterColors.Border);
              }
            }

            return true;
          }
        }
        else if (drawParams.Element is SpinScrollButtonUIElement)
        {
          SpinScrollButtonUIElement controlElement = (SpinScrollButtonUIElement)drawParams.Element;

          switch (drawPhase)
          {
            case DrawPhase.BeforeDrawForeground:
              // The modified appearance data is then copied into a new Appearance assigned to the
              // button, so the button's own appearance carries these colors.
              drawParams.AppearanceData.ForeColor = tabControlAppearance.TabDefaultForeground;
              drawParams.AppearanceData.ForeColorDisabled = disabledAppearance.DisabledForeground;
              controlElement.Appearance = new Appearance(ref drawParams.AppearanceData);
              break;

            case DrawPhase.BeforeDrawBackColor:
              // Turning off the gradient leaves the button background as a flat fill.
              drawParams.AppearanceData.BackGradientStyle = GradientStyle.None;
              controlElement.Appearance = new Appearance(ref drawParams.AppearanceData);
              break;

            default:
              break;
          }
        }

        return false;
      }

      /// <summary>
      /// Disposes the painter. There is no finalizer, so the painter is released only when Dispose
      /// is called.
      /// </summary>
      public void Dispose()
      {
        Dispose(true);
      }

      /// <summary>
      /// With disposing false nothing is released.
      /// </summary>
      protected virtual void Dispose(bool disposing)
      {
        if (disposing)
        {
          if (painter != null)
            painter.Dispose();
        }
      }
    }

    private partial class ToolbarFeature : DrawFilterFeatureBase, IDisposable
    {
      /// <summary>
      /// Separate painters for toolbars and context menus, each built from its own config
      /// appearance in the constructor.
      /// </summary>
      private ConfigPainter toolBarPainter;
      private ConfigPainter contextMenuPainter;

      /// <summary>
      /// Several entries combine DrawPhase flags with |, so one element type can be called at more
      /// than one phase. ApplyFilter passes drawPhase on so the handlers can tell the phases apart.
      /// </summary>
      private ReadOnlyCollection<IUiElementDrawPhase> elements = new ReadOnlyCollection<IUiElementDrawPhase>(new IUiElementDrawPhase[]
      {
        new UiElementDrawPhase<EditorWithComboDropDownButtonUIElement>(DrawPhase.BeforeDrawElement),
        new UiElementDrawPhase<PopupMenuSeparatorItemUIElement>(DrawPhase.BeforeDrawForeground | DrawPhase.AfterDrawTheme),
        new UiElementDrawPhase<CheckMarkUIElement>(DrawPhase.BeforeDrawBorders | DrawPhase.BeforeDrawBackColor),
        new UiElementDrawPhase<ToolSeparatorUIElement>(DrawPhase.BeforeDrawElement),
        new UiElementDrawPhase<PopupToolUIElement>(DrawPhase.BeforeDrawChildElements | DrawPhase.BeforeDrawBackColor),
        new UiElementDrawPhase<ArrowUIElement>(DrawPhase.BeforeDrawElement),
        new UiElementDrawPhase<QuickCustomizeToolUIElement>(DrawPhase.BeforeDrawChildElements | DrawPhase.BeforeDrawBackColor),
        new UiElementDrawPhase<QuickCustomizeBumped2003UIElement>(DrawPhase.BeforeDrawElement),
        new UiElementDrawPhase<ToolbarUIElement>(DrawPhase.BeforeDrawChildElements),
        new UiElementDrawPhase<TextBoxToolUIElement>(DrawPhase.BeforeDrawBackColor),
        new UiElementDrawPhase<EditorWithTextUIElement>(DrawPhase.BeforeDrawBackColor),
        new UiElementDrawPhase<ImageAndTextUIElement.ImageAndTextDependentImageUIElement>(DrawPhase.BeforeDrawImage | DrawPhase.AfterDrawImage),
        new UiElementDrawPhase<PopupMenuControlUIElement>(DrawPhase.BeforeDrawChildElements),
        new UiElementDrawPhase<PopupToolDropDownButtonUIElement>(DrawPhase.BeforeDrawChildElements),
      });

      private Theme theme;
      private IConfigAppearance toolBarAppearance;
      /// <summary>
      /// Normal, pressed and hot-tracked appearances for toolbar buttons, filled by
      /// ApplyButtonAppearance in the constructor. The three context-menu fields below follow the
      /// same scheme.
      /// </summary>
      private Appearance toolBarButtonInfragisticsAppearance = new Appearance();
      private Appearance toolBarButtonInfragisticsAppearancePressed = new Appearance();
      private Appearance toolBarButtonInfragisticsAppearanceHotTracked = new Appearance();
      private IInputAppearance toolbarInputAppearance;
      private IDefaultColorsAppearance toolbarDefaultColorsAppearance;
      private IDisabledColorsAppearance toolbarDisabledColorsAppearance;
      private IDefaultBackgroundGradient toolbarDefaultBackgroundGradient;
      private Appearance contextMenuButtonInfragisticsAppearance = new Appearance();
      private Appearance contextMenuButtonInfragisticsAppearancePressed = new Appearance();
      private Appearance contextMenuButtonInfragisticsAppearanceHotTracked = new Appearance();

      public override ReadOnlyCollection<IUiElementDrawPhase> Elements
      {
        get { return elements; }
      }

      /// <summary>
      /// Only the hover appearance and painter come from contextMenuAppearance. The input, default,
      /// disabled and background-gradient appearances all come from toolBarAppearance.
      /// </summary>
      public ToolbarFeature(Theme theme, IConfigAppearance toolBarAppearance, IConfigAppearance contextMenuAppearance)
      {
        this.theme = theme;
        this.toolBarAppearance = toolBarAppearance;
        this.toolbarInputAppearance = GetAppearance<IInputAppearance>(this, toolBarAppearance);
        this.toolbarDefaultColorsAppearance = GetAppearance<IDefaultColorsAppearance>(this, toolBarAppearance);
        this.toolbarDisabledColorsAppearance = GetAppearance<IDisabledColorsAppearance>(this, toolBarAppearance);
        this.toolbarDefaultBackgroundGradient = GetAppearance<IDefaultBackgroundGradient>(this, toolBarAppearance);

        IButtonHoverAppearance toolBarHoverAppearance = GetAppearance<IButtonHoverAppearance>(this, toolBarAppearance);
        ApplyButtonAppearance(this, toolBarButtonInfragisticsAppearance, toolBarButtonInfragisticsAppearancePressed, toolBarButtonInfragisticsAppearanceHotTracked, toolBarHoverAppearance);
        toolBarPainter = new ConfigPainter(toolBarAppearance);

        IButtonHoverAppearance contextMenuHoverAppearance = GetAppearance<IButtonHoverAppearance>(this, contextMenuAppearance);
        ApplyButtonAppearance(this, contextMenuButtonInfragisticsAppearance, contextMenuButtonInfragisticsAppearancePressed, contextMenuButtonInfragisticsAppearanceHotTracked, contextMenuHoverAppearance);
        contextMenuPainter = new ConfigPainter(contextMenuAppearance);
      }

      /// <summary>
      /// Reads the non-public ClonedFromTool property of ToolBase by reflection and recurses
      /// through each clone's source until it finds a tool implementing IImageTool. It returns null
      /// once the chain reaches a value that is neither an IImageTool nor a ToolBase, including
      /// null.
      /// </summary>
      private MarketManager.Ui.Tools.IImageTool GetImageTool(ToolBase context)
      {
        PropertyInfo clonedFromTool = typeof(ToolBase).GetProperty("ClonedFromTool", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField);
        // The reflection lookup is repeated on every call, including each recursive step.
        object clonedToOrigin = clonedFromTool.GetValue(context, null);

        if (clonedToOrigin is MarketManager.Ui.Tools.IImageTool)
        {
          return (MarketManager.Ui.Tools.IImageTool)clonedToOrigin;
        }
        else if (clonedToOrigin is ToolBase)
        {
          return GetImageTool((ToolBase)clonedToOrigin);
        }

        return null;
      }

      /// <summary>
      /// Dispatches on the runtime element type to the ApplyFilterInternal overload selected by the
      /// cast. Checks run top to bottom and the first match wins, so popup menu controls and popup
      /// drop-down buttons are tested before every other type.
      /// </summary>
      public override bool ApplyFilter(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
      {
        if (drawParams.Element is PopupMenuControlUIElement)
        {
          return ApplyFilterInternal(drawParams.Element as PopupMenuControlUIElement, drawPhase, ref drawParams);
        }
        else if (drawParams.Element is PopupToolDropDownButtonUIElement)
        {
          return ApplyFilterInternal(drawParams.Element as PopupToolDropDownButtonUIElement, drawPhase, ref drawParams);
        }
        else if (drawParams.Element is EditorWithTextUIElement)
        {
          // Editor text boxes inside toolbars use the input background for both gradient colors,
          // so no gradient shows, in both enabled and disabled states.
          drawParams.AppearanceData.BackColor = toolbarInputAppearance.InputBackground;
          drawParams.AppearanceData.BackColor2 = toolbarInputAppearance.InputBackground;
          drawParams.AppearanceData.BackColorDisabled = toolbarInputAppearance.DisabledBackground;
          drawParams.AppearanceData.BackColorDisabled2 = toolbarInputAppearance.DisabledBackground;
        }
        else if (drawParams.Element is EditorWithComboDropDownButtonUIElement)
        {
          // For this type, and likewise for arrows, quick-customize tools, toolbars and text box
          // tools, the handler's result is discarded. False is returned, so default drawing always
          // continues.
          ApplyFilterInternal(drawParams.Element as EditorWithComboDropDownButtonUIElement, drawPhase, ref drawParams);
        }
        else if (drawParams.Element is PopupMenuSeparatorItemUIElement)
        {
          return ApplyFilterInternal(drawParams.Element as PopupMenuSeparatorItemUIElement, drawPhase, ref drawParams);
        }
        else if (drawParams.Element is ToolSeparatorUIElement)
        {
          return ApplyFilterInternal(drawParams.Element as ToolSeparatorUIElement, drawPhase, ref drawParams);
        }
        else if (drawParams.Element is CheckMarkUIElement)
        {
          return ApplyFilterInternal(drawParams.Element as CheckMarkUIElement, drawPhase, ref drawParams);
        }
        else if (drawParams.Element is PopupToolUIElement)
        {
          return ApplyFilterInternal(drawParams.Element as PopupToolUIElement, drawPhase, ref drawParams);
        }
        else if (drawParams.Element is ArrowUIElement)
        {
          ApplyFilterInternal(drawParams.Element as ArrowUIElement, drawPhase, ref drawParams);
        }
        else if (drawParams.Element is ImageAndTextUIElement.ImageAndTextDependentImageUIElement)
        {
          return ApplyFilterInternal(drawParams.Element as ImageAndTextUIElement.ImageAndTextDependentImageUIElement, drawPhase, ref drawParams); 
        }
        else if (drawParams.Element is QuickCustomizeToolUIElement)
        {
          ApplyFilterInternal(drawParams.Element as QuickCustomizeToolUIElement, drawPhase, ref drawParams);
        }
        else if (drawParams.Element is QuickCustomizeBumped2003UIElement)
        {
          // Returning true reports every registered phase of this element as handled, so its
          // default drawing is skipped.
          return true;
        }
        else if (drawParams.Element is ToolbarUIElement)
        {
          ApplyFilterInternal(drawParams.Element as ToolbarUIElement, drawPhase, ref drawParams);
        }
        else if (drawParams.Element is TextBoxToolUIElement)
        {
          ApplyFilterInternal(drawParams.Element as TextBoxToolUIElement, drawPhase, ref drawParams);
        }

        return false;
      }

      /// <summary>
      /// Draws a line across the top of the popup menu in the context menu button border color,
      /// from the origin to the right edge of RectInsideBorders. drawPhase is not checked, and
      /// returning false lets normal drawing go on.
      /// </summary>
      private bool ApplyFilterInternal(PopupMenuControlUIElement uiElement, DrawPhase drawPhase, ref UIElementDrawParams drawParams)
      {
        using (Pen p = new Pen(contextMenuButtonInfragisticsAppearance.Data.BorderColor))
          drawParams.Graphics.DrawLine(p, Point.Empty, new Point(uiElement.RectInsideBorders.Right, 0));

        return false;
      }
    }
  }
}
