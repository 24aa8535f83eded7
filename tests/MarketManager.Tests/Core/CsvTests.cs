/*
 * Writes a series of close values and volumes to CSV and reads it back. With a header, the writer
 * uses German number and date formats and ";" as the separator. The reader then rebuilds the value
 * mapping from the file and raises Changed once for the whole read. Without a header, and with the
 * file written to a bare file name, the reader relies on a value mapping given before reading.
 */
using System;
using System.IO;
using Raldator.Common.Data;
using Raldator.Common.Data.Util.IO;
using Xunit;

namespace MarketManager.Tests.Core
{
    public class CsvTests
    {
        [Fact]
        public void WrittenSeriesIsReadBackWithItsHeaderValuesAndVolumes()
        {
            DataSeries series = new DataSeries();
            // Close and Volume are mapped, and each Add passes the close value and the volume
            // separately.
            series.InnerValueMapping.Add(new[] { DataValue.Close, DataValue.Volume });
            series.Add(new DateTime(2026, 3, 2, 17, 30, 0), new[] { 101.25 }, 1200);
            series.Add(new DateTime(2026, 3, 3, 17, 30, 0), new[] { 99.5 }, 800);
            // The file's folder is new and is never created here, so Write must create it.
            string file = Path.Combine(Path.GetTempPath(), "csv-" + Guid.NewGuid().ToString("N"), "series.csv");

            CsvWriter writer = new CsvWriter();
            writer.HasHeader = true;
            Assert.True(writer.Write(series, file));
            // German formats and ";" as the separator; the header's first cell is the time stamp's.
            Assert.Equal(new[] { ";Close;Volume", "02.03.2026 17:30:00;101,25;1200", "03.03.2026 17:30:00;99,5;800" }, File.ReadAllLines(file));

            DataSeries read = new DataSeries();
            int changes = 0;
            read.Changed += (sender, e) => changes++;
            CsvReader reader = new CsvReader();
            reader.HasHeader = true;
            Assert.True(reader.Read(read, file));

            Assert.Equal(2, read.Count);
            // Only one Changed event is raised for two rows, so the reader does not notify per
            // row.
            Assert.Equal(1, changes);
            Assert.Equal(new DateTime(2026, 3, 3, 17, 30, 0), read[1].TimeStamp);
            // The value is indexed through the mapping that the read filled in, since read had
            // none before.
            Assert.Equal(99.5, read[1][read.InnerValueMapping[DataValue.Close]]);
            Assert.Equal(800UL, read[1].Volume);
        }

        [Fact]
        public void SeriesWrittenWithoutHeaderToABareFileNameIsReadBackByItsValueMapping()
        {
            DataSeries series = new DataSeries();
            series.InnerValueMapping.Add(new[] { DataValue.Close, DataValue.Volume });
            series.Add(new DateTime(2026, 3, 2, 17, 30, 0), new[] { 101.25 }, 1200);
            // A bare name resolves against the current directory, hence the delete in finally.
            string file = "csv-" + Guid.NewGuid().ToString("N") + ".csv";
            try
            {
                Assert.True(new CsvWriter().Write(series, file));

                DataSeries read = new DataSeries();
                // Without a header, the mapping must be given before reading so that the columns
                // can be assigned.
                read.InnerValueMapping.Add(new[] { DataValue.Close, DataValue.Volume });
                Assert.True(new CsvReader().Read(read, file));
                Assert.Equal(101.25, read[0][read.InnerValueMapping[DataValue.Close]]);
                Assert.Equal(1200UL, read[0].Volume);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
