/*
 * Holds the fixed strings that tie the Convensys input sheet together. They cover cell addresses
 * for labels and entered values, the letters used as period and sort codes, the formula prefixes
 * written into cells, and the option keys for the favourites list with their default values.
 * ConvensysInputData reads the yearly period codes to decide the column layout. It also uses the
 * single-field formula prefix to turn field formulas back into plain text.
 */
using System;
using System.Collections.Generic;

namespace Galsato.DataAnalyticsXL.UI.Convensys
{
    public static class ConvensysExcelConstants
    {
        public const String CELL_FIELD_ID_LBL   = "A1";
        public const String CELL_FIELD_NAME_LBL = "A2";
        public const String CELL_START_DATE_LBL = "G1";
        public const String CELL_END_DATE_LBL   = "G2";        
        public const String CELL_PERIOD_LBL     = "J1";        
        public const String CELL_SORT_LBL       = "J2";

        /// <summary>
        /// The dollar signs make this an absolute A1 reference, so it still points at B1 when a
        /// formula containing it is copied to other cells; the name cell B2 has no such anchoring.
        /// </summary>
        public const String CELL_FIELD_ID       = "$B$1";
        public const String CELL_FIELD_NAME     = "B2";

        public const String CELL_AKTIE_LBL      = "A5";
        public const String CELL_ISIN_LBL       = "B5";
        public const String CELL_SYMBOL_LBL     = "C5";     
        public const String CELL_PX_LAST_LBL    = "D5";
        public const String CELL_YEARS_LBL      = "E5";
                        
        public const String COL_ISIN = "B";

        public const String TEXT_QUARTAL1 = "Q1";
        public const String TEXT_QUARTAL2 = "Q2";
        public const String TEXT_QUARTAL3 = "Q3";

        /// <summary>
        /// IsYear counts both "Y" and "YRN" as yearly, so either gives one result column per year;
        /// any other code, such as "Q", gives three.
        /// </summary>
        public const String SHORTCUT_PERIOD_YEAR             = "Y";
        public const String SHORTCUT_PERIOD_QUARTAL          = "Q";
        public const String SHORTCUT_PERIOD_SHORTFISCALYEAR  = "YRN";

        public const String SHORTCUT_SIMPLE_VALUE            = "S";

        /// <summary>
        /// ConvensysInputData.IsChronological compares the sort against the literal "C" rather than
        /// this constant, so the two must stay equal.
        /// </summary>
        public const String SHORTCUT_SORT_CHRONOLOGICAL      = "C";
        public const String SHORTCUT_SORT_REVERSE_CHRONOLOGICAL = "R";

        //Convensys FunctionNames
        public const String FUNCTION_NAME_HISTORY     = "=galsatoConvHistory(";
        /// <summary>
        /// Prefixes ending in "(" expect arguments and a closing parenthesis to be appended.
        /// ToString strips this one together with every ")" to show only the argument.
        /// </summary>
        public const String FUNCTION_NAME_FIELD       = "=galsatoConv(";
        public const String FUNCTION_NAME_DATE_FROM   = "=galsatoConvSD";
        public const String FUNCTION_NAME_DATE_TO     = "=galsatoConvED";
        public const String FUNCTION_NAME_PERIOD      = "=galsatoConvPeriod";
        public const String FUNCTION_NAME_SORT        = "=galsatoConvSort";
        public const String FUNCTION_NAME_SYMBOL      = "=galsatoSymbol";
        public const String FUNCTION_NAME_HFIELD      = "=galsatoConvField(";
        public const String FUNCTION_NAME_HFIELDNAME  = "=galsatoConvFieldname(";

        //Favoriten der Convensys  
        public static readonly List<string> CONVENSYS_CP = new List<string>(){CP_INSERT_NAME, CP_INSERT_ISIN, 
            CP_INSERT_LAST_PRICE, CP_CLEAR_ROW, CP_SHORTFORUMLA };

        public const String CP_INSERT_ISIN      = "CONV_INSERTISIN"; 
        public const String CP_INSERT_NAME      = "CONV_INSERTNAME";
        public const String CP_INSERT_LAST_PRICE= "CONV_INSERTLASTPRICE"; 
        public const String CP_CLEAR_ROW        = "CONV_CLEARROW";
        public const String CP_SHORTFORUMLA     = "CONV_SHORTFORMULA";

        /// <summary>
        /// Every option key in the favourites list has the default "0".
        /// </summary>
        public const String DEFAULT_INSERT_ISIN      = "0";
        public const String DEFAULT_INSERT_NAME      = "0";
        public const String DEFAULT_INSERT_LAST_PRICE= "0";
        public const String DEFAULT_CLEAR_ROW        = "0";
        public const String DEFAULT_SHORT_FORMULA    = "0";

    }
}
