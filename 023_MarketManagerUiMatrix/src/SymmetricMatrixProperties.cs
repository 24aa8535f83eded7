using System;
using System.Collections.Generic;
using MarketManager.Ui.Look;
using MarketManager.Ui.Style;

namespace MarketManager.Ui.Matrix
{
    /// <summary>
    /// Persisted settings of a matrix whose rows and columns are instruments (correlation and
    /// cross-rate matrix): the instruments of the row and column headers, whether the matrix is
    /// kept symmetric, and the window settings of the table.
    /// </summary>
    [Serializable]
    public class SymmetricMatrixProperties<TContent, TConfig, TStyle> : SerializablePropertiesWithStyle<TContent, TConfig, TStyle>, ISymmetricMatrixProperties
        where TContent : IContentAppearance
        where TConfig : IConfigAppearance
        where TStyle : class, IStyle, new()
    {
        private List<String> rowHeader = new List<String>();
        private List<String> columnHeader = new List<String>();
        private Boolean symmetric;
        private ControlProperties controlProperties = new ControlProperties();

        public List<String> RowHeader
        {
            get { return rowHeader; }
            set { rowHeader = value; }
        }

        public List<String> ColumnHeader
        {
            get { return columnHeader; }
            set { columnHeader = value; }
        }

        public Boolean Symmetric
        {
            get { return symmetric; }
            set { symmetric = value; }
        }

        public ControlProperties ControlProperties
        {
            get { return controlProperties; }
            set { controlProperties = value; }
        }
    }
}
