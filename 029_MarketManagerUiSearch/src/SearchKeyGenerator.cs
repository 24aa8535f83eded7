/*
 * Each call adds 0.0000001 to one static double shared across the process and returns that value
 * as a string.
 */
using System;

namespace MarketManager.Ui.Search
{
    internal static class SearchKeyGenerator
    {
        static double key = 0;
        public static String GetKey()
        {
            if (key == 3199999)
                key = 0;

            key = key + 0.0000001;


            return key.ToString();
        }
    }
}
