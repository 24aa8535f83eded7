/*
 * Loads a series from a CSV file, turning each line into one data point. The first field is the
 * time stamp, and the remaining fields are matched to the series' value mapping, either by header
 * name or, without a header, by mapping order. All additions happen inside one
 * BeginUpdate/EndUpdate pair. Any failure is logged and reported as false rather than thrown.
 */
using System;
using System.Collections.Generic;

using System.IO;
using System.Globalization;
using MarketManager.Core;

namespace Raldator.Common.Data.Util.IO
{
	public class CsvReader : CsvBase
	{
		public CsvReader() : base()
		{
		}
		
		public bool Read(IDataSeries dataSeries, string filename)
		{
			bool success = false;
			try
			{
				dataSeries.BeginUpdate();

				using (StreamReader reader = new StreamReader(filename, this.encoding))
				{
					string[] lineSplit = new string[] { this.separator };

					List<DataValue> dataValues = new List<DataValue>();
					
					if (this.hasHeader)
					{
						// The first header field belongs to the time stamp column, so names are
						// read from index 1, and the whole list is added to the series' value
						// mapping.
						string[] headerSplit = reader.ReadLine().Split(lineSplit, StringSplitOptions.None);
						List<string> dataValueNames = new List<string>(Enum.GetNames(typeof(DataValue)));
						
						for (int i = 1; i < headerSplit.Length; i++)
						{
							string value = headerSplit[i];

							if (dataValueNames.Contains(value))
							{
								dataValues.Add((DataValue)Enum.Parse(typeof(DataValue), value, true));
							}
							else
							{
								throw new ApplicationException("Unknown value '" + value + "' in header.");
							}
						}
						dataSeries.InnerValueMapping.Add(dataValues.ToArray());
					}
					else
					{
						// Without a header the columns follow the series' value mapping.
						foreach (DataValue dataValue in dataSeries.InnerValueMapping.DataValues)
						{
							dataValues.Add(dataValue);
						}
					}
					
					string line = null;
					
					while ((line = reader.ReadLine()) != null)
					{
						if ((this.ignoreString != null) && line.StartsWith(this.ignoreString))
						{
							continue;
						}
						string[] lineSplit2 = line.Split(lineSplit, StringSplitOptions.None);
						
						DateTime timeStamp = DateTime.ParseExact(lineSplit2[0], this.dateTimeFormatString, this.DateTimeFormatInfo);
						ulong volume = 0;
						List<double> dataPointValues = new List<double>();
						
						foreach (DataValue dataValue in dataSeries.InnerValueMapping.DataValues)
						{
							// Columns are located by position in dataValues, plus one for the time
							// stamp column; with the header ;Open;Close;Volume, Close is read from
							// field 2.
							int index = dataValues.IndexOf(dataValue) + 1;

							// The volume goes into the separate volume argument, not into the
							// values array, so the array holds only the other mapped values, in
							// mapping order.
							if (dataValue == DataValue.Volume)
							{
								volume = ulong.Parse(lineSplit2[index], NumberStyles.Number, this.NumberFormatInfo);
							}
							else
							{
								dataPointValues.Add(double.Parse(lineSplit2[index], NumberStyles.Number, this.NumberFormatInfo));
							}
						}

						dataSeries.Add(timeStamp, dataPointValues.ToArray(), volume);
					}
				}
				success = true;
			}
			catch (Exception ex)
			{
				AppUtils.Logger.Info(ex.Message);
			}
			finally
			{
				// This runs even after a failure, so the update counter stays balanced; rows added
				// before the error remain in the series.
				dataSeries.EndUpdate();
			}

			return success;
		}
	}
}
