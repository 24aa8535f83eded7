/*
 * Paints a small sample table that previews how a theme's content appearance colours a header row
 * and default, alternate, selection and highlight rows, with up, down and neutral field changes.
 * SetTheme replaces the appearance on the shared ContentPainter and repaints: a null theme gets an
 * empty appearance, and any other theme is set through the theme manager. The background and table
 * are painted only while the appearance is a ThemePreviewControlContentAppearance. With any other
 * appearance the base background is drawn and nothing else. PaintTable draws eight rows of four
 * 75×18 cells from the point (10,10).
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MarketManager.Core;
using MarketManager.Data.Fields;

using Raldator.Gdi;

namespace MarketManager.Ui.Look.Controls
{
  public class ThemePreviewControl : Control
  {
    #region Constants
    const string traceClassId = "ThemePreviewControl";
    #endregion

    #region Variables
    private int columnWidth = 75;
    private int columnHeight = 18;

    /// <summary>
    /// The "_" entries are placeholders that PaintRow replaces with the name of the row's colours.
    /// </summary>
    string[] columnNames = new string[] { "_", "Column 2", "Column 3", "Column 4" };
    /// <summary>
    /// The third entry, "52.69", sits in the column that PaintRow draws as a field change.
    /// </summary>
    string[] texts = new string[] { "_", "Text", "52.69", "" };

    ContentPainter painter = new ContentPainter(new EmptyContentAppearance());

    #endregion Variables

    #region Properties

    internal IContentAppearance ContentAppearance
    {
      get
      {
        return painter.Appearance;
      }
      set
      {
        painter.Appearance = value;
      }
    }
    #endregion Properties

    #region Methodes

    public void SetTheme(Theme theme)
    {
      try
      {
        if (theme == null)
          painter.Appearance = new EmptyContentAppearance();
        else
          MainUi.Instance.ThemeManager.AppearanceManager.SetAppearance(this, theme);

        Invalidate();
      }
      catch (Exception ex)
      {
        // Errors are logged and not rethrown, and Invalidate is skipped when the appearance could
        // not be set.
        AppUtils.Logger.Error(ex);
      }
    }

    private void PaintRow(GdiGraphics graphics, int x, int y, PainterOptions painterOptions, string[] texts, FieldChange fieldChange)
    {
      for (int i = 0; i < texts.Length; i++)
      {
        Rectangle rectangle = new Rectangle(x, y, columnWidth, columnHeight);

        string text = texts[i];
        // Any row whose first text is not empty shows its PainterColors name in the first cell, so
        // the all-blank last row stays blank.
        if (i == 0 && text != string.Empty)
        {
          text = painterOptions.Colors.ToString();
        }

        // Only the third column, index 2, gets the up, down or neutral field-change painting,
        // right aligned. The header row passes Undefined, so "Column 3" is painted the default
        // way.
        if (i == 2 && fieldChange != FieldChange.Undefined)
          painter.PaintFieldChange(graphics, text, fieldChange, rectangle, 2, 2, TextOptions.FarCenter, painterOptions);
        else
          painter.PaintDefault(graphics, text, Field.DataQuality.Normal, rectangle, 2, 2, TextOptions.CenterCenter, painterOptions);

        painter.DrawRectangle(graphics, rectangle, PainterColors.TableGrid);

        // Each cell starts 75 pixels to the right of the previous one, at x = 10, 85, 160 and 235,
        // so a row ends at x = 310.
        x += columnWidth;
      }
    }

    private void PaintTable(GdiGraphics graphics)
    {
      int x = 10;
      int y = 10;

      // Each row starts 18 pixels below the last one: the header is at y = 10 and the eighth row
      // is at y = 136, so the table ends at y = 154.
      PaintRow(graphics, x, y, new PainterOptions(PainterFont.TableHeader, PainterColors.TableHeader), columnNames, FieldChange.Undefined);
      y += columnHeight;

      PaintRow(graphics, x, y, new PainterOptions(PainterFont.Default, PainterColors.Default), texts, FieldChange.Up);
      y += columnHeight;

      PaintRow(graphics, x, y, new PainterOptions(PainterFont.Default, PainterColors.Alternate), texts, FieldChange.Down);
      y += columnHeight;

      PaintRow(graphics, x, y, new PainterOptions(PainterFont.Default, PainterColors.Default), texts, FieldChange.Neutral);
      y += columnHeight;

      PaintRow(graphics, x, y, new PainterOptions(PainterFont.Default, PainterColors.Selection), texts, FieldChange.Up);
      y += columnHeight;

      PaintRow(graphics, x, y, new PainterOptions(PainterFont.Default, PainterColors.Default), texts, FieldChange.Down);
      y += columnHeight;

      PaintRow(graphics, x, y, new PainterOptions(PainterFont.Default, PainterColors.Highlight), texts, FieldChange.Neutral);
      y += columnHeight;

      // The last row has only empty texts and Undefined, so it shows blank cells with the grid in
      // default colours.
      PaintRow(graphics, x, y, new PainterOptions(PainterFont.Default, PainterColors.Default), new string[] { "", "", "", "" }, FieldChange.Undefined);
      y += columnHeight;
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
      // The whole client area is filled with the appearance's default colour only for the preview
      // appearance. Otherwise Windows Forms paints the usual background.
      if (ContentAppearance is ThemePreviewControlContentAppearance)
        using (var graphics = new GdiGraphics(e.Graphics, false))
        {
          painter.FillRectangle(graphics, ClientRectangle, PainterColors.Default);
        }
      else
        base.OnPaintBackground(e);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      if (ContentAppearance is ThemePreviewControlContentAppearance)
        using (var graphics = new GdiGraphics(e.Graphics, false))
        {
          PaintTable(graphics);

          Rectangle rectangle = ClientRectangle;
          // Shrinking by one pixel keeps the right and bottom edges of the border inside the
          // client area.
          rectangle.Width -= 1;
          rectangle.Height -= 1;

          //draw a border around the entire this content                
          painter.DrawRectangle(graphics, rectangle, PainterColors.Border);
        }
    }
    #endregion Methodes
  }
}
