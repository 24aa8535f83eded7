/*
 * Describes one change to a data series: the action kind, the index of the affected point, the
 * point itself and, optionally, its values. All fields are set once in the constructor and exposed
 * read-only.
 */
using System.Collections.Generic;

namespace Raldator.Common.Data
{
    public class DataSeriesAction : DataAction
    {
        private int dataPointIndex;
        private IDataPoint dataPoint;
        private List<DataValue> dataValues = null;

        public DataSeriesAction(DataActionType dataActionType, int dataPointIndex, IDataPoint dataPoint, List<DataValue> dataValues)
            : base(dataActionType)
        {
            this.dataPointIndex = dataPointIndex;
            this.dataPoint = dataPoint;
            this.dataValues = dataValues;
        }

        public DataSeriesAction(DataActionType dataActionType, int dataPointIndex, IDataPoint dataPoint)
            : this(dataActionType, dataPointIndex, dataPoint, null) { }

        public int DataPointIndex
        {
            get { return dataPointIndex; }
        }

        public IDataPoint DataPoint
        {
            get { return dataPoint; }
        }

        /// <summary>
        /// This is null when the object is built with the three-argument constructor. The list
        /// passed in is stored as given.
        /// </summary>
        public List<DataValue> DataValues
        {
            get { return dataValues; }
        }
    }
}
