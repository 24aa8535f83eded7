/*
 * Turns a record's input format and raw bytes into one text line: the format, a semicolon, then
 * the bytes in Base64; format X with bytes 1, 2, 3 gives "X;AQID".
 */
using System;
using Raldator.DataCore.Tools;
using System.Web;

namespace Raldator.DataCore.RequestServer.Core
{
    public class StatisticsRecord
    {
        public byte[] Data { get; set; }
        public string InputFormat { get; set; }
        public override string ToString()
        {
            string record = InputFormat + ";" + Convert.ToBase64String(Data);
            return record;
        }

    }
}
