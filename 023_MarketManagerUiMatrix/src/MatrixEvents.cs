using System;

namespace MarketManager.Ui.Matrix
{
    /// <summary>
    /// Despite the Flags attribute, only values 0 to 2 are separate bits; 3 to 7 overlap, so
    /// members from 3 on must be compared for equality, not tested as bits.
    /// </summary>
    [Flags()]
    public enum MatrixEvents
    {
        None = 0,
        /// <summary>
        /// If the width of one column should be changed to a different value
        /// </summary>
        ColumnWidthChangeEvent = 1,
        /// <summary>
        /// When the Colmn is REALLY moved and inserted on the new position
        /// All controls have to update their column infos that the movement works fine
        /// </summary>
        ColumnMoveEvent = 2,
        BeforeColumnMoveEvent = 3,
        BeforeRowsMoveEvent = 4,
        RowsMoveEvent = 5,
        BeforeCellsMoveEvent = 6,
        CellsMoveEvent = 7
   }
}
