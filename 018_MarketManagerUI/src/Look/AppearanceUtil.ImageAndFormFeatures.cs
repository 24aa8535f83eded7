/*
 * Holds the draw-filter features that retheme Infragistics controls. Each feature lists, through
 * Elements, the UI element types and draw phases it wants, and does its work in ApplyFilter. In
 * ApplyFilter it either changes drawParams.AppearanceData and returns false, so the default
 * drawing runs with the new colors, or paints the element itself and returns true. Most features
 * take their color sources from AppearanceUtil.GetAppearance once, in their constructor.
 * ImagePainterFeature instead resolves themed images on each paint and places them inside the
 * element's rectangle with GetLocation.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinForm;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinListView;
using MarketManager.Core;

namespace MarketManager.Ui.Look
{
    public static partial class AppearanceUtil
    {
        private partial class ImagePainterFeature : DrawFilterFeatureBase, IDisposable
        {
            /// <summary>
            /// Center is the zero value, so a defaulted field centers. GetLocation handles Center
            /// and Right explicitly and puts Left, like any other value, at the left edge.
            /// </summary>
            private enum HorizontalAlign : int
            {
                Center = 0,
                Left,
                Right
            }

            /// <summary>
            /// Bottom is the zero value. GetLocation handles Bottom and Middle explicitly and puts
            /// Top, like any other value, at the top edge.
            /// </summary>
            private enum VerticalAlign : int
            {
                Bottom = 0,
                Middle,
                Top
            }

            /// <summary>
            /// Replaces the arrow on spin scroll buttons with a themed navigation-tab image. It
            /// returns true only when it painted that image, and false to leave the element to the
            /// default drawing.
            /// </summary>
            private bool HandleSpinScrollButtonUIElement(ref UIElementDrawParams drawParams)
            {
                // Themes that keep the old styles keep the stock arrows, so nothing is painted
                // here.
                if (this.Theme.SupportsOldStyles)
                {
                    return false;
                }
                SpinScrollButtonUIElement spinScrollButtonUIElement = drawParams.Element as SpinScrollButtonUIElement;
                ImageId id = ImageId.None;
                // The button type and its direction together pick the image. Initial buttons map
                // to the First/Last images and Next buttons to the Previous/Next images, with
                // separate Up/Down variants for vertical directions. Any other combination is
                // logged and falls back to default drawing.
                switch (spinScrollButtonUIElement.SpinButtonType)
                {
                    case SpinButtonTypes.Initial:
                        switch (spinScrollButtonUIElement.Direction)
                        {
                            case ScrollButton.Down:
                                id = ImageId.NavigationTab_LastDown;
                                break;
                            case ScrollButton.Left:
                                id = ImageId.NavigationTab_First;
                                break;
                            case ScrollButton.Right:
                                id = ImageId.NavigationTab_Last;
                                break;
                            case ScrollButton.Up:
                                id = ImageId.NavigationTab_FirstUp;
                                break;
                            default:
                                AppUtils.Logger.Info("ImagePainterFeature: Unknown SpinScrollButton State");
                                return false;
                        }
                        break;
                    case SpinButtonTypes.Next:
                        switch (spinScrollButtonUIElement.Direction)
                        {
                            case ScrollButton.Down:
                                id = ImageId.NavigationTab_PreviousDown;
                                break;
                            case ScrollButton.Left:
                                id = ImageId.NavigationTab_Previous;
                                break;
                            case ScrollButton.Right:
                                id = ImageId.NavigationTab_Next;
                                break;
                            case ScrollButton.Up:
                                id = ImageId.NavigationTab_NextUp;
                                break;
                            default:
                                AppUtils.Logger.Info("ImagePainterFeature: Unknown SpinScrollButton State");
                                return false;
                        }
                        break;
                    default:
                        AppUtils.Logger.Info("ImagePainterFeature: Unknown SpinScrollButton State");
                        return false;
                }
                // The image is drawn at its natural size, centered in the button, and the button's
                // Enabled state picks the normal or the disabled variant.
                this.PaintImageUnscaled(id, spinScrollButtonUIElement.Enabled, drawParams.Graphics, drawParams.Element.Rect, HorizontalAlign.Center, VerticalAlign.Middle, null);
                return true;
            }

            /// <summary>
            /// Looks the image up in the current theme. It yields false, with image left null, when
            /// there is no theme or the theme has no image for this id. alternateMainColor reaches
            /// only the enabled lookup, because the disabled variant takes no color.
            /// </summary>
            private bool TryGetImage(ImageId id, bool enabled, out Image image, Color? alternateMainColor = null)
            {
                image = null;
                Theme theme = null;
                if (this.appearance.TryGetTheme(out theme))
                {
                    if (enabled)
                    {
                        image = theme.GetImage(id, alternateMainColor);
                    }
                    else
                    {
                        image = theme.GetImageDisabled(id);
                    }
                }
                // Success is judged only by whether an image came back, so a missing theme and a
                // missing image look the same to the caller.
                return image != null;
            }

            /// <summary>
            /// Stretches the image to fill rect exactly. It draws nothing if the image cannot be
            /// resolved.
            /// </summary>
            private void PaintImageScaled(ImageId imageId, bool enabled, Graphics graphics, Rectangle rect, Color? alternateMainColor = null)
            {
                Image image;
                if (this.TryGetImage(imageId, enabled, out image, alternateMainColor))
                {
                    graphics.DrawImage(image, rect);
                }
            }

            /// <summary>
            /// Shortcut that anchors the image at rect's top-left corner at its natural size.
            /// </summary>
            private void PaintImageUnscaled(ImageId imageId, bool enabled, Graphics graphics, Rectangle rect, Color? alternateMainColor = null)
            {
                this.PaintImageUnscaled(imageId, enabled, graphics, rect, HorizontalAlign.Left, VerticalAlign.Top, null);
            }

            /// <summary>
            /// Draws the image at its own pixel size, placed inside rect by the two alignments. It
            /// draws nothing when TryGetImage fails.
            /// </summary>
            private void PaintImageUnscaled(ImageId imageId, bool enabled, Graphics graphics, Rectangle rect, HorizontalAlign hAlign, VerticalAlign vAlign, Color? alternateMainColor = null)
            {
                Image image;
                if (this.TryGetImage(imageId, enabled, out image, alternateMainColor))
                {
                    // The rectangle is the size of the image, not of rect, so an image larger than
                    // rect spills past its edges instead of being shrunk.
                    Rectangle rect2 = new Rectangle(this.GetLocation(rect, image.Size, hAlign, vAlign), image.Size);
                    graphics.DrawImage(image, rect2);
                }
            }

            /// <summary>
            /// Computes the image's top-left corner as an offset inside parentRect. Each half of
            /// the centering uses integer division. Example: a parent at (10,20) sized 41x30 with a
            /// 16x16 image, Center/Middle, gives x = 20 - 8 = 12 and y = 15 - 8 = 7, so the result
            /// is (22,27). Right alignment on the same parent gives x = 41 - 16 - 2 = 23.
            /// </summary>
            private Point GetLocation(Rectangle parentRect, Size imageSize, HorizontalAlign hAlign, VerticalAlign vAlign)
            {
                int x;
                switch (hAlign)
                {
                    case HorizontalAlign.Center:
                        x = parentRect.Width / 2 - imageSize.Width / 2;
                        break;
                    case HorizontalAlign.Right:
                        // Right and Bottom keep a 2-pixel gap from the far edge. An image wider
                        // than the parent gives a negative offset, which places the image left of
                        // the parent.
                        x = parentRect.Width - imageSize.Width - 2;
                        break;
                    default:
                        x = 0;
                        break;
                }
                int y;
                switch (vAlign)
                {
                    case VerticalAlign.Bottom:
                        y = parentRect.Height - imageSize.Height - 2;
                        break;
                    case VerticalAlign.Middle:
                        y = parentRect.Height / 2 - imageSize.Height / 2;
                        break;
                    default:
                        y = 0;
                        break;
                }
                // The offsets are relative, so they are added to the parent's location to get
                // absolute coordinates.
                Point point = parentRect.Location;
                point.Offset(new Point(x, y));
                return point;
            }

            /// <summary>
            /// Goes through the Dispose(bool) overload, which releases nothing because the feature
            /// holds no resources of its own.
            /// </summary>
            public void Dispose()
            {
                this.Dispose(true);
            }

            public void Dispose(bool disposing)
            {
            }
        }

        /// <summary>
        /// Paints an orange highlight behind editor display text and marks the selected or
        /// hot-tracked item of a value list dropdown in orange.
        /// </summary>
        private class ColorFeature : DrawFilterFeatureBase
        {
            private ReadOnlyCollection<IUiElementDrawPhase> elements;

            public override ReadOnlyCollection<IUiElementDrawPhase> Elements
            {
                get
                {
                    return this.elements;
                }
            }

            /// <summary>
            /// Registers both element types for the AfterDrawBackColor phase only.
            /// </summary>
            public ColorFeature()
            {
                IUiElementDrawPhase[] items = new IUiElementDrawPhase[]
                {
            new UiElementDrawPhase<EditorWithTextDisplayTextUIElement>(DrawPhase.AfterDrawBackColor),
            new UiElementDrawPhase<ValueListItemUIElement>(DrawPhase.AfterDrawBackColor)
                };
                this.elements = new ReadOnlyCollection<IUiElementDrawPhase>(items);
            }

            /// <summary>
            /// Editor text is repainted here and reported as handled. Value list items only get
            /// their back color changed, so the default drawing finishes them.
            /// </summary>
            public override bool ApplyFilter(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
            {
                EditorWithTextDisplayTextUIElement editorWithTextDisplayTextUIElement = drawParams.Element as EditorWithTextDisplayTextUIElement;
                if (editorWithTextDisplayTextUIElement != null)
                {
                    // The display text element is a child of the editor element. The owner's
                    // appearance resolution needs the editor element and its OwnerContext, so the
                    // code looks that ancestor up.
                    EditorWithTextUIElement editorWithTextUIElement = (EditorWithTextUIElement)editorWithTextDisplayTextUIElement.GetAncestor(typeof(EditorWithTextUIElement));
                    // Asks for BackColor together with the other flag bits given here as a raw
                    // value.
                    AppearancePropFlags appearancePropFlags = AppearancePropFlags.BackColor | (AppearancePropFlags)0x114000000L;
                    AppearanceData appearanceData = default(AppearanceData);
                    // Resolves the editor's "SelectedText" appearance for the text area. If that
                    // fails, the default drawing is left in place.
                    if (!editorWithTextUIElement.Owner.ResolveAppearance(editorWithTextUIElement.OwnerContext, ref appearanceData, ref appearancePropFlags, EmbeddableEditorArea.Text, false, "SelectedText"))
                    {
                        return false;
                    }
                    // The resolved back color is overridden with orange before painting, so the
                    // other resolved values are kept and only the color changes.
                    appearanceData.BackColor = Color.Orange;
                    Rectangle rectangle = editorWithTextDisplayTextUIElement.RectInsideBorders;
                    // The control is passed when there is one; otherwise the back color is drawn
                    // with a null control. Either way, the rectangle inside the borders is used
                    // both as the area to fill and as the clip.
                    if (drawParams.ControlElement != null)
                    {
                        DrawUtility.DrawBackColor(drawParams.ControlElement.Control, drawParams.Graphics, ref appearanceData, rectangle, rectangle, true);
                    }
                    else
                    {
                        DrawUtility.DrawBackColor(null, drawParams.Graphics, ref appearanceData, rectangle, rectangle, true);
                    }
                    return true;
                }
                else
                {
                    // Unlike the editor branch, this branch checks the phase explicitly before
                    // changing anything.
                    if (drawPhase == DrawPhase.AfterDrawBackColor)
                    {
                        ValueListItemUIElement valueListItemUIElement = drawParams.Element as ValueListItemUIElement;
                        if (valueListItemUIElement != null)
                        {
                            ValueListItem valueListItem = valueListItemUIElement.ValueListItem;
                            ValueList valueList = valueListItem.ValueList;
                            // The item's position in its own list is compared with the list's
                            // SelectedIndex. For example, the third item has index 2 and is
                            // highlighted when SelectedIndex is 2 or when the mouse is over it.
                            int num = valueList.ValueListItems.IndexOf(valueListItem);
                            if (valueListItem.ValueList.SelectedIndex == num || valueListItemUIElement.IsHotTracking)
                            {
                                drawParams.AppearanceData.BackColor = Color.Orange;
                            }
                        }
                    }
                    // Returns false so the stock drawing paints the value list item with the
                    // modified back color.
                    return false;
                }
            }
        }

        /// <summary>
        /// Draws a state-colored outline on the button that is its form's AcceptButton, before the
        /// stock borders are drawn.
        /// </summary>
        private class AcceptButtonFeature : DrawFilterFeatureBase
        {
            private ReadOnlyCollection<IUiElementDrawPhase> elements;

            private IButtonPressedAppearance appearance;

            /// <summary>
            /// Border colors come from the button-pressed appearance resolved once at construction,
            /// and the feature hooks only the BeforeDrawBorders phase of UltraButton elements.
            /// </summary>
            public AcceptButtonFeature(IAppearance appearance)
            {
                this.appearance = AppearanceUtil.GetAppearance<IButtonPressedAppearance>(this, appearance);
                this.elements = new ReadOnlyCollection<IUiElementDrawPhase>(new IUiElementDrawPhase[]
                {
                    new UiElementDrawPhase<UltraButtonUIElement>(DrawPhase.BeforeDrawBorders)
                });
            }

            public override ReadOnlyCollection<IUiElementDrawPhase> Elements
            {
                get
                {
                    return this.elements;
                }
            }

            public override bool ApplyFilter(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
            {
                UltraButtonUIElement ultraButtonUIElement = drawParams.Element as UltraButtonUIElement;
                Form form = ultraButtonUIElement.Control.FindForm();
                // Only the form's accept button is outlined. Every other button is left to default
                // drawing.
                if (form.AcceptButton == ultraButtonUIElement.Button)
                {
                    Color color;
                    // Disabled takes precedence over pressed, so a disabled button shows the
                    // disabled border even while the mouse is down.
                    if (!ultraButtonUIElement.Enabled)
                    {
                        color = this.appearance.ButtonDisabledBorder;
                    }
                    else if (ultraButtonUIElement.IsMouseDown)
                    {
                        color = this.appearance.ButtonPressedBorder;
                    }
                    else
                    {
                        color = this.appearance.ButtonDefaultBorder;
                    }
                    // The pen is disposed right after the single rectangle is drawn.
                    using (Pen pen = new Pen(color))
                    {
                        drawParams.Graphics.DrawRectangle(pen, this.FitRectangle(ultraButtonUIElement.Rect));
                    }
                }
                // Returns false so the stock border drawing still runs after this outline.
                return false;
            }

            /// <summary>
            /// Shrinks the size by one pixel, because GDI+ DrawRectangle with a 1-pixel pen covers
            /// X..X+Width and Y..Y+Height inclusive. A 75x23 button at (0,0) is thus outlined over
            /// pixels 0..74 by 0..22, which stays inside its bounds.
            /// </summary>
            private Rectangle FitRectangle(Rectangle rectangle)
            {
                return new Rectangle
                {
                    X = rectangle.X,
                    Y = rectangle.Y,
                    Width = rectangle.Width - 1,
                    Height = rectangle.Height - 1
                };
            }
        }

        /// <summary>
        /// Flags values, so a creation-filter feature can report that it handles both the before
        /// and the after creation phase with one combined value.
        /// </summary>
        [Flags]
        private enum CreationPhase
        {
            None = 0,
            AfterCreateChildElements = 1,
            BeforeCreateChildElements = 2
        }

        /// <summary>
        /// Suppresses drawing of the flyout resize handle and of the navigation pane expansion
        /// button's content after its back color.
        /// </summary>
        private class ExplorerBarFeature : DrawFilterFeatureBase
        {
            private ReadOnlyCollection<IUiElementDrawPhase> elements;
            public override ReadOnlyCollection<IUiElementDrawPhase> Elements
            {
                get
                {
                    return this.elements;
                }
            }

            public ExplorerBarFeature()
            {
                IUiElementDrawPhase[] items = new IUiElementDrawPhase[]
                {
                    new UiElementDrawPhase<FlyoutResizeHandleUIElement>(DrawPhase.BeforeDrawElement),
                    new UiElementDrawPhase<NavigationPaneExpansionButtonUIElement>(DrawPhase.AfterDrawBackColor)
                };
                this.elements = new ReadOnlyCollection<IUiElementDrawPhase>(items);
            }

            /// <summary>
            /// Returns true only for the exact element-and-phase pairs registered in the
            /// constructor, reporting them as handled while drawing nothing for them.
            /// </summary>
            public override bool ApplyFilter(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
            {
                return (drawParams.Element is FlyoutResizeHandleUIElement && drawPhase == DrawPhase.BeforeDrawElement)
                       || (drawParams.Element is NavigationPaneExpansionButtonUIElement && drawPhase == DrawPhase.AfterDrawBackColor);
            }
        }

        /// <summary>
        /// Contract for features that take part in UI element creation. BeforeCreateChildElements
        /// returns whether the feature handled child creation, and HandlesElement tells whether it
        /// wants a given element type in a given phase.
        /// </summary>
        private interface ICreationFilterFeature
        {
            ReadOnlyCollection<IUiElementCreationPhase> Elements { get; }

            void AfterCreateChildElements(UIElement parent);

            bool BeforeCreateChildElements(UIElement parent);

            bool HandlesElement(Type uiElementType, CreationPhase handlingPhase);
        }

        /// <summary>
        /// Contract for draw features. Elements lists the wanted type-and-phase pairs,
        /// RelevantPhases gives the phases to hook, HandlesElement tests one pair, and ApplyFilter
        /// does the work, returning whether the element was handled.
        /// </summary>
        private interface IDrawFilterFeature
        {
            ReadOnlyCollection<IUiElementDrawPhase> Elements { get; }
            DrawPhase RelevantPhases { get; }

            bool ApplyFilter(DrawPhase drawPhase, ref UIElementDrawParams drawParams);

            bool HandlesElement(Type uiElementType, DrawPhase handlingPhase);
        }

        /// <summary>
        /// Recolors the form's resize border strips: the selection border color when the form is
        /// active, and the plain border color otherwise.
        /// </summary>
        private class FormBorderFeature : DrawFilterFeatureBase
        {
            private ISelectionBorderColorAppearance activeBorderColorAppearance;
            private IBorderColorAppearance inactiveBorderColorAppearance;
            private ReadOnlyCollection<IUiElementDrawPhase> elements;
            public override ReadOnlyCollection<IUiElementDrawPhase> Elements
            {
                get
                {
                    return this.elements;
                }
            }

            public FormBorderFeature(IAppearance appearance)
            {
                this.activeBorderColorAppearance = AppearanceUtil.GetAppearance<ISelectionBorderColorAppearance>(this, appearance);
                this.inactiveBorderColorAppearance = AppearanceUtil.GetAppearance<IBorderColorAppearance>(this, appearance);
                IUiElementDrawPhase[] items = new IUiElementDrawPhase[]
                {
            new UiElementDrawPhase<UltraFormDockAreaResizeUIElement>(DrawPhase.BeforeDrawElement)
                };
                this.elements = new ReadOnlyCollection<IUiElementDrawPhase>(items);
            }

            /// <summary>
            /// Changes only the appearance data and always returns false, so the stock drawing
            /// paints the strip with the new color.
            /// </summary>
            public override bool ApplyFilter(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
            {
                UltraFormDockAreaResizeUIElement ultraFormDockAreaResizeUIElement = drawParams.Element as UltraFormDockAreaResizeUIElement;
                if (ultraFormDockAreaResizeUIElement != null)
                {
                    // Bit test for at most one set bit. A single side such as 0100 gives 0100 &
                    // 0011 = 0 and is recolored. A strip with two sides such as 0101 gives 0101 &
                    // 0100 = 0100 and is left alone.
                    if ((ultraFormDockAreaResizeUIElement.BorderSides & ultraFormDockAreaResizeUIElement.BorderSides - 1) == 0)
                    {
                        Color backColor;
                        // A strip counts as active when the control's parent is the application's
                        // active form.
                        if (ultraFormDockAreaResizeUIElement.Control.Parent == Form.ActiveForm)
                        {
                            backColor = activeBorderColorAppearance.SelectionBorder;
                        }
                        else
                        {
                            backColor = inactiveBorderColorAppearance.Border;
                        }
                        // Forcing an opaque, gradient-free fill keeps the theme's color exact,
                        // whatever alpha or gradient the default appearance had.
                        drawParams.AppearanceData.BackColor = backColor;
                        drawParams.AppearanceData.BackColorAlpha = Alpha.Opaque;
                        drawParams.AppearanceData.BackGradientStyle = GradientStyle.None;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Replaces the stock group header line in the list view with a one-pixel line that fades
        /// from the guidance line color into the background color.
        /// </summary>
        private class ListGroupLineFeature : DrawFilterFeatureBase
        {
            private IAppearance appearance;

            private ReadOnlyCollection<IUiElementDrawPhase> elements;

            public ListGroupLineFeature(IAppearance appearance)
            {
                this.Appearance = appearance;
                this.elements = new ReadOnlyCollection<IUiElementDrawPhase>(new IUiElementDrawPhase[]
                {
                    new UiElementDrawPhase<UltraListViewGroupHeaderLineUIElement>(DrawPhase.BeforeDrawElement)
                });
            }

            private IAppearance Appearance
            {
                get
                {
                    return this.appearance;
                }
                set
                {
                    this.appearance = value;
                }
            }

            public override ReadOnlyCollection<IUiElementDrawPhase> Elements
            {
                get
                {
                    return this.elements;
                }
            }

            /// <summary>
            /// Appearances are resolved per paint against the element's control, not at
            /// construction, so the colors follow that control.
            /// </summary>
            public override bool ApplyFilter(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
            {
                if (drawPhase == DrawPhase.BeforeDrawElement)
                {
                    UltraListViewGroupHeaderLineUIElement ultraListViewGroupHeaderLineUIElement = (UltraListViewGroupHeaderLineUIElement)drawParams.Element;
                    IGuidanceLineColorAppearance appearance = AppearanceUtil.GetAppearance<IGuidanceLineColorAppearance>(ultraListViewGroupHeaderLineUIElement.Control, this.Appearance);
                    IInputAppearance appearance2 = AppearanceUtil.GetAppearance<IInputAppearance>(ultraListViewGroupHeaderLineUIElement.Control, this.Appearance);
                    IDisabledColorsAppearance appearance3 = AppearanceUtil.GetAppearance<IDisabledColorsAppearance>(ultraListViewGroupHeaderLineUIElement.Control, this.Appearance);
                    // The fade ends in the input background, or in the disabled background when
                    // the control is disabled, so the line blends into what is behind it.
                    Color inputBackground = appearance2.InputBackground;
                    if (!ultraListViewGroupHeaderLineUIElement.Control.Enabled)
                    {
                        inputBackground = appearance3.DisabledBackground;
                    }
                    // The brush runs one pixel past the line's end point. The last drawn pixel
                    // therefore stays inside the gradient instead of where the brush starts to
                    // repeat.
                    using (System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(ultraListViewGroupHeaderLineUIElement.RectInsideBorders.Location, new Point(ultraListViewGroupHeaderLineUIElement.RectInsideBorders.Size.Width + 1, ultraListViewGroupHeaderLineUIElement.RectInsideBorders.Location.Y), appearance.GuidanceLine, inputBackground))
                    {
                        using (Pen pen = new Pen(brush, 1f))
                        {
                            drawParams.Graphics.DrawLine(pen, ultraListViewGroupHeaderLineUIElement.RectInsideBorders.Location, new Point(ultraListViewGroupHeaderLineUIElement.RectInsideBorders.Size.Width, ultraListViewGroupHeaderLineUIElement.RectInsideBorders.Location.Y));
                            // Returns true so the stock header line is not drawn over this one.
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Gives dropdown grid rows and cells the table grid color, and paints selected cells'
        /// editors in the selection colors.
        /// </summary>
        private class DropDownGridFeature : DrawFilterFeatureBase
        {
            private ISelectionColorsAppearance selectionColorAppearance;
            private ITableGridColorAppearance tableGridColorAppearance;

            private ReadOnlyCollection<IUiElementDrawPhase> elements;

            public override ReadOnlyCollection<IUiElementDrawPhase> Elements
            {
                get
                {
                    return this.elements;
                }
            }

            /// <summary>
            /// Resolves both color sources once and registers four pairs, including the text editor
            /// in two phases: back color and foreground.
            /// </summary>
            public DropDownGridFeature(IAppearance appearance)
            {
                this.selectionColorAppearance = AppearanceUtil.GetAppearance<ISelectionColorsAppearance>(this, appearance);
                this.tableGridColorAppearance = AppearanceUtil.GetAppearance<ITableGridColorAppearance>(this, appearance);
                IUiElementDrawPhase[] items = new IUiElementDrawPhase[]
                {
                    new UiElementDrawPhase<RowCellAreaUIElement>(DrawPhase.BeforeDrawElement),
                    new UiElementDrawPhase<CellUIElement>(DrawPhase.BeforeDrawElement),
                    new UiElementDrawPhase<EditorWithTextUIElement>(DrawPhase.AfterDrawBackColor),
                    new UiElementDrawPhase<EditorWithTextUIElement>(DrawPhase.AfterDrawForeground)
                };
                this.elements = new ReadOnlyCollection<IUiElementDrawPhase>(items);
            }

            public override bool ApplyFilter(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
            {
                // For row cell areas and cells, both the border and the back color take the grid
                // color before the element is drawn.
                if (drawParams.Element is RowCellAreaUIElement || drawParams.Element is CellUIElement)
                {
                    drawParams.AppearanceData.BorderColor = this.tableGridColorAppearance.TableGridColor;
                    drawParams.AppearanceData.BackColor = this.tableGridColorAppearance.TableGridColor;
                }
                if (drawParams.Element is EditorWithTextUIElement)
                {
                    EditorWithTextUIElement editorWithTextUIElement = (EditorWithTextUIElement)drawParams.Element;
                    if (editorWithTextUIElement.Parent is CellUIElement)
                    {
                        CellUIElement cellUIElement = (CellUIElement)editorWithTextUIElement.Parent;
                        // Cells with no selectable item are skipped. For selected cells, the back
                        // color is swapped after the background phase and the fore color after the
                        // foreground phase.
                        if (cellUIElement.SelectableItem != null)
                        {
                            switch (drawPhase)
                            {
                                case DrawPhase.AfterDrawBackColor:
                                    {
                                        if (cellUIElement.SelectableItem.IsSelected)
                                        {
                                            drawParams.AppearanceData.BackColor = this.selectionColorAppearance.SelectionBackground;
                                        }
                                        break;
                                    }
                                case DrawPhase.AfterDrawForeground:
                                    {
                                        if (cellUIElement.SelectableItem.IsSelected)
                                        {
                                            drawParams.AppearanceData.ForeColor = this.selectionColorAppearance.SelectionForeground;
                                        }
                                        break;
                                    }
                            }
                        }
                    }
                }
                // Always returns false, because this feature only changes colors and leaves the
                // painting to the stock code.
                return false;
            }
        }

        /// <summary>
        /// Shows the focused, closed combo's display text in the selection colors.
        /// </summary>
        private class FocusFeature : DrawFilterFeatureBase
        {
            private ISelectionColorsAppearance selectionColorAppearance;
            private ReadOnlyCollection<IUiElementDrawPhase> elements;

            public override ReadOnlyCollection<IUiElementDrawPhase> Elements
            {
                get
                {
                    return this.elements;
                }
            }

            public FocusFeature(IAppearance appearance)
            {
                this.selectionColorAppearance = AppearanceUtil.GetAppearance<ISelectionColorsAppearance>(this, appearance);
                IUiElementDrawPhase[] items = new IUiElementDrawPhase[]
                {
                    new UiElementDrawPhase<EditorWithTextDisplayTextUIElement>(DrawPhase.AfterDrawBackColor),
                    new UiElementDrawPhase<EditorWithTextDisplayTextUIElement>(DrawPhase.AfterDrawForeground)
                };
                this.elements = new ReadOnlyCollection<IUiElementDrawPhase>(items);
            }
            /// <summary>
            /// The control behind the element must be an UltraCombo, because the cast throws for
            /// any other control type.
            /// </summary>
            public override bool ApplyFilter(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
            {
                if (drawParams.Element is EditorWithTextDisplayTextUIElement)
                {
                    EditorWithTextDisplayTextUIElement editorWithTextDisplayTextUIElement = (EditorWithTextDisplayTextUIElement)drawParams.Element;
                    switch (drawPhase)
                    {
                        case DrawPhase.AfterDrawBackColor:
                            {
                                // The selection background is painted straight over the element's
                                // rectangle only while the combo has focus and its list is closed.
                                // The method then reports the background as handled.
                                if (editorWithTextDisplayTextUIElement.Control.Focused && !((UltraCombo)editorWithTextDisplayTextUIElement.Control).IsDroppedDown)
                                {
                                    drawParams.AppearanceData.BackColor = this.selectionColorAppearance.SelectionBackground;
                                    drawParams.DrawBackColor(ref drawParams.AppearanceData, editorWithTextDisplayTextUIElement.Rect, editorWithTextDisplayTextUIElement.Rect, true);
                                    return true;
                                }
                                break;
                            }
                        case DrawPhase.AfterDrawForeground:
                            {
                                // The foreground phase only swaps the fore color under the same
                                // condition and lets the stock code draw the text.
                                if (editorWithTextDisplayTextUIElement.Control.Focused && !((UltraCombo)editorWithTextDisplayTextUIElement.Control).IsDroppedDown)
                                {
                                    drawParams.AppearanceData.ForeColor = this.selectionColorAppearance.SelectionForeground;
                                }
                                break;
                            }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Pairs a UI element type with the creation phase in which a feature wants to see it.
        /// </summary>
        private interface IUiElementCreationPhase
        {
            Type UiElement { get; }

            CreationPhase CreationPhase { get; }
        }

        /// <summary>
        /// Pairs a UI element type with the draw phase in which a feature wants to handle it. A
        /// feature's Elements collection is built from these pairs.
        /// </summary>
        private interface IUiElementDrawPhase
        {
            Type UiElement { get; }

            DrawPhase DrawPhase { get; }
        }
    }
}
