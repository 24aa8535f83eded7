using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Raldator.Gdi;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinMaskedEdit;
using Infragistics.Win.UltraWinSchedule.MonthViewMulti;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using MarketManager.Ui.Look;
using MarketManager.Ui.Tools;
using Appearance = Infragistics.Win.Appearance;
using CheckState = System.Windows.Forms.CheckState;
using ColumnHeader = Infragistics.Win.UltraWinGrid.ColumnHeader;
using NavigationSplitterBarUIElement = Infragistics.Win.UltraWinExplorerBar.NavigationSplitterBarUIElement;
using SortIndicatorUIElement = Infragistics.Win.UltraWinGrid.SortIndicatorUIElement;

namespace MarketManager.Ui.Look
{
  /// <summary>
  /// Contains utility functionality to set the look and feel of infragistics controls based on the C# Look and Feel standard.
  /// </summary>
  public static partial class AppearanceUtil
  {
    #region Toolbar

    private partial class ToolbarFeature : DrawFilterFeatureBase, IDisposable
    {
      /// <summary>
      /// Draws the themed disabled image for a disabled button tool, but only when the theme does
      /// not support old styles. The button is looked up two levels up the element tree (the
      /// grandparent), not on the direct parent. In the AfterDrawImage phase it returns true, so
      /// the library's own image is not drawn on top. Every other phase and element returns false
      /// and keeps the default drawing.
      /// </summary>
      private bool ApplyFilterInternal(ImageAndTextUIElement.ImageAndTextDependentImageUIElement uiElement, DrawPhase drawPhase, ref UIElementDrawParams drawParams)
      {
        UIElement parent = drawParams.Element.Parent;
        if (parent != null)
        {
          ButtonToolUIElement buttonToolUIElement = parent.Parent as ButtonToolUIElement;

          if (buttonToolUIElement != null && !theme.SupportsOldStyles && !buttonToolUIElement.Enabled)
          {
            if (drawPhase == DrawPhase.AfterDrawImage)
            {
              return true;
            }
            else
            {
              // This is a direct cast, so it throws if the element context is not a ToolBase.
              // Tools that have no image tool draw nothing extra here.
              ToolBase toolBase = (ToolBase)drawParams.Element.GetContext();

              IImageTool imageTool = GetImageTool(toolBase);

              if (imageTool != null)
              {
                Image image = theme.GetImageDisabled(imageTool.ImageId);

                // The image is drawn unscaled at the top-left of the inner rectangle. Its own
                // pixel size decides how much of the element it covers.
                drawParams.Graphics.DrawImageUnscaled(image, drawParams.Element.RectInsideBorders);
              }
            }
          }
        }

        return false;
      }

      /// <summary>
      /// Before the image background is drawn, the quick customize button gets the toolbar
      /// background gradient. After the element is drawn, its top-right and bottom-right corners
      /// are touched up so they match the toolbar outline.
      /// </summary>
      private bool ApplyFilterInternal(QuickCustomizeToolUIElement uiElement, DrawPhase drawPhase, ref UIElementDrawParams drawParams)
      {
        switch (drawPhase)
        {
          case DrawPhase.BeforeDrawImageBackground:

            drawParams.AppearanceData.BackColor = toolbarDefaultColorsAppearance.DefaultBackground;
            drawParams.AppearanceData.BackColor2 = toolbarDefaultBackgroundGradient.DefaultBackgroundGradient.Color;
            drawParams.AppearanceData.BackGradientStyle = AppearanceUtil.GetGradientStyle(toolbarDefaultBackgroundGradient.DefaultBackgroundGradient);

            break;
          case DrawPhase.AfterDrawElement:
          {
            Color borderColor;

            // The corner pixel uses the second gradient colour when a gradient is active, and the
            // plain back colour otherwise. The same rule appears in the toolbar handler below, so
            // both stay consistent.
            if (toolBarButtonInfragisticsAppearance.BackGradientStyle != GradientStyle.None)
            {
              borderColor = toolBarButtonInfragisticsAppearance.BackColor2;
            }
            else
            {
              borderColor = toolBarButtonInfragisticsAppearance.BackColor;
            }

            using (Pen pen = new Pen(toolBarButtonInfragisticsAppearance.BackColor))
            {
              // This is a two-pixel diagonal at the top-right corner. With Right = 50 and Y = 0,
              // it runs from (48,0) to (49,1).
              Point pt = new Point(drawParams.Element.RectInsideBorders.Right - 2, drawParams.Element.RectInsideBorders.Y);
              Point pt2 = new Point(drawParams.Element.RectInsideBorders.Right - 1, drawParams.Element.RectInsideBorders.Y + 1);
              drawParams.Graphics.DrawLine(pen, pt, pt2);
            }

            using (Brush brush = new SolidBrush(borderColor))
            {
              // This is a single pixel one column in from the right and two rows up from the
              // bottom. With Right = 50 and Bottom = 20, it lands at (49,18).
              Point pt = new Point(drawParams.Element.RectInsideBorders.Right - 1, drawParams.Element.RectInsideBorders.Bottom - 2);
              drawParams.Graphics.FillRectangle(brush, new Rectangle(pt, new Size(1, 1)));
            }

            break;
          }
        }

        return false;
      }

      private bool ApplyFilterInternal(EditorWithComboDropDownButtonUIElement uiElement, DrawPhase drawPhase, ref UIElementDrawParams drawParams)
      {
        if (drawPhase == DrawPhase.BeforeDrawElement)
        {
          drawParams.AppearanceData.BackColor = toolbarDefaultColorsAppearance.DefaultBackground;
          drawParams.AppearanceData.BackColor2 = toolbarDefaultBackgroundGradient.DefaultBackgroundGradient.Color;
          drawParams.AppearanceData.BackGradientStyle = AppearanceUtil.GetGradientStyle(toolbarDefaultBackgroundGradient.DefaultBackgroundGradient);

          drawParams.AppearanceData.ForeColor = toolbarDefaultColorsAppearance.DefaultForeground;
        }

        return false;
      }

      /// <summary>
      /// Returning true replaces the library's separator completely, so only this line is drawn.
      /// The line is one row below the top, starts 30 pixels in from the left edge, and ends at the
      /// element width.
      /// </summary>
      private bool ApplyFilterInternal(PopupMenuSeparatorItemUIElement uiElement, DrawPhase drawPhase, ref UIElementDrawParams drawParams)
      {
        using (GdiGraphics graphics = new GdiGraphics(drawParams.Graphics, false))
        {
          Point start = new Point(drawParams.Element.RectInsideBorders.X + 30, drawParams.Element.RectInsideBorders.Y + 1);
          Point end = new Point(drawParams.Element.RectInsideBorders.Width, drawParams.Element.RectInsideBorders.Y + 1);

          contextMenuPainter.DrawLine(graphics, start, end, PainterColors.Border);
        }

        return true;
      }

      /// <summary>
      /// Returning true replaces the default toolbar separator. It becomes a vertical line two
      /// pixels in from the left, running from one pixel below the top to one pixel above the
      /// bottom.
      /// </summary>
      private bool ApplyFilterInternal(ToolSeparatorUIElement uiElement, DrawPhase drawPhase, ref UIElementDrawParams drawParams)
      {
        using (GdiGraphics graphics = new GdiGraphics(drawParams.Graphics, false))
        {
          Point start = new Point(drawParams.Element.RectInsideBorders.X + 2, drawParams.Element.RectInsideBorders.Y + 1);
          Point end = new Point(drawParams.Element.RectInsideBorders.X + 2, drawParams.Element.RectInsideBorders.Bottom - 1);

          toolBarPainter.DrawLine(graphics, start, end, PainterColors.Border);
        }

        return true;
      }

      private bool ApplyFilterInternal(PopupToolUIElement uiElement, DrawPhase drawPhase, ref UIElementDrawParams drawParams)
      {
        if (uiElement.PopupTool.IsOpen)
        {
          if (drawPhase == DrawPhase.BeforeDrawImageBackground)
          {
            // Assigning Data replaces every appearance value with the pressed look. The alignment
            // is therefore set afterwards so the text stays centred.
            drawParams.AppearanceData = toolBarButtonInfragisticsAppearancePressed.Data;
            drawParams.AppearanceData.TextVAlign = VAlign.Middle;
            drawParams.AppearanceData.TextHAlign = HAlign.Center;
          }
          else if (drawPhase == DrawPhase.AfterDrawElement)
          {
            ToolbarUIElement toolbarUIElement = uiElement.Parent as ToolbarUIElement;
            // The outline is drawn only on toolbars other than the main menu bar.
            if (toolbarUIElement != null && !toolbarUIElement.Toolbar.IsMainMenuBar)
            {
              // For the context menu skip the borders for the buttons.
              using (Pen pen = new Pen(contextMenuButtonInfragisticsAppearance.Data.BorderColor))
              {
                // The outline is open on the right side: top-right, top-left, bottom-left,
                // bottom-right. The drop-down button handler draws the matching outline open on
                // the left, so together they frame the open popup tool as one shape.
                Point[] points = new Point[4];
                points[0] = new Point(uiElement.RectInsideBorders.Right, uiElement.RectInsideBorders.Top - 1);
                points[1] = new Point(uiElement.RectInsideBorders.Left - 1, uiElement.RectInsideBorders.Top - 1);
                points[2] = new Point(uiElement.RectInsideBorders.Left - 1, uiElement.RectInsideBorders.Bottom);
                points[3] = new Point(uiElement.RectInsideBorders.Right, uiElement.RectInsideBorders.Bottom);

                drawParams.Graphics.DrawLines(pen, points);
              }
            }
          }
        }

        return false;
      }

      private bool ApplyFilterInternal(CheckMarkUIElement uiElement, DrawPhase drawPhase, ref UIElementDrawParams drawParams)
      {
        // This replaces the whole appearance of every check mark with the context menu button
        // look, in every phase.
        drawParams.AppearanceData = contextMenuButtonInfragisticsAppearance.Data;

        return false;
      }

      private bool ApplyFilterInternal(ArrowUIElement uiElement, DrawPhase drawPhase, ref UIElementDrawParams drawParams)
      {
        // The arrow colour follows the element's enabled state: the default toolbar foreground
        // when enabled, the disabled foreground when not.
        if (uiElement.Enabled)
        {
          drawParams.AppearanceData.ForeColor = toolbarDefaultColorsAppearance.DefaultForeground;
        }
        else
        {
          drawParams.AppearanceData.ForeColor = toolbarDisabledColorsAppearance.DisabledForeground;
        }

        return false;
      }

      private bool ApplyFilterInternal(PopupToolDropDownButtonUIElement uiElement, DrawPhase drawPhase, ref UIElementDrawParams drawParams)
      {
        // The outline is drawn only when the parent popup tool is open. It runs top-left,
        // top-right, bottom-right, then one pixel past the left edge at the bottom, which closes
        // the corner where the two outlines meet.
        PopupToolUIElement popupToolUIElement = uiElement.Parent as PopupToolUIElement;

        if (popupToolUIElement != null && popupToolUIElement.PopupTool.IsOpen)
        {
          // For the context menu skip the borders for the buttons.
          using (Pen pen = new Pen(contextMenuButtonInfragisticsAppearance.Data.BorderColor))
          {
            Point[] points = new Point[4];
            points[0] = new Point(uiElement.RectInsideBorders.Left, uiElement.RectInsideBorders.Top - 1);
            points[1] = new Point(uiElement.RectInsideBorders.Right, uiElement.RectInsideBorders.Top - 1);
            points[2] = new Point(uiElement.RectInsideBorders.Right, uiElement.RectInsideBorders.Bottom);
            points[3] = new Point(uiElement.RectInsideBorders.Left - 1, uiElement.RectInsideBorders.Bottom);

            drawParams.Graphics.DrawLines(pen, points);
          }
        }

        return false;
      }

      /// <summary>
      /// This applies only to toolbars that are not the main menu bar. It draws a diagonal at the
      /// top-left corner, a bottom line inset two pixels at each end, and, when a quick customize
      /// button exists, the corner marks where that button starts.
      /// </summary>
      private bool ApplyFilterInternal(ToolbarUIElement uiElement, DrawPhase drawPhase, ref UIElementDrawParams drawParams)
      {
        if (!uiElement.Toolbar.IsMainMenuBar)
        {
          // This is the y coordinate of the bottom line, one row above the inner bottom edge, not
          // a height.
          int itemHeight = drawParams.Element.RectInsideBorders.Bottom - 1;

          Color borderColor;

          if (toolBarButtonInfragisticsAppearance.BackGradientStyle != GradientStyle.None)
          {
            borderColor = toolBarButtonInfragisticsAppearance.BackColor2;
          }
          else
          {
            borderColor = toolBarButtonInfragisticsAppearance.BackColor;
          }

          QuickCustomizeToolUIElement quickCustomizeUiElement = uiElement.ChildElements.FirstOrDefault(p => p is QuickCustomizeToolUIElement) as QuickCustomizeToolUIElement;

          using (Pen pen = new Pen(toolBarButtonInfragisticsAppearance.BackColor))
          {
            Point start = new Point(drawParams.Element.RectInsideBorders.X, drawParams.Element.RectInsideBorders.Y + 1);
            Point end = new Point(drawParams.Element.RectInsideBorders.X + 1, drawParams.Element.RectInsideBorders.Y);
            drawParams.Graphics.DrawLine(pen, start, end);
          }

          using (Pen pen = new Pen(borderColor))
          {
            Point start = new Point(drawParams.Element.RectInsideBorders.X + 2, itemHeight);
            Point end = new Point(drawParams.Element.RectInsideBorders.Right - 2, itemHeight);
            drawParams.Graphics.DrawLine(pen, start, end);
          }

          if (quickCustomizeUiElement != null)
          {
            using (Pen pen = new Pen(toolBarButtonInfragisticsAppearance.BackColor))
            {
              Point start = new Point(drawParams.Element.RectInsideBorders.Right - 1, drawParams.Element.RectInsideBorders.Y);
              Point end = new Point(drawParams.Element.RectInsideBorders.Right, drawParams.Element.RectInsideBorders.Y + 1);

              // This moves the diagonal left by the quick customize width minus one, so it sits at
              // that button's left edge. With Right = 200 and a width of 13, the line starts at x
              // = 187.
              start.X -= quickCustomizeUiElement.RectInsideBorders.Width - 1;
              end.X -= quickCustomizeUiElement.RectInsideBorders.Width - 1;

              drawParams.Graphics.DrawLine(pen, start, end);
            }

            using (Brush brush = new SolidBrush(borderColor))
            {
              Point pt = new Point(drawParams.Element.RectInsideBorders.Right, drawParams.Element.RectInsideBorders.Bottom - 2);
              // This applies the same left shift to the single corner pixel.
              pt.X -= quickCustomizeUiElement.RectInsideBorders.Width - 1;
              drawParams.Graphics.FillRectangle(brush, new Rectangle(pt, new Size(1, 1)));
            }
          }
        }

        return false;
      }

      private bool ApplyFilterInternal(TextBoxToolUIElement uiElement, DrawPhase drawPhase, ref UIElementDrawParams drawParams)
      {
        // The input appearance is looked up on every draw call, so changes to the toolbar
        // appearance show up on the next repaint.
        IInputAppearance inputAppearance = AppearanceUtil.GetAppearance<IInputAppearance>(this, toolBarAppearance);

        drawParams.AppearanceData.BackColor = inputAppearance.InputBackground;

        return false;
      }

      public void Dispose()
      {
        Dispose(true);
      }

      /// <summary>
      /// Both painters are checked for null before they are disposed. There is no finalizer, so
      /// they are released only through Dispose.
      /// </summary>
      protected virtual void Dispose(bool disposing)
      {
        if (disposing)
        {
          if (toolBarPainter != null)
          {
            toolBarPainter.Dispose();
          }

          if (contextMenuPainter != null)
          {
            contextMenuPainter.Dispose();
          }
        }
      }
    }

    #endregion

    #region Calendar

    /// <summary>
    /// Initializes the element draw phases that are required for the calendar element.
    /// </summary>
    private class CalendarFeature : DrawFilterFeatureBase
    {
      private ReadOnlyCollection<IUiElementDrawPhase> elements;
      private IBorderColorAppearance borderAppearance;
      private IButtonAppearance buttonAppearance;
      private Appearance buttonInfragisticsAppearance;

      public override ReadOnlyCollection<IUiElementDrawPhase> Elements
      {
        get
        {
          return elements;
        }
      }

      #region Constructor

      /// <summary>
      /// Initializes a new instance of the <see cref="CalendarFeature"/> class.
      /// </summary>
      /// <param name="appearance">The appearance containing the calendar recurrence controls appearance Data.</param>
      public CalendarFeature(IAppearance appearance)
      {
        // The button appearance is converted into a library Appearance once, here, and reused on
        // every draw.
        this.borderAppearance = AppearanceUtil.GetAppearance<IBorderColorAppearance>(this, appearance);
        this.buttonAppearance = AppearanceUtil.GetAppearance<IButtonAppearance>(this, appearance);
        this.buttonInfragisticsAppearance = new Appearance();
        AppearanceUtil.ApplyButtonAppearance(this, this.buttonInfragisticsAppearance, this.buttonAppearance);

        // ApplyFilter handles only the element and phase pairs listed here. Any element added to
        // this list also needs a branch there.
        IUiElementDrawPhase[] drawPhases =
        {
          new UiElementDrawPhase<DayOfWeekHeaderUIElement>(DrawPhase.BeforeDrawForeground),
          new UiElementDrawPhase<CalendarDropDownButtonUIElement>(DrawPhase.BeforeDrawElement),
          new UiElementDrawPhase<MonthHeaderAreaUIElement>(DrawPhase.BeforeDrawForeground),
        };

        this.elements = new ReadOnlyCollection<IUiElementDrawPhase>(drawPhases);
      }

      #endregion Constructor

      /// <summary>
      /// DrawFilter for calendar recurrence controls.
      /// </summary>
      /// <param name="drawPhase">The current draw phase.</param>
      /// <param name="drawParams">The draw params.</param>
      /// <returns>
      /// Returns true, if the drawing is already handled and no further draw filter has to be executed. Otherwise returns false or throws an exception.
      /// </returns>
      public override bool ApplyFilter(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
      {
        switch (drawPhase)
        {
          case DrawPhase.BeforeDrawForeground:
            if (drawParams.Element is DayOfWeekHeaderUIElement)
            {
              drawParams.AppearanceData.BorderColor = this.borderAppearance.Border;
            }

            if (drawParams.Element is MonthHeaderAreaUIElement)
            {
              drawParams.AppearanceData.BorderColor = this.borderAppearance.Border;
            }
            break;
          case DrawPhase.BeforeDrawElement:
            if (drawParams.Element is CalendarDropDownButtonUIElement)
            {
              // This replaces the whole appearance of the drop-down button, not single values.
              drawParams.AppearanceData = this.buttonInfragisticsAppearance.Data;
            }
            break;
        }

        return false;
      }
    }

    #endregion

    #region Image Painter

    /// <summary>
    /// Feature which is used to paint the images of the UI Elements.
    /// </summary>
    private partial class ImagePainterFeature : DrawFilterFeatureBase, IDisposable
    {
      private IAppearance appearance;
      private ReadOnlyCollection<IUiElementDrawPhase> elements;
      private Theme theme;
      /// <summary>
      /// Off by default. When on, check boxes are tinted with the element's own fore colour.
      /// </summary>
      private Boolean useGuaranteedContranstCheckBox = false;

      public override ReadOnlyCollection<IUiElementDrawPhase> Elements
      {
        get
        {
          return elements;
        }
      }

      public Boolean UseGuaranteedContranstCheckBox { get => useGuaranteedContranstCheckBox; set => useGuaranteedContranstCheckBox = value; }

      private Theme Theme
      {
        get
        {
          // The theme is fetched lazily. If the lookup leaves it null, it is tried again on every
          // access, and a null theme is passed on.
          if (theme == null)
          {
            IAppearanceEx.TryGetTheme(appearance, out theme);
          }

          return theme;
        }
      }

      #region Constructor

      /// <summary>
      /// Initializes a new instance of the <see cref="ImagePainterFeature"/> class.
      /// </summary>
      /// <param name="appearance">The appearance to use for this checkbox.</param>
      public ImagePainterFeature(IAppearance appearance)
      {
        this.appearance = appearance;

        // The grab handle is hooked after the borders are drawn, so its image sits on top of the
        // library's border. All other elements are hooked before the element is drawn, so the
        // handler can replace them completely.
        IUiElementDrawPhase[] drawPhases =
        {
          // Check Indicator
          new UiElementDrawPhase<CheckIndicatorUIElement>(DrawPhase.BeforeDrawElement),
          // OptionButton
          new UiElementDrawPhase<OptionButtonIndicatorUIElement>(DrawPhase.BeforeDrawElement),
          // Ultra List View
          new UiElementDrawPhase<UltraListViewSortIndicatorUIElement>(DrawPhase.BeforeDrawElement),
          // Ultra Grid
          new UiElementDrawPhase<SortIndicatorUIElement>(DrawPhase.BeforeDrawElement),
          // Navigation Splitter Bar
          new UiElementDrawPhase<NavigationSplitterBarUIElement>(DrawPhase.BeforeDrawElement),
          // Quick Customize Button
          new UiElementDrawPhase<QuickCustomize2003UIElement>(DrawPhase.BeforeDrawElement),
          // GrabHandle
          new UiElementDrawPhase<GrabHandleUIElement>(DrawPhase.AfterDrawBorders),
          // Spin Scroll Button
          new UiElementDrawPhase<SpinScrollButtonUIElement>(DrawPhase.BeforeDrawElement)
        };

        this.elements = new ReadOnlyCollection<IUiElementDrawPhase>(drawPhases);
      }

      #endregion Constructor

      public override bool ApplyFilter(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
      {
        if (drawParams.Element is CheckIndicatorUIElement)
        {
          return HandleCheckIndicatorUIElement(ref drawParams);
        }
        else if (drawParams.Element is OptionButtonIndicatorUIElement)
        {
          return HandleOptionButtonIndicatorUIElement(ref drawParams);
        }
        else if (drawParams.Element is UltraListViewSortIndicatorUIElement)
        {
          return HandleUltraListViewSortIndicatorUIElement(ref drawParams);
        }
        else if (drawParams.Element is SortIndicatorUIElement)
        {
          return HandleSortIndicatorUIElement(ref drawParams);
        }
        else if (drawParams.Element is NavigationSplitterBarUIElement)
        {
          return HandleNavigationSplitterBarUIElement(ref drawParams);
        }
        else if (drawParams.Element is QuickCustomize2003UIElement)
        {
          return HandleQuickCustomize2003UIElement(ref drawParams);
        }
        else if (drawParams.Element is GrabHandleUIElement)
        {
          return HandleGrabHandleUIElement(ref drawParams);
        }
        else if (drawParams.Element is SpinScrollButtonUIElement)
        {
          return HandleSpinScrollButtonUIElement(ref drawParams);
        }
        else return false;
      }

      /// <summary>
      /// Handles the Check Indicator UI Element.
      /// </summary>
      /// <param name="drawParams">Parameter used by the filter to draw.</param>
      /// <returns>Returns true, if the drawing is already handled and no further draw filter has to be executed. Otherwise returns false or throws an exception.</returns>
      private bool HandleCheckIndicatorUIElement(ref UIElementDrawParams drawParams)
      {
        ImageId imageId;
        bool toggled;
        Color? foreColor;
        foreColor = null;
        CheckIndicatorUIElement checkIndicator = (CheckIndicatorUIElement)drawParams.Element;

        // Only two parent types are recognised. Any other parent throws, so a new check box host
        // needs its own branch. Indeterminate counts as unchecked, because only Checked sets
        // toggled.
        if (checkIndicator.Parent is CheckEditorCheckBoxUIElement)
        {
          toggled = (checkIndicator.Parent as CheckEditorCheckBoxUIElement).CheckState == CheckState.Checked;
        }
        else if (checkIndicator.Parent is UltraListViewItemCheckBoxUIElement)
        {
          toggled = ((UltraListViewItemCheckBoxUIElement)checkIndicator.Parent).Item.CheckState == CheckState.Checked;
        }
        else
        {
          throw new ArgumentException("Unknown CheckIndicator Type.");
        }

        if (toggled)
        {
          imageId = ImageId.Command_CheckBoxChecked;
        }
        else
        {
          imageId = ImageId.Command_CheckBoxUnchecked;
        }

        if (useGuaranteedContranstCheckBox)
        {
          // The element's own fore colour is passed on so the mark contrasts with its background.
          // When the option is off, null leaves the image colours unchanged.
          foreColor = drawParams.AppearanceData.ForeColor;
        }

        PaintImageScaled(imageId, checkIndicator.Enabled, drawParams.Graphics, drawParams.Element.RectInsideBorders, foreColor);

        return true;
      }

      /// <summary>
      /// Handles the Option Button Indicator UI Element.
      /// </summary>
      /// <param name="drawParams">Parameter used by the filter to draw.</param>
      /// <returns>Returns true, if the drawing is already handled and no further draw filter has to be executed. Otherwise returns false or throws an exception.</returns>
      private bool HandleOptionButtonIndicatorUIElement(ref UIElementDrawParams drawParams)
      {
        OptionButtonIndicatorUIElement optionButtonIndicator = (OptionButtonIndicatorUIElement)drawParams.Element;
        ImageId imageId = ImageId.None;

        // The private field "buttonDrawStateSource" is read by reflection. If that field is
        // absent, fieldInfo is null and the next line throws. The cast also throws if the field
        // holds another element type.
        System.Reflection.FieldInfo fieldInfo = typeof(OptionButtonIndicatorUIElement).GetField("buttonDrawStateSource", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.GetField);
        OptionSetOptionButtonUIElement oldVersionElement = (OptionSetOptionButtonUIElement)fieldInfo.GetValue(optionButtonIndicator);

        if (oldVersionElement != null)
        {
          if (oldVersionElement.CheckState == CheckState.Checked)
          {
            imageId = ImageId.Command_OptionButtonChecked;
          }
          else
          {
            imageId = ImageId.Command_OptionButtonUnchecked;
          }

          PaintImageScaled(imageId, optionButtonIndicator.Enabled, drawParams.Graphics, drawParams.Element.RectInsideBorders);

          // Order of process is important, return true, so the calling filter will not handle the operation.
          return true;
        }

        // When the field is null, the library draws the indicator as usual.
        return false;
      }

      /// <summary>
      /// Handles the <see cref="UltraListViewSortIndicatorUIElement"/> UI Element.
      /// </summary>
      /// <param name="drawParams">Parameter used by the filter to draw.</param>
      /// <returns>Returns true, if the drawing is already handled and no further draw filter has to be executed. Otherwise returns false or throws an exception.</returns>
      private bool HandleUltraListViewSortIndicatorUIElement(ref UIElementDrawParams drawParams)
      {
        UltraListViewSortIndicatorUIElement sortIndicator = (UltraListViewSortIndicatorUIElement)drawParams.Element;
        // This is a direct cast, so the sort indicator must sit directly inside a list view column
        // header.
        UltraListViewColumnHeaderUIElement columnHeader = (UltraListViewColumnHeaderUIElement)sortIndicator.Parent;
        ImageId imageId = ImageId.None;

        // Any sorting other than ascending or descending leaves ImageId.None, and that value is
        // still passed to the painter.
        switch (columnHeader.Column.Sorting)
        {
          case Sorting.Ascending:
            imageId = ImageId.Table_Ascending;
            break;
          case Sorting.Descending:
            imageId = ImageId.Table_Descending;
            break;
        }

        // When the appearance provides a table header foreground, the arrow is tinted with it.
        // Otherwise the image colours stay unchanged.
        ITableHeaderAppearance tableHeaderAppearance = appearance as ITableHeaderAppearance;
        if (tableHeaderAppearance != null)
        {
          PaintImageUnscaled(imageId, true, drawParams.Graphics, drawParams.Element.RectInsideBorders, HorizontalAlign.Center, VerticalAlign.Middle, tableHeaderAppearance.TableHeaderForeground);
        }
        else
        {
          PaintImageUnscaled(imageId, true, drawParams.Graphics, drawParams.Element.RectInsideBorders, HorizontalAlign.Center, VerticalAlign.Middle);
        }

        // Order of process is important, return true, so the calling filter will not handle the operation.
        return true;
      }

      /// <summary>
      /// Handles the <see cref="SortIndicatorUIElement"/> UI Element.
      /// </summary>
      /// <param name="drawParams">Parameter used by the filter to draw.</param>
      /// <returns>Returns true, if the drawing is already handled and no further draw filter has to be executed. Otherwise returns false or throws an exception.</returns>
      private bool HandleSortIndicatorUIElement(ref UIElementDrawParams drawParams)
      {
        SortIndicatorUIElement sortIndicator = (SortIndicatorUIElement)drawParams.Element;
        ColumnHeader columnHeader = drawParams.Element.GetContext(typeof(ColumnHeader)) as ColumnHeader;
        ImageId imageId = ImageId.None;

        // Any indicator other than ascending or descending leaves ImageId.None.
        switch (columnHeader.Column.SortIndicator)
        {
          case Infragistics.Win.UltraWinGrid.SortIndicator.Ascending:
            imageId = ImageId.Table_Ascending;
            break;
          case Infragistics.Win.UltraWinGrid.SortIndicator.Descending:
            imageId = ImageId.Table_Descending;
            break;
        }

        ITableHeaderAppearance tableHeaderAppearance = appearance as ITableHeaderAppearance;
        if (tableHeaderAppearance != null)
        {
          PaintImageUnscaled(imageId, true, drawParams.Graphics, drawParams.Element.RectInsideBorders, HorizontalAlign.Center, VerticalAlign.Middle, tableHeaderAppearance.TableHeaderForeground);
        }
        else
        {
          PaintImageUnscaled(imageId, true, drawParams.Graphics, drawParams.Element.RectInsideBorders, HorizontalAlign.Center, VerticalAlign.Middle);
        }

        // Order of process is important, return true, so the calling filter will not handle the operation.
        return true;
      }

      /// <summary>
      /// Handles the <see cref="NavigationSplitterBarUIElement"/> UI Element.
      /// </summary>
      /// <param name="drawParams">Parameter used by the filter to draw.</param>
      /// <returns>Returns true, if the drawing is already handled and no further draw filter has to be executed. Otherwise returns false or throws an exception.</returns>
      private bool HandleNavigationSplitterBarUIElement(ref UIElementDrawParams drawParams)
      {
        // Centring uses the full Rect rather than the area inside the borders, so the image is
        // centred across the whole bar.
        PaintImageUnscaled(ImageId.Misc_NavigatorSplitter, true, drawParams.Graphics, drawParams.Element.Rect, HorizontalAlign.Center, VerticalAlign.Middle);

        // Order of process is important, return true, so the calling filter will not handle the operation.
        return true;
      }

      /// <summary>
      /// Handles the <see cref="QuickCustomize2003UIElement"/> UI Element.
      /// </summary>
      /// <param name="drawParams">Parameter used by the filter to draw.</param>
      /// <returns>Returns true, if the drawing is already handled and no further draw filter has to be executed. Otherwise returns false or throws an exception.</returns>
      private bool HandleQuickCustomize2003UIElement(ref UIElementDrawParams drawParams)
      {
        // The image is aligned to the bottom of the full rectangle rather than centred.
        PaintImageUnscaled(ImageId.Command_ExpandVerticalMini, true, drawParams.Graphics, drawParams.Element.Rect, HorizontalAlign.Center, VerticalAlign.Bottom);

        // Order of process is important, return true, so the calling filter will not handle the operation.
        return true;
      }

      /// <summary>
      /// Handles the <see cref="GrabHandleUIElement"/> UI Element.
      /// </summary>
      /// <param name="drawParams">Parameter used by the filter to draw.</param>
      /// <returns>Returns true, if the drawing is already handled and no further draw filter has to be executed. Otherwise returns false or throws an exception.</returns>
      private bool HandleGrabHandleUIElement(ref UIElementDrawParams drawParams)
      {
        // The image is aligned to the left edge and centred vertically. It is drawn after the
        // borders, so it sits on top of them.
        PaintImageUnscaled(ImageId.Misc_ToolBarSplitter, true, drawParams.Graphics, drawParams.Element.Rect, HorizontalAlign.Left, VerticalAlign.Middle);

        // Order of process is important, return true, so the calling filter will not handle the operation.
        return true;
      }
    }

    #endregion
  }
}
