/*
 * Contract for a table control. It exposes value and header columns and rows, and painting by row,
 * cell, column or whole control, with SuspendPaint paired with ResumePaint. It also covers layout
 * recalculation calls, fitted cell size measurement, the painter collection and the parent
 * container.
 */
using System;
using System.Drawing;

using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix
{
    public interface ITableControl
    {
        Columns Columns { get;}

        Rows Rows { get; }

        Columns HeaderColumns { get;}

        Rows HeaderRows { get; }

        
        void SuspendPaint();

        void ResumePaint();

        void ResumePaint(bool forcePaint);

        void PaintRow(Row row);

        void PaintCell(MatrixCell cell);

        void PaintColumn(Column column);

        void PaintWholeControl();

        void CheckTableSize();

        void InitOffsetPoint();

        void InitVisibleRange();

        TableContainer ParentContainer { get; }

        Size GetFittedSize(MatrixCell cell);
        Size GetFittedSize(MatrixCell cell, String text);

        Painters PainterCollection {get;}
    }
}
