/*
 * Control properties for a matrix described by row and column header text lists and a Symmetric
 * flag.
 */
using System;
using System.Collections.Generic;

namespace MarketManager.Ui.Matrix
{
    /// <summary>
    /// Interface for SymmetricMatrixProperties
    /// </summary>
    public interface ISymmetricMatrixProperties : IControlProperties
    {
        #region Properties

        List<String> RowHeader
        {
            get;
            set;
        }

        List<String> ColumnHeader
        {
            get;
            set;
        }

        Boolean Symmetric
        {
            get;
            set;
        }

        #endregion Properties
    }
}
