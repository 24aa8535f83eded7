/*
 * Draws a grid cell's integer status value as a short coloured text label in place of the grid's
 * own rendering. The background and foreground paint overrides both set handled to true and pass
 * to one shared painter, so the grid skips its default drawing for that layer. The painter casts
 * the integer to RequestStatusType and picks a fixed label and brush for each listed status. Any
 * other value gets a black "Other error" label.
 */
using System.Drawing;
using MarketManager.Data.Contribution.Core;
using Xceed.Grid;
using Xceed.Grid.Viewers;

namespace MarketManager.Data.Contribution.Controls
{
  internal class DetailedStateCellViewer : CellViewerManager
  {
    /// <summary>
    /// Reporting the background as handled stops the grid from drawing its own background for this
    /// cell, so only the status label is drawn here.
    /// </summary>
    protected override void PaintCellBackground(Cell cell, GridPaintEventArgs e, ref bool handled)
    {
      handled = true;
      PaintCell(cell, e.Graphics);
    }

    /// <summary>
    /// The foreground is handled the same way, so the grid never draws the raw integer. The label
    /// is drawn by PaintCell instead.
    /// </summary>
    protected override void PaintCellForeground(Cell cell, GridPaintEventArgs e, ref bool handled)
    {
      handled = true;
      PaintCell(cell, e.Graphics);
    }

    /// <summary>
    /// Draws nothing unless the value is a boxed int. A null, a string or a long leaves the cell
    /// blank, because the callers have already set handled.
    /// </summary>
    private void PaintCell(Cell cell, Graphics graphics)
    {
      if( cell.Value != null && cell.Value is int value )
      {
        // Any int can be cast to the enum. A number with no matching case, such as one the enum
        // does not name, falls through to the default branch.
        switch((RequestStatusType)value)
        {
          // The brushes follow one scheme. Red marks permission, parameter, service and error
          // states. Orange marks NoUpdate, ThrottleWarning, Initialising, InitialStopped and
          // Requested. Blue marks UserStop and ConfigHalt. Dark green is used only for Ok, and
          // black for Unknown and unmatched values.
          case RequestStatusType.NotPermissionedExchange:
          {
            graphics.DrawString("Exchange permission", cell.Font, Brushes.Red, cell.DisplayRectangle);
          }
          break;
          
          case RequestStatusType.NotPermissionedSecType:
          {
            graphics.DrawString("Sectype permission", cell.Font, Brushes.Red, cell.DisplayRectangle);
          }
          break;
          
          case RequestStatusType.NotPermissionedSymbol:
          {
            graphics.DrawString("Symbol permission", cell.Font, Brushes.Red, cell.DisplayRectangle);
          }
          break;
          
          case RequestStatusType.InvalidParameters:
          {
            graphics.DrawString("Invalid parameters", cell.Font, Brushes.Red, cell.DisplayRectangle);
          }
          break;
          
          case RequestStatusType.InvalidRequest:
          {
            graphics.DrawString("Invalid request", cell.Font, Brushes.Red, cell.DisplayRectangle);
          }
          break;
          
          case RequestStatusType.NoPermission:
          {
            graphics.DrawString("Permission", cell.Font, Brushes.Red, cell.DisplayRectangle);
          }
          break;
          
          case RequestStatusType.Ok:
          {
            graphics.DrawString("Ok", cell.Font, Brushes.DarkGreen, cell.DisplayRectangle);
          }
          break;
          
          case RequestStatusType.NotDefined:
          {
            graphics.DrawString("Not defined", cell.Font, Brushes.Red, cell.DisplayRectangle);
          }
          break;
          
          case RequestStatusType.ServiceOutage:
          {
            graphics.DrawString("Service outage", cell.Font, Brushes.Red, cell.DisplayRectangle);
          }
          break;
          
          case RequestStatusType.ServiceNotAvaiable:
          {
            graphics.DrawString("Service unavailable", cell.Font, Brushes.Red, cell.DisplayRectangle);
          }
          break;
          
          case RequestStatusType.NoUpdate:
          {
            graphics.DrawString("No update", cell.Font, Brushes.Orange, cell.DisplayRectangle);
          }
          break;
          
          case RequestStatusType.Unknown:
          {
            graphics.DrawString("Unknown", cell.Font, Brushes.Black, cell.DisplayRectangle);
          }
          break;
          
          case RequestStatusType.ThrottleExceeded:
          {
            graphics.DrawString("Throttle exceeded", cell.Font, Brushes.Red, cell.DisplayRectangle);
          }
          break;
          
          case RequestStatusType.ThrottleWarning:
          {
            graphics.DrawString("Throttle warning", cell.Font, Brushes.Orange, cell.DisplayRectangle);
          }
          break;
          
          case RequestStatusType.UserStop:
          {
            graphics.DrawString("User stop", cell.Font, Brushes.Blue, cell.DisplayRectangle);
          }
          break;
          
          case RequestStatusType.ConfigHalt:
          {
            graphics.DrawString("Config halt", cell.Font, Brushes.Blue, cell.DisplayRectangle);
          }
          break;
          
          case RequestStatusType.Initialising:
          {
            graphics.DrawString("Initialising", cell.Font, Brushes.Orange, cell.DisplayRectangle);
          }
          break;
          
          case RequestStatusType.InitialStopped:
          {
            graphics.DrawString("Initial stopped", cell.Font, Brushes.Orange, cell.DisplayRectangle);
          }
          break;
          
          case RequestStatusType.StoppedDueProcessingError:
          {
            graphics.DrawString("Processing error", cell.Font, Brushes.Red, cell.DisplayRectangle);
          }
          break;
          
          case RequestStatusType.Requested:
          {
            graphics.DrawString("Requested", cell.Font, Brushes.Orange, cell.DisplayRectangle);
          }
          break;
          
          case RequestStatusType.NoServicePermission:
          {
            // Drawing into a layout rectangle wraps this long label onto further lines inside the
            // cell's bounds. Text that still does not fit in a narrow or short cell is clipped.
            graphics.DrawString("Contribution service not permissioned", cell.Font, Brushes.Red, cell.DisplayRectangle);
          }
          break;
          
          // Unmatched values are drawn in black, the same as Unknown, so they do not look like the
          // red errors named above.
          default:
          {
            graphics.DrawString("Other error", cell.Font, Brushes.Black, cell.DisplayRectangle);
          }
          break;
        }
      }
    }
  }
}
