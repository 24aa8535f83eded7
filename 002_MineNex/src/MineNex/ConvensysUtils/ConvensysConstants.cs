/*
 * Shared string keys; KEY_CONVENSYS prefixes every value string that ConvensysHelper builds.
 */
using System;

namespace MineNex.ConvensysUtils
{
    public class ConvensysConstants
    {
        public const String KEY_COMPANYPROFILE = "CB";
        public const String KEY_KENNZAHLEN = "CK";

        public const String KEY_CONVENSYS = "CONVENSYS_";
    }
}
