/*
 * Saves a series to a CSV file in the layout CsvReader expects: a time stamp column followed by
 * one column per entry of the series' value mapping, with an optional header naming each value. An
 * existing file is overwritten. Errors are logged and give false.
 */
using System;
using System.Collections.Generic;

using System.IO;
using System.Globalization;

namespace Raldator.Common.Data.Util.IO
{
	public class CsvWriter : CsvBase
	{
		public CsvWriter() : base()
		{ }

		public bool Write(IDataSeries dataSeries, string filename, int pointsToIgnore)
		{
			try
			{
				// Creates a missing directory. A bare file name yields an empty directory path,
				// and no directory is then created.
				string directory = Path.GetDirectoryName(filename);

				if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
				{
					Directory.CreateDirectory(directory);
				}

				using (StreamWriter writer = new StreamWriter(filename, false, this.encoding))
				{
					List<DataValue> dataValues = new List<DataValue>();

					foreach (KeyValuePair<DataValue, int> pair in dataSeries.InnerValueMapping)
					{
						dataValues.Add(pair.Key);
					}

					if (hasHeader)
					{
						List<string> header = new List<string>();
						// This empty first header field sits above the time stamp column.
						header.Add("");

						foreach (DataValue dataValue in dataValues)
						{
							header.Add(Enum.GetName(typeof(DataValue), dataValue));
						}
						writer.WriteLine(string.Join(this.separator, header.ToArray()));
					}

					List<int> orderedIndices = new List<int>();

					foreach (KeyValuePair<DataValue, int> pair in dataSeries.InnerValueMapping)
					{
						orderedIndices.Add(pair.Value);
					}

					foreach (IDataPoint dataPoint in dataSeries)
					{
						// pointsToIgnore counts down over the first points in enumeration order;
						// with 3, the first three points are not written.
						if (pointsToIgnore > 0)
						{
							--pointsToIgnore;
							continue;
						}
						List<string> lineFields = new List<string>();

						lineFields.Add(dataPoint.TimeStamp.ToString(this.dateTimeFormatString, this.DateTimeFormatInfo));

						foreach (int index in orderedIndices)
						{
							// Volume columns take the point's separate Volume property, while
							// other columns read the point's value at the mapped index.
							if (dataSeries.InnerValueMapping[index] == DataValue.Volume)
							{
								lineFields.Add(dataPoint.Volume.ToString(this.NumberFormatInfo));
							}
							else
							{
								lineFields.Add(dataPoint[index].ToString(this.NumberFormatInfo));
							}
						}
						writer.WriteLine(string.Join(this.separator, lineFields.ToArray()));
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				MarketManager.Core.AppUtils.Logger.Info(ex.Message);
				return false;
			}
		}

		public bool Write(IDataSeries dataSeries, string filename)
		{
			// Writes every point, skipping none.
			return Write(dataSeries, filename, 0);
		}
	}
}
