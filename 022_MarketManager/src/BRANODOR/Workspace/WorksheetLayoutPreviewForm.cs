/*
 * Shows saved window layouts as scaled thumbnails, drawing each window as a button inside one
 * panel per layout. Callers add one bounds list and file name per layout, then call BuildPreview
 * to place the thumbnails three to a row and size the form around them. Clicking any window button
 * highlights its whole layout and exposes that layout's file name through SelectedLayoutFileName.
 * Deleting removes the layout file and a companion file, drops the layout's entries from both
 * lists and rebuilds the preview.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MarketManager.Core;


namespace BRANODOR.Workspace
{
  public partial class WorksheetLayoutPreviewForm : System.Windows.Forms.Form
  {
    private Panel p = new Panel();
    /// <summary>
    /// Parallel to previewFileNames: index i in both lists belongs to the same layout, so entries
    /// must be added and removed together.
    /// </summary>
    ArrayList previewControlBounds = new ArrayList();
    ArrayList previewFileNames = new ArrayList();

    private Color selectedBackColor = Color.FromArgb(255, 128, 00);
    private Color unselectedBackColor = Color.Lavender;

    public WorksheetLayoutPreviewForm()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      // The texts loaded from the designer resources serve as translation keys.
      this.Text = AppUtils.Translations[this.Text];
      B_OK.Text = AppUtils.Translations[B_OK.Text];
      B_CANCEL.Text = AppUtils.Translations[B_CANCEL.Text];
      B_DELETE.Text = AppUtils.Translations[B_DELETE.Text];
    }

    /// <summary>
    /// Starts empty and is set only when a clicked button's panel carries a string Tag.
    /// </summary>
    string selectedLayoutFileName = "";
    public string SelectedLayoutFileName
    {
      get
      {
        return selectedLayoutFileName;
      }
    }

    /// <summary>
    /// boundsList must hold only Rectangle items, because BuildPreview casts each element to
    /// Rectangle.
    /// </summary>
    public void AddPreviewControlBounds(ArrayList boundsList, string layoutFileName)
    {
      previewControlBounds.Add(boundsList);
      previewFileNames.Add(layoutFileName);
    }

    public void BuildPreview()
    {

      // x and y are the next thumbnail's top-left corner; col is the number of thumbnails per row.
      int x = 2;
      int y = 2;
      int col = 3;
      int counter = 0;
      this.Width = 0;

      int previewWidth = 100;
      int previewHeight = 100;

      PREVIEW_PANEL.Controls.Clear();
      // The setting only fixes the starting panel width used for zoom; each panel is later shrunk
      // to its scaled buttons.
      if (AppUtils.Settings["LAYOUT_PREVIEW_SIZE"] != null)
      {
        previewWidth = Convert.ToInt32(AppUtils.Settings["LAYOUT_PREVIEW_SIZE"]);
        previewHeight = previewWidth;
      }
      int absoluteWidth = 0;
      // The smallest top edge across all layouts is subtracted from every window, so tops of 120
      // and 300 become 0 and 180 before scaling.
      int minY = 999999;

      foreach (ArrayList boundList in previewControlBounds)
      {
        foreach (Rectangle rectangle in boundList)
        {
          minY = Math.Min(rectangle.Y, minY);
          absoluteWidth = Math.Max(rectangle.X + rectangle.Width, absoluteWidth);
        }
      }

      foreach (ArrayList boundList in previewControlBounds)
      {
        Panel previewPanel = new Panel();
        previewPanel.Tag = previewFileNames[counter];
        previewPanel.Text = "";
        previewPanel.BorderStyle = BorderStyle.FixedSingle;
        previewPanel.Height = previewHeight;
        previewPanel.Width = previewWidth;

        // Integer ratio of the widest right edge to the preview width, shared by every layout. For
        // example, 1600 / 100 gives 16, so a 400-pixel window becomes 25 pixels. It is
        // never below 1, so narrower layouts are drawn unscaled.
        int zoom = Math.Max(1, absoluteWidth / previewPanel.Width);

        int maxXUsed = 0;
        int maxYUsed = 0;
        foreach (Rectangle rectangle in boundList)
        {
          Button pButton = new Button();
          pButton.FlatStyle = FlatStyle.Standard;
          pButton.Text = "";
          pButton.BackColor = unselectedBackColor;
          pButton.Tag = previewPanel;
          pButton.Bounds = new Rectangle(rectangle.X / zoom, (rectangle.Y - minY) / zoom, rectangle.Width / zoom, rectangle.Height / zoom);
          previewPanel.Controls.Add(pButton);

          maxXUsed = Math.Max(pButton.Bounds.X + pButton.Bounds.Width, maxXUsed);
          maxYUsed = Math.Max(pButton.Bounds.Y + pButton.Bounds.Height, maxYUsed);

          pButton.Click += new System.EventHandler(this.singleWindowButton_Click);
        }

        // For example, a right edge of 1600 at zoom 16 gives a panel width of 100.
        previewPanel.Width = maxXUsed;
        previewPanel.Height = maxYUsed; ;

        previewPanel.Location = new Point(x, y);
        PREVIEW_PANEL.Controls.Add(previewPanel);
        x = x + previewPanel.Width + 4;


        counter++;
        // After every third thumbnail, x returns to the left margin and y moves down by that
        // panel's height plus 2.
        if (counter % col == 0)
        {
          x = 2;
          y += previewPanel.Height;
          y += 2;
        }
      }

      // The form is sized to the outermost thumbnail edges, with room added for the button panel.
      int maxX = 0;
      int maxY = 0;
      foreach (Control pc in PREVIEW_PANEL.Controls)
      {
        maxX = Math.Max(maxX, pc.Bounds.Right);
        maxY = Math.Max(maxY, pc.Bounds.Bottom);
      }
      this.Height = maxY + P_BUTTONS.Height + 40;
      this.Width = maxX + 6;
    }

    private void singleWindowButton_Click(object sender, EventArgs e)
    {
      if (sender is Button)
      {
        Button b1 = sender as Button;

        if (b1.Tag != null && b1.Tag is Panel)
        {
          // Every button is reset first, so only one layout stays highlighted.
          ResetSelectedPanelsBackground();
          B_OK.Enabled = true;

          Panel previewPanel = b1.Tag as Panel;

          if (previewPanel.Tag != null && previewPanel.Tag is string)
          {
            selectedLayoutFileName = previewPanel.Tag as string;
            B_DELETE.Enabled = true;
            // The title is replaced with untranslated text plus the file name.
            this.Text = "LAYOUT GALERIE (" + selectedLayoutFileName + ")";
          }

          foreach (Control c in previewPanel.Controls)
          {
            c.BackColor = selectedBackColor;
          }
        }
      }
    }
    private void ResetSelectedPanelsBackground()
    {
      foreach (Control c in PREVIEW_PANEL.Controls)
      {
        foreach (Control c1 in c.Controls)
        {
          c1.BackColor = unselectedBackColor;
        }
      }

    }

    private void B_DELETE_Click(object sender, EventArgs e)
    {
      if (selectedLayoutFileName != null)
      {
        try
        {
          // If a deletion throws, the list removal is skipped and the exception is only logged,
          // but BuildPreview still runs.
          System.IO.File.Delete(selectedLayoutFileName);
          string ext = selectedLayoutFileName + "_WLP";
          System.IO.File.Delete(ext);

          // Finds the first matching name; index stays -1 when there is no match.
          int index = -1;
          int position = 0;
          foreach (string s1 in this.previewFileNames)
          {
            if (s1.Equals(selectedLayoutFileName))
            {
              index = position;
              break;
            }
            position++;
          }

          if (index > -1)
          {
            this.previewControlBounds.RemoveAt(index);
            this.previewFileNames.RemoveAt(index);
          }
        }
        catch (Exception ex1)
        {
          AppUtils.Logger.Info(ex1);
        }
        // selectedLayoutFileName is not cleared here, so it still names the deleted file.
        BuildPreview();


      }
    }

    /// <summary>
    /// B_OK has DialogResult.OK, so a modal form closes with OK without any code here.
    /// </summary>
    private void B_OK_Click(object sender, EventArgs e)
    {

    }

  }
}
