/*
 * Defines the Excel worksheet functions of an XLL add-in module and registers them with Excel.
 * Excel calls the static methods of the nested XLLContainer class. The history, intraday, index,
 * yield and chain functions only return a text, either a caller-supplied functionText or the
 * function name with its key argument. The Convensys functions first check the permission flag and
 * then check field ids against the definitions held by ConvensysHelper. galsatoPutRecord checks
 * the field and value ranges it is given and sends a QuoteRecord to the contribution store. The
 * constructor builds the function and parameter descriptors, reads a registry flag and hooks
 * OnBeforeFunctionAdd, which blocks registration of the put functions when contribution is off.
 */
using System;
using System.ComponentModel;
using ObroVik.MSO;
using System.IO;
using System.Runtime.InteropServices;
using Infragistics.Win;
using System.Reflection;
using MarketManager.Data.Contribution;
using ObroVik.XL;
using Microsoft.Office.Interop;
using MarketManager.Ui.Addin.Helpers;
using Galsato.DataAnalyticsXL.UI;
using Galsato.DataAnalyticsXL.UI.Interfaces;
using Galsato.DataAnalyticsXL.UI.Registry;
using System.Windows.Forms;
using System.Diagnostics;
using Excel = Microsoft.Office.Interop.Excel;
using MarketManager.Ui.Addin.Resources;
using MarketManager.Data.Contribution.Quotes;
using MarketManager.Data.Contribution.Interfaces;

namespace MarketManager.Ui.Addin
{
    /// <summary>
    /// COM-visible module class. The static Register/Unregister methods below run during COM
    /// registration, and the XLLContainer methods are the functions Excel actually calls.
    /// </summary>
    [ComVisible(true)]
    public class UDFFunctions : ADXXLLModule
    {
        /// <summary>
        /// Descriptor components that describe each worksheet function and its parameters to Excel.
        /// All of them are created, linked to a function name and given their resource text in
        /// InitializeComponent, which is the place to look up which function a numbered descriptor
        /// belongs to.
        /// </summary>
        private ADXExcelFunctionDescriptor adxExcelFunctionDescriptor1;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor4;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor5;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor6;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor7;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor8;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor9;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor10;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor11;
        private ADXExcelParameterDescriptor galsatoHistory2AdvancedOptions;
        private ADXExcelFunctionDescriptor galsatoIndexComposition;
        private ADXExcelParameterDescriptor galsatoIndexCompositionInstrument;
        private ADXExcelParameterDescriptor galsatoIndexCompositionTragetCell;
        private ADXExcelFunctionDescriptor adxExcelFunctionDescriptor2;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor12;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor13;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor14;
        private ADXExcelFunctionDescriptor adxExcelFunctionDescriptor3;
        private ADXExcelFunctionDescriptor adxExcelFunctionDescriptor4;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor19;
        private ADXExcelFunctionDescriptor adxExcelFunctionDescriptor5;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor15;
        private ADXExcelFunctionDescriptor adxExcelFunctionDescriptor6;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor17;
        private ADXExcelFunctionDescriptor adxExcelFunctionDescriptor7;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor22;
        private ADXExcelFunctionDescriptor adxExcelFunctionDescriptor8;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor23;
        private ADXExcelFunctionDescriptor adxExcelFunctionDescriptor9;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor24;
        private ADXExcelFunctionDescriptor adxExcelFunctionDescriptor10;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor25;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor26;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor27;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor28;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor29;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor30;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor31;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor32;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor33;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor34;
        private ADXExcelFunctionDescriptor adxExcelFunctionDescriptor11;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor35;
        private ADXExcelFunctionDescriptor adxExcelFunctionDescriptor12;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor16;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor18;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor20;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor21;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor36;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor42;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor43;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor44;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor45;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor46;
        private ADXExcelFunctionDescriptor adxExcelFunctionDescriptor13;
        private ADXExcelParameterDescriptor galsatoChain;
        private ADXExcelParameterDescriptor fieldIdList;
        private ADXExcelParameterDescriptor targetCell;
        private ADXExcelParameterDescriptor AdditionalOptions;
        private ADXExcelParameterDescriptor functionText;
        private ADXExcelFunctionCategory adxExcelFunctionCategory1;
        /// <summary>
        /// Container that owns every descriptor created in InitializeComponent. GetContainer hands
        /// it to the base module and creates one if it is still null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Contribution switch read from the registry in the constructor. Because it is static,
        /// every instance shares it. A value of 0 makes UDFFunctions_OnBeforeFunctionAdd cancel
        /// registration of galsatoPutRecord and galsatoPutPage.
        /// </summary>
        [ComVisible(false)]
        static int m_contributionEnabled = 0;

        /// <summary>
        /// Function names kept as public statics. Several of them prefix the placeholder text that
        /// the matching XLLContainer method returns, for example History2Name in galsatoHistory2.
        /// </summary>
        [ComVisible(false)]
        public static string PutPageName = "galsatoPutPage";
        [ComVisible(false)]
        public static string HistoryName = "galsatoHistory";
        [ComVisible(false)]
        public static string History2Name = "galsatoHistory2";
        [ComVisible(false)]
        public static string IndexCompositionName = "galsatoIndexComposition";
        [ComVisible(false)]
        public static string YieldStructureName = "galsatoYieldStructure";
        [ComVisible(false)]
        public static string Intraday2Name = "galsatoIntradayHistory2";
        [ComVisible(false)]
        public static string IntradayAggregationName = "galsatoIntradayHistoryAggregated";
        [ComVisible(false)]
        public static string PutRecordName = "galsatoPutRecord";
        [ComVisible(false)]
        public static string GalsatoChainsName = "galsatoChain";
        [ComVisible(false)]
        public static string PutFieldName = "galsatoPutField";

        /// <summary>
        /// Holds the static methods that are exposed to Excel as worksheet functions, together with
        /// their private helpers. Every method reaches the add-in's state through static members,
        /// such as ExcelAddin.Instance and ExcelContributionAddin.ContributionAddinInstance,
        /// because these methods have no instance of their own.
        /// </summary>
        internal static class XLLContainer
        {
            /// <summary>
            /// The module instance currently loaded by the base class, cast with "as", so this is
            /// null if CurrentInstance is some other type. The caller-cell helpers below use it to
            /// call Excel worksheet functions.
            /// </summary>
            internal static UDFFunctions Module
            {
                get { return CurrentInstance as UDFFunctions; }
            }

            /// <summary>
            /// Host Excel application of the current module, cast to the interop Application type.
            /// </summary>
            internal static Excel.Application ExcelApp
            {
                get { return Module.HostApplication as Excel.Application; }
            }

            #region GalsatoChain
            /// <summary>
            /// Returns a supplied functionText (non-null and non-empty) unchanged. Otherwise it
            /// returns the function name wrapped around the chain argument, for example chain "X"
            /// gives "galsatoChain(X)". The target cell, field list and options take no part in the
            /// result.
            /// </summary>
            public static string galsatoChain(string galsatoChain, object targetCell, [Optional] string fieldIdList, [Optional] string advancedOptions, [Optional] string functionText)
            {
                if (!string.IsNullOrEmpty(functionText))
                {
                    return functionText;
                }

                return UDFFunctions.GalsatoChainsName + "(" + galsatoChain + ")";
            }
            #endregion

            #region galsatoHistorie
            /// <summary>
            /// Hidden function in the category (IsHidden is set in InitializeComponent). It checks
            /// its arguments in order and returns the first matching translated prompt: instrument,
            /// then from-date, then to-date. If all three are set, it returns
            /// "galsatoHistorie(instrument)".
            /// </summary>
            public static string galsatoHistorie(string galsatoInstrument, DateTime DateFrom,
               DateTime DateTo, bool SortDescending, bool FillEmptyData, object TargetCell)
            {
                if (Module.IsInFunctionWizard)
                {
                }

                if (string.IsNullOrEmpty(galsatoInstrument))
                    return ExcelAddin.Instance.TranslateWithCurrentCulture("SEPCIFY_INSTRUMENT");
                // An Excel date serial of 0, which is what an empty date argument gives, converts
                // to a day in the year 1899. That year is therefore read as "no date entered".
                if (DateFrom.Year == 1899)
                    return ExcelAddin.Instance.TranslateWithCurrentCulture("SEPCIFY_FROM");
                if (DateTo.Year == 1899)
                    return ExcelAddin.Instance.TranslateWithCurrentCulture("SEPCIFY_TO");

                return "galsatoHistorie(" + galsatoInstrument + ")";

            }
            #endregion

            #region galsatoHistory2
            /// <summary>
            /// Returns functionText unless it is exactly the empty string. Otherwise it returns
            /// "galsatoHistory2(instrument)". None of the date, aggregation, sort or format
            /// arguments affect the result.
            /// </summary>
            public static string galsatoHistory2(string galsatoInstrument, DateTime DateFrom,
               DateTime DateTo, int dayAggregation, int weekAggregation, int monthAggregation, int yearAggregation, bool SortDescending, bool FillEmptyData, object TargetCell, [Optional] string outputFormatNonFonds, [Optional] string outputFormatFonds, [Optional] bool withDividens, [Optional] bool withCorporateActions, [Optional] string advancedOptions, [Optional] string functionText)
            {
                if (!"".Equals(functionText))
                {
                    return functionText;
                }

                return UDFFunctions.History2Name + "(" + galsatoInstrument + ")";
            }
            #endregion

            #region galsatoIndexComposition
            /// <summary>
            /// Same pattern as galsatoHistory2: a non-empty functionText is echoed back, otherwise
            /// the text is "galsatoIndexComposition(instrument)".
            /// </summary>
            public static string galsatoIndexComposition(string galsatoInstrument, object TargetCell, [Optional] string functionText)
            {
                if (!"".Equals(functionText))
                {
                    return functionText;
                }

                return UDFFunctions.IndexCompositionName + "(" + galsatoInstrument + ")";
            }
            #endregion

            #region galsatoYieldStructure
            /// <summary>
            /// Echoes functionText unless it is "". Otherwise it joins country and date with a
            /// slash inside the function name.
            /// </summary>
            public static string galsatoYieldStructure(string Country, string Date, Object TargetCell, [Optional] string functionText)
            {
                if (!"".Equals(functionText))
                {
                    return functionText;
                }

                // Example: Country "DE" with Date "2020" gives "galsatoYieldStructure(DE/2020)".
                return UDFFunctions.YieldStructureName + "(" + Country + "/" + Date + ")";
            }
            #endregion

            #region galsatoIntradayHistory
            /// <summary>
            /// Echoes functionText unless it is "". Otherwise it returns
            /// "galsatoIntradayHistory2(instrument)". The minute aggregation, bid/ask/trade
            /// switches and formats are not used here.
            /// </summary>
            public static string galsatoIntradayHistory2(string galsatoInstrument, DateTime DateFrom,
                                                  DateTime DateTo, int minuteAggregation, bool withTrade, bool withBid, bool withAsk, object TargetCell, [Optional] string outputFormatTrade, [Optional] string outputFormatBid, [Optional] string outputFormatAsk, [Optional] string advancedOptions, [Optional] string functionText)
            {
                if (!"".Equals(functionText))
                {
                    return functionText;
                }

                return UDFFunctions.Intraday2Name + "(" + galsatoInstrument + ")";
            }
            #endregion

            #region galsatoIntradayAggregated
            /// <summary>
            /// Echoes functionText unless it is "". Otherwise it returns
            /// "galsatoIntradayHistoryAggregated(instrument)".
            /// </summary>
            public static string galsatoIntradayHistoryAggregated(string galsatoInstrument, DateTime DateFrom, DateTime DateTo, object TargetCell, string fieldList, [Optional] string advancedOptions, [Optional] string functionText)
            {
                if (!"".Equals(functionText))
                {
                    return functionText;
                }

                return UDFFunctions.IntradayAggregationName + "(" + galsatoInstrument + ")";
            }
            #endregion

            #region galsatoConvHistory
            /// <summary>
            /// After the permission check it returns "galsatoConvHistory(fieldId)". The year range,
            /// period, sort and insert switches do not change the text.
            /// </summary>
            public static string galsatoConvHistory(int fromYear, int toYear, string fieldId, string period, [Optional] string sort, [Optional] string insertName, [Optional] string insertIsin, [Optional] string insertLastPrice, [Optional] string clearRow, [Optional] string shortFormula)
            {
                // Every Convensys function starts with this gate. Without the permission it
                // returns the localized resource text in place of a value.
                if (!ExcelAddin.Instance.IsConvensysPermissioned)
                {
                    return Resources.Addin.CONVENSYS_NOT_PERMISSIONED;
                }
                string convHistoryFormula = "galsatoConvHistory(" + fieldId + ")";
                return convHistoryFormula;
            }
            #endregion

            #region galsatoConv
            /// <summary>
            /// Resolves a possibly suffixed field id to its translated name. Only the part before
            /// the first underscore is looked up, so "ABC_1" is checked as "ABC". A known,
            /// non-ignored id returns its translation, or "Convensys(fieldId)" when the translation
            /// is empty. Unknown or ignored ids, and a missing helper or definition table, return
            /// "n/a".
            /// </summary>
            public static string galsatoConv(string fieldId)
            {
                if (!ExcelAddin.Instance.IsConvensysPermissioned)
                {
                    return Resources.Addin.CONVENSYS_NOT_PERMISSIONED;
                }
                // String.Split never returns null, and with no underscore the array holds the
                // whole id as its single element.
                string[] fieldIdParts = fieldId.Split('_');
                if (ExcelAddin.Instance.ConvensysHelper != null && ExcelAddin.Instance.ConvensysHelper.FieldDefinitions != null && fieldIdParts != null)
                {
                    if (ExcelAddin.Instance.ConvensysHelper.FieldDefinitions.ContainsKey(fieldIdParts[0])
                            && !ExcelAddin.Instance.ConvensysHelper.FieldDefinitions[fieldIdParts[0]].Ignore)
                    {
                        string result = ExcelAddin.Instance.ConvensysHelper.GetTranslation(fieldIdParts[0]);
                        if (!string.IsNullOrEmpty(result))
                        {
                            return result;
                        }
                        return "Convensys(" + fieldId + ")";
                    }
                    else
                    {
                        // This function reports "n/a" with a slash, while galsatoConvField and
                        // galsatoConvFieldname report "n.a".
                        return "n/a";
                    }
                }
                return "n/a";
            }
            #endregion

            #region galsatoConvSD
            /// <summary>
            /// After the permission check it returns the year argument unchanged.
            /// </summary>
            public static string galsatoConvSD(string year)
            {
                if (!ExcelAddin.Instance.IsConvensysPermissioned)
                {
                    return Resources.Addin.CONVENSYS_NOT_PERMISSIONED;
                }
                return year;
            }
            #endregion

            #region galsatoConvED
            /// <summary>
            /// Same as galsatoConvSD: with permission it echoes the year text unchanged.
            /// </summary>
            public static string galsatoConvED(string year)
            {
                if (!ExcelAddin.Instance.IsConvensysPermissioned)
                {
                    return Resources.Addin.CONVENSYS_NOT_PERMISSIONED;
                }
                return year;
            }
            #endregion

            #region galsatoConvSort
            /// <summary>
            /// Normalizes the sort flag to "R" or "C" without regard to case. For example "r" gives
            /// "R", while null, "" or "x" fall back to "C".
            /// </summary>
            public static string galsatoConvSort(string sort)
            {
                if (!ExcelAddin.Instance.IsConvensysPermissioned)
                {
                    return Resources.Addin.CONVENSYS_NOT_PERMISSIONED;
                }
                if (string.IsNullOrEmpty(sort) || (!sort.ToUpper().Equals("R") && !sort.ToUpper().Equals("C")))
                {
                    return "C";
                }
                return sort.ToUpper();
            }
            #endregion

            #region galsatoConvPeriod
            /// <summary>
            /// Normalizes the period to "Q", "Y" or "YRN" without regard to case. For example "yrn"
            /// gives "YRN", and anything else, empty included, gives "Y".
            /// </summary>
            public static string galsatoConvPeriod(string period)
            {
                if (!ExcelAddin.Instance.IsConvensysPermissioned)
                {
                    return Resources.Addin.CONVENSYS_NOT_PERMISSIONED;
                }
                if (string.IsNullOrEmpty(period) || (!period.ToUpper().Equals("Q") && !period.ToUpper().Equals("Y") && !period.ToUpper().Equals("YRN")))
                {
                    return "Y";
                }
                return period.ToUpper();
            }
            #endregion

            #region galsatoConvField
            /// <summary>
            /// Echoes the field id when validFieldId accepts it, otherwise returns "n.a". Unlike
            /// galsatoConv, the whole id is checked and is not split at underscores.
            /// </summary>
            public static string galsatoConvField(string fieldId)
            {
                if (!ExcelAddin.Instance.IsConvensysPermissioned)
                {
                    return Resources.Addin.CONVENSYS_NOT_PERMISSIONED;
                }
                if (validFieldId(fieldId))
                {
                    return fieldId;
                }
                return "n.a";
            }


            /// <summary>
            /// An id is valid when it appears, not marked Ignore, in either FieldDefinitions or
            /// KennzahlenDefinitions. Each table is null-checked before it is used, and the second
            /// table is consulted only when the first does not match.
            /// </summary>
            private static bool validFieldId(string fieldID)
            {
                return (ExcelAddin.Instance.ConvensysHelper.FieldDefinitions != null
                    && ExcelAddin.Instance.ConvensysHelper.FieldDefinitions.ContainsKey(fieldID)
                    && !ExcelAddin.Instance.ConvensysHelper.FieldDefinitions[fieldID].Ignore)
                    || (ExcelAddin.Instance.ConvensysHelper.KennzahlenDefinitions != null
                    && ExcelAddin.Instance.ConvensysHelper.KennzahlenDefinitions.ContainsKey(fieldID)
                    && !ExcelAddin.Instance.ConvensysHelper.KennzahlenDefinitions[fieldID].Ignore);
            }
            #endregion

            #region galsatoConvFieldname
            /// <summary>
            /// Returns the translated name for a valid field id. It gives "n.a" for three cases: a
            /// missing helper, an invalid id, or an empty translation.
            /// </summary>
            public static string galsatoConvFieldname(string fieldId)
            {
                if (!ExcelAddin.Instance.IsConvensysPermissioned)
                {
                    return Resources.Addin.CONVENSYS_NOT_PERMISSIONED;
                }
                if (ExcelAddin.Instance.ConvensysHelper != null)
                {
                    if (validFieldId(fieldId))
                    {
                        string result = ExcelAddin.Instance.ConvensysHelper.GetTranslation(fieldId);
                        if (!string.IsNullOrEmpty(result))
                        {
                            return result;
                        }
                        return "n.a";
                    }
                    else
                    {
                        return "n.a";
                    }
                }
                return "n.a";
            }
            #endregion

            #region galsatoSymbol
            /// <summary>
            /// With Convensys permission it returns the fixed text "Symbol".
            /// </summary>
            public static string galsatoSymbol()
            {
                if (!ExcelAddin.Instance.IsConvensysPermissioned)
                {
                    return Resources.Addin.CONVENSYS_NOT_PERMISSIONED;
                }
                return "Symbol";
            }

            #endregion

            #region galsatoPutRecord
            /// <summary>
            /// Writes one record to the contribution store from a list of field ids and a matching
            /// list of values, taken from ranges or single cells. The result is always a string. It
            /// is an error text if a check fails, a confirmation after a put, or empty when
            /// contribution is disabled or no value is usable. Each check runs only while isEnabled
            /// is still true, so the first failure decides the text. Precision defaults to -4 and
            /// is passed through to PutRecord.
            /// </summary>
            public static object galsatoPutRecord(string Instrument, string Exchange, int SecType, string Destination, object FieldIdList, object ValueList, [Optional] string Mode, int Precision = -4)
            {
                bool isEnabled = true;
                string errorResult = string.Empty;
                ContributionDataMode writeMode = ContributionDataMode.Locked;

                // When the add-in is not operational the text "not connected" is returned. When it
                // is operational but contribution is disabled, errorResult stays empty and the
                // cell shows nothing.
                if (!IsAddinOperational())
                {
                    errorResult = "not connected";
                    isEnabled = false;
                }

                // Validate Contribution Mode
                if (isEnabled)
                {
                    isEnabled = IsContributionEnabled;
                }

                System.Array assRaFieldIdList = null;
                System.Array assRaValueList = null;
                int valueListVar = 0;
                int fieldListVal = 0;
                // Check Parameters
                if (isEnabled)
                {
                    // Range arguments arrive as Arrays, single cells are wrapped into 1-element
                    // rank-1 arrays, and a Missing argument becomes null. The null case produces
                    // the two "no range" messages below.
                    assRaFieldIdList = GetObjectArray(FieldIdList);
                    assRaValueList = GetObjectArray(ValueList);

                    if (assRaFieldIdList == null)
                    {
                        errorResult = ExcelAddin.Instance.TranslateWithCurrentCulture("FIELDLIST_NO_RANGE");
                        isEnabled = false;
                    }
                    else if (assRaValueList == null)
                    {
                        errorResult = ExcelAddin.Instance.TranslateWithCurrentCulture("VALUELIST_NO_RANGE");
                        isEnabled = false;
                    }
                    else if (assRaFieldIdList.Rank != assRaValueList.Rank)
                    {
                        errorResult = ExcelAddin.Instance.TranslateWithCurrentCulture("RANGE_MISMATCH");
                        isEnabled = false;
                    }

                    // These checks still run after a rank mismatch, so their message can replace
                    // the RANGE_MISMATCH text.
                    if (assRaFieldIdList != null && assRaValueList != null)
                    {
                        // A rank-2 list must be a single row or a single column. fieldListVal
                        // holds the dimension that carries the entries. A 3x1 column has upper
                        // bound 2 on dimension 0, which gives 0. A 1x3 row has upper bound 0 on
                        // dimension 0, which gives 1. A 1x1 block also gives 1.
                        if (assRaFieldIdList.Rank == 2)
                        {
                            if ((assRaFieldIdList.GetUpperBound(0) > 0) && (assRaFieldIdList.GetUpperBound(1) > 0))
                            {
                                errorResult = ExcelAddin.Instance.TranslateWithCurrentCulture("FIELDID_SINGLE_RANGE");
                                isEnabled = false;
                            }
                            else
                                fieldListVal = assRaFieldIdList.GetUpperBound(0) > 0 ? 0 : 1;
                        }
                        if (assRaValueList.Rank == 2)
                        {
                            if ((assRaValueList.GetUpperBound(0) > 0) && (assRaValueList.GetUpperBound(1) > 0))
                            {
                                errorResult = ExcelAddin.Instance.TranslateWithCurrentCulture("VALUE_SINGLE_RANGE");
                                isEnabled = false;
                            }
                            else
                                valueListVar = assRaValueList.GetUpperBound(0) > 0 ? 0 : 1;
                        }

                        // Both lists must hold the same count along their chosen dimensions. For
                        // example field ids in a 3x1 column (bound 2 on dim 0) match values in a
                        // 1x3 row (bound 2 on dim 1), so a column can be paired with a row.
                        if (assRaFieldIdList.GetUpperBound(fieldListVal) != assRaValueList.GetUpperBound(valueListVar))
                        {
                            errorResult = ExcelAddin.Instance.TranslateWithCurrentCulture("FIELDID_RANGE_NOT_EQUAL_VALUE_RANGE");
                            isEnabled = false;
                        }
                    }
                }

                // Check Parameters
                if (isEnabled)
                {
                    // An empty Mode means Insert. Otherwise Enum.Parse matches a
                    // ContributionDataMode name without regard to case, so "clear" gives Clear. An
                    // unknown name is traced and reported as "Mode not valid".
                    if (string.IsNullOrEmpty(Mode))
                    {
                        writeMode = ContributionDataMode.Insert;
                    }
                    else
                    {
                        try
                        {
                            writeMode = (ContributionDataMode)Enum.Parse(typeof(ContributionDataMode), Mode, true);
                        }
                        catch
                        {
                            isEnabled = false;
                            errorResult = "Mode not valid";
                            Trace.TraceError("UDFFunctions.galsatoPutRecord: DataMode " + Mode + " not valid.");
                        }
                    }
                }

                if (isEnabled)
                {
                    bool isSingleCell = false;
                    // The output arrays are sized from the field list's upper bound, which the
                    // earlier check made equal to the value list's upper bound.
                    string[] finalFieldIdList = new string[assRaFieldIdList.GetUpperBound(fieldListVal) + 1];
                    object[] finalValueList = new object[assRaValueList.GetUpperBound(valueListVar) + 1];
                    bool isValidValueRange = false;
                    object vFieldId;
                    object vValue;
                    // The loop follows the field list's rank. Because the ranks were checked
                    // equal, a rank-2 field list means the value list is rank 2 as well, and each
                    // is read along its own chosen dimension.
                    for (int i = 0; i <= assRaFieldIdList.GetUpperBound(fieldListVal); ++i)
                    {
                        if (assRaFieldIdList.Rank == 2)
                        {
                            vFieldId = fieldListVal == 1 ? assRaFieldIdList.GetValue(0, i) : assRaFieldIdList.GetValue(i, 0);
                            if (vFieldId != null)
                                finalFieldIdList[i] = vFieldId.ToString();

                            vValue = valueListVar == 1 ? assRaValueList.GetValue(0, i) : assRaValueList.GetValue(i, 0);
                            // Empty values and Excel error values are left null in finalValueList.
                            // A single usable value is enough to allow the put, so blanks in part
                            // of a range do not stop it.
                            if (vValue != null && !(vValue is ADXExcelError))
                            {
                                finalValueList[i] = vValue;
                                isValidValueRange = true;
                            }
                            isSingleCell = false;
                        }
                        else
                        {
                            // Rank 1 occurs only when both arguments were single cells wrapped by
                            // GetObjectArray. Each array then has one element, so the loop runs
                            // once.
                            finalFieldIdList[i] = assRaFieldIdList.GetValue(0).ToString();

                            vValue = assRaValueList.GetValue(i);
                            if (vValue != null && !(vValue is ADXExcelError))
                            {
                                finalValueList[i] = vValue;
                                isValidValueRange = true;
                            }
                            isSingleCell = true;
                        }
                    }

                    // If every value was empty or an error, nothing is sent and the method returns
                    // an empty string.
                    if (isValidValueRange)
                    {
                        QuoteRecord quoteRecord = new QuoteRecord();

                        quoteRecord.SetFieldList(ref finalFieldIdList);
                        quoteRecord.SetValueList(ref finalValueList);

                        ((IContributionAddin)ExcelContributionAddin.ContributionAddinInstance).ContributionStore.PutRecord(Instrument, Exchange, SecType, quoteRecord, Destination, Precision, writeMode);

                        // A range put reports "Record: instrument(time)". A single-cell put
                        // reports "instrument/field=value(time)", using the local long time
                        // string.
                        if (isSingleCell == false)
                            errorResult = "Record: " + Instrument + "(" + DateTime.Now.ToLongTimeString() + ")";
                        else
                            errorResult = Instrument + "/" + finalFieldIdList[0] + "=" + finalValueList[0] + "(" + DateTime.Now.ToLongTimeString() + ")";
                    }
                }
                return errorResult;
            }
            #endregion

            #region galsatoPutPage
            /// <summary>
            /// Returns "Contribute page: PageId" both when the add-in is not operational and when
            /// contribution is enabled. It returns an empty string when the add-in is operational
            /// but contribution is off. None of the page range, mode, frequency or type arguments
            /// are used.
            /// </summary>
            public static string galsatoPutPage(object PageId, string Exchange
                                           , string Destination, object PageRange, [Optional] string Mode, [Optional] int UpdateFrequency, [Optional] string PageType)
            {
                string result = string.Empty;
                bool isEnabled = true;

                if (!IsAddinOperational())
                {
                    result = "Contribute page: " + PageId;
                    isEnabled = false;
                }

                // Validate Contribution Mode
                if (isEnabled)
                {
                    isEnabled = IsContributionEnabled;
                }

                if (isEnabled)
                {
                    result = "Contribute page: " + PageId;
                }
                return result;
            }
            #endregion

            #region Helper Methods
            /// <summary>
            /// Converts a cell argument to A1 text when Excel passed it as a reference. Any other
            /// value gives an empty string.
            /// </summary>
            private static string GeCellAsA1Style(object cell)
            {
                string cellReference = string.Empty;
                if (cell is ADXExcelRef)
                {
                    cellReference = (cell as ADXExcelRef).ConvertToA1Style();
                }
                return cellReference;
            }

            /// <summary>
            /// Asks Excel for the calling cell through xlfCaller. The result is the caller in A1
            /// style, or empty when the caller is not a cell reference.
            /// </summary>
            private static string GetCallerCellReference()
            {
                string cellReference = string.Empty;
                object vCaller = Module.CallWorksheetFunction(ADXExcelWorksheetFunction.xlfCaller);
                if (vCaller is ADXExcelRef)
                {
                    cellReference = (vCaller as ADXExcelRef).ConvertToA1Style();
                }
                return cellReference;
            }

            /// <summary>
            /// Same caller lookup as GetCallerCellReference, but it returns the reference object
            /// itself, or null.
            /// </summary>
            private static ADXExcelRef GetCallerCellReferenceAsADXExcelRef()
            {
                ADXExcelRef adxNewCell = null;
                object vCaller = Module.CallWorksheetFunction(ADXExcelWorksheetFunction.xlfCaller);
                if (vCaller is ADXExcelRef)
                {
                    adxNewCell = vCaller as ADXExcelRef;
                }
                return adxNewCell;
            }

            /// <summary>
            /// Sheet id of the calling cell. Int64.MinValue means the caller was not a cell
            /// reference.
            /// </summary>
            private static long GetCallerSheetId()
            {
                long sheetId = Int64.MinValue;
                object vCaller = Module.CallWorksheetFunction(ADXExcelWorksheetFunction.xlfCaller);
                if (vCaller is ADXExcelRef)
                {
                    sheetId = (vCaller as ADXExcelRef).SheetId;
                }
                return sheetId;
            }

            /// <summary>
            /// Uses xlfActiveCell, so the result is the selected cell and not the cell being
            /// calculated. It is empty when there is no reference.
            /// </summary>
            private static string GetActiveCellReference()
            {
                string cellReference = string.Empty;
                object vCaller = Module.CallWorksheetFunction(ADXExcelWorksheetFunction.xlfActiveCell);
                if (vCaller is ADXExcelRef)
                {
                    cellReference = (vCaller as ADXExcelRef).ConvertToA1Style();
                }
                return cellReference;
            }

            /// <summary>
            /// Current value of the calling cell as text. It is empty when the caller is not a
            /// reference.
            /// </summary>
            private static string GetCallerValue()
            {
                string cellValue = String.Empty;
                object vCaller = Module.CallWorksheetFunction(ADXExcelWorksheetFunction.xlfCaller);
                if (vCaller is ADXExcelRef)
                {
                    cellValue = (vCaller as ADXExcelRef).GetValue().ToString();
                }
                return cellValue;
            }

            /// <summary>
            /// True only when a contribution add-in instance exists and reports contribution as
            /// enabled. galsatoPutRecord and galsatoPutPage read it after the operational check.
            /// </summary>
            internal static bool IsContributionEnabled
            {
                get { return (ExcelContributionAddin.ContributionAddinInstance != null && ExcelContributionAddin.ContributionAddinInstance.IsContributionEnabled); }
            }

            /// <summary>
            /// True only when the contribution add-in instance exists and, read through
            /// IExcelAddin, reports IsInitialised.
            /// </summary>
            internal static bool IsAddinOperational()
            {
                bool isExcelAddin = ExcelContributionAddin.ContributionAddinInstance == null || ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).IsInitialised;
                return ExcelContributionAddin.ContributionAddinInstance != null && isExcelAddin;
            }

            /// <summary>
            /// Excel passes numbers as doubles. A non-double input gives the sentinel
            /// Int32.MinValue, and a double is truncated toward zero, so 3.9 gives 3 and -2.5 gives
            /// -2.
            /// </summary>
            private static int ValueAsInt(object input)
            {
                if (input is double == false)
                {
                    return Int32.MinValue;
                }
                return (int)((double)input);
            }

            /// <summary>
            /// Return the Excel function input value as an array, or null if the value is
            /// of type Missing. Otherwise create a new 1-element array with the input value
            /// in the first element.
            /// </summary>
            /// <param name="input">Array or Missing.Value or scalar</param>
            /// <returns>Array</returns>
            private static Array GetObjectArray(object input)
            {
                Array inputArray = null;
                if (input is Array)
                {
                    inputArray = input as Array;
                }
                else if (input is System.Reflection.Missing)
                {
                    // Returning null here is how galsatoPutRecord detects a missing range
                    // argument.
                    inputArray = null;
                }
                else
                {
                    // Wrapping a scalar gives a rank-1 array. galsatoPutRecord relies on rank 1
                    // versus rank 2 to tell a single value from a range.
                    inputArray = new object[1];
                    inputArray.SetValue(input, 0);
                }
                return inputArray;
            }
            #endregion
        }



        /// <summary>
        /// Folder that holds the executing assembly. The .xla file is registered from this folder.
        /// </summary>
        private static string GetExecutablePath()
        {
            FileInfo fi = new FileInfo(Assembly.GetExecutingAssembly().Location);
            return fi.DirectoryName;
        }

        /// <summary>
        /// Runs when the assembly is registered for COM. It first registers the XLL through the
        /// base class and then registers DAXL.xla from the assembly's folder.
        /// </summary>
        [ComRegisterFunction()]
        public static void RegisterXLL(Type t)
        {
            ADXXLLModule.RegisterXLLInternal(t);
            ExcelRegistryHelper.RegisterXLA(GetExecutablePath(), "DAXL.xla");
        }

        /// <summary>
        /// Mirror of RegisterXLL for COM unregistration: it removes the XLL registration and then
        /// the DAXL.xla registration from the same folder.
        /// </summary>
        [ComUnregisterFunction()]
        public static void UnregisterXLL(Type t)
        {
            ADXXLLModule.UnregisterXLLInternal(t);
            ExcelRegistryHelper.UnRegisterXLA(GetExecutablePath(), "DAXL.xla");
        }

        /// <summary>
        /// Descriptors for the history, intraday, put-page and put-field functions. These are
        /// created and filled in InitializeComponent like the fields above.
        /// </summary>
        private ADXExcelParameterDescriptor galsatoHistory2FillEmptyDataFD;
        private ADXExcelParameterDescriptor galsatoHistory2SortDescendingFD;
        private ADXExcelParameterDescriptor galsatoHistory2YearAggregationFD;
        private ADXExcelParameterDescriptor galsatoHistory2MonthAggregationFD;
        private ADXExcelParameterDescriptor galsatoHistory2WeekAggregationFD;
        private ADXExcelParameterDescriptor galsatoHistory2DayAggregationFD;
        private ADXExcelParameterDescriptor galsatoHistory2DateToFD;
        private ADXExcelParameterDescriptor galsatoHistory2OutputFormatNonFunds;
        private ADXExcelParameterDescriptor galsatoHistory2TargetCellFD;
        private ADXExcelParameterDescriptor galsatoHistory2DateFromFD;
        private ADXExcelParameterDescriptor galsatoHistory2InstrumentFD;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor1;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor2;
        private ADXExcelParameterDescriptor adxExcelParameterDescriptor3;
        private ADXExcelFunctionDescriptor galsatoHistorieFunctionDescriptor;
        private ADXExcelParameterDescriptor galsatoHistory2OutputFormatFundsFD;
        private ADXExcelParameterDescriptor galsatoHistory2WithDividensFD;
        private ADXExcelParameterDescriptor galsatoHistory2WithCorporateActionsFD;
        private ADXExcelFunctionDescriptor galsatoHistorie2FunctionDescriptor;

        private ADXExcelFunctionDescriptor galsatoIntradayHistorie2FD;
        private ADXExcelParameterDescriptor galsatoIntradayHistorie2InstrumentFD;
        private ADXExcelParameterDescriptor galsatoIntradayHistorie2DateFromFD;
        private ADXExcelParameterDescriptor galsatoIntradayHistorie2DateToFD;
        private ADXExcelParameterDescriptor galsatoIntradayHistorie2MinuteAggreagtionFD;
        private ADXExcelParameterDescriptor galsatoIntradayHistorie2WithTradeFD;
        private ADXExcelParameterDescriptor galsatoIntradayHistorie2WithBidFD;
        private ADXExcelParameterDescriptor galsatoIntradayHistorie2WithAskFD;
        private ADXExcelParameterDescriptor galsatoIntradayHistorie2TragetCellFD;
        private ADXExcelParameterDescriptor galsatoIntradayHistorie2OutputFormatTradeFD;
        private ADXExcelParameterDescriptor galsatoIntradayHistorie2OutputFormatBidFD;
        private ADXExcelParameterDescriptor galsatoIntradayHistorie2OutputFormatAskFD;

        private ADXExcelFunctionDescriptor galsatoPutPageFD;
        private ADXExcelParameterDescriptor galsatoPutPagePageIdFD;
        private ADXExcelParameterDescriptor galsatoPutPageExchangeFD;
        private ADXExcelParameterDescriptor galsatoPutPageDestinationFD;
        private ADXExcelParameterDescriptor galsatoPutPagePageRangeFD;
        private ADXExcelParameterDescriptor galsatoPutPageModeFD;
        private ADXExcelParameterDescriptor galsatoPutPageFrequencyFD;

        private ADXExcelFunctionDescriptor galsatoPutFieldFD;
        private ADXExcelParameterDescriptor galsatoPutFieldInstrumentFD;
        private ADXExcelParameterDescriptor galsatoPutFieldExchangeFD;
        private ADXExcelParameterDescriptor galsatoPutFieldSecTypeFD;
        private ADXExcelParameterDescriptor galsatoPutFieldFieldIdFD;
        private ADXExcelParameterDescriptor galsatoPutFieldValueFD;
        private ADXExcelParameterDescriptor galsatoPutFieldDestinationFD;
        private ADXExcelParameterDescriptor galsatoPutFieldModeFD;

        /// <summary>
        /// InitializeComponent has to run first, because it creates the descriptors changed below.
        /// The Description values set here come after ApplyResources, so they replace the resource
        /// text for those parameters. The mode and destination lists are built from the enum names,
        /// so they keep up with the enums. The handler is attached at the end, before the base
        /// module adds the functions to Excel.
        /// </summary>
        public UDFFunctions()
        {
            InitializeComponent();

            RegistryHelper rHelper = new RegistryHelper();
            // Fills the static m_contributionEnabled. The handler below reads it, so its value at
            // registration time decides whether the put functions reach Excel.
            rHelper.GetContributionEnabled(out m_contributionEnabled);
            galsatoPutPageDestinationFD.Description = "Contribution destination - " + ContributionDestinations.Jsonp.ToString() + "/" + ContributionDestinations.Server.ToString() + "/" + ContributionDestinations.Client.ToString();
            galsatoPutPageModeFD.Description = "Contribution mode - " + ContributionDataMode.Clear.ToString() + "/" + ContributionDataMode.Insert.ToString() + "/" + ContributionDataMode.Locked.ToString() +
                "/ or empty for " + ContributionDataMode.Insert.ToString();
            galsatoPutPageExchangeFD.Description = "Contribution exchange - Ask your galsato sales contact for a valid value.";
            galsatoPutPageFrequencyFD.Description = "Contribution check/update frequency - empty for default(1 second), -1 for manual update, >=1 for update interval in seconds.";
            galsatoHistory2OutputFormatNonFunds.Description = "Output format: Combination of D, O, H, L, C and V(Date, Open, High, Low, Close, Volume) for Non-Funds securities regardless of the sequence. Default: \"DOHLCV\"";
            galsatoHistory2OutputFormatFundsFD.Description = "Output format: Combination of D, I and R(Date, Issue, Redemption) for funds regardless of the sequence. Default: \"DIR\"";
            galsatoIntradayHistorie2OutputFormatTradeFD.Description = "Output format: Combination of T, O, H, L, C and V(Time, Open, High, Low, Close, Volume) regardless of the sequence. Default: \"TOHLCV\"";
            galsatoIntradayHistorie2OutputFormatBidFD.Description = "Output format: Combination of T, O, H, L, C and V(Time, Open, High, Low, Close, Volume) regardless of the sequence.Default: \"TOHLCV\"";
            galsatoIntradayHistorie2OutputFormatAskFD.Description = "Output format: Combination of T, O, H, L, C and V(Time, Open, High, Low, Close, Volume) regardless of the sequence.Default: \"TOHLCV\"";
            OnBeforeFunctionAdd += new ADXExcelFunctionAdd_EventHandler(UDFFunctions_OnBeforeFunctionAdd);

        }
        /// <summary>
        /// Called by the base module before each function is added. When the registry flag is 0, it
        /// cancels galsatoPutRecord and galsatoPutPage, matched by method name without regard to
        /// case. Every other function is registered as usual.
        /// </summary>
        void UDFFunctions_OnBeforeFunctionAdd(object sender, ADXExcelFunctionAddEventArgs e)
        {
            if (m_contributionEnabled == 0)
            {
                if (e.Method.Name.ToUpper().Equals("GALSATOPUTRECORD") || e.Method.Name.ToUpper().Equals("GALSATOPUTPAGE"))
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Gives the base module the component container, creating it lazily if it has not been set
        /// yet.
        /// </summary>
        public override IContainer GetContainer()
        {
            if (this.components == null)
                this.components = new Container();
            return this.components;
        }



        /// <summary>
        /// Creates every category, function and parameter descriptor inside components. It adds all
        /// function descriptors to the one category in a fixed order and sets each FunctionName to
        /// the name of a static method in XLLContainer. It attaches each function's parameter
        /// descriptors and loads names and descriptions from the resource file by field name. Many
        /// parameters get AcceptAsArray = false, and galsatoHistorie is marked hidden. Renaming a
        /// descriptor field also changes its resource key, so the .resx entry must be renamed with
        /// it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UDFFunctions));
            this.adxExcelFunctionCategory1 = new ObroVik.MSO.ADXExcelFunctionCategory(this.components);
            this.galsatoHistorieFunctionDescriptor = new ObroVik.MSO.ADXExcelFunctionDescriptor(this.components);
            this.adxExcelParameterDescriptor1 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor2 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor3 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoHistorie2FunctionDescriptor = new ObroVik.MSO.ADXExcelFunctionDescriptor(this.components);
            this.galsatoHistory2InstrumentFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoHistory2DateFromFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoHistory2TargetCellFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoHistory2DateToFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoHistory2DayAggregationFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoHistory2WeekAggregationFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoHistory2MonthAggregationFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoHistory2YearAggregationFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoHistory2SortDescendingFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoHistory2FillEmptyDataFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoHistory2OutputFormatNonFunds = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoHistory2OutputFormatFundsFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoHistory2WithDividensFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoHistory2WithCorporateActionsFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoHistory2AdvancedOptions = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor44 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoIntradayHistorie2FD = new ObroVik.MSO.ADXExcelFunctionDescriptor(this.components);
            this.galsatoIntradayHistorie2InstrumentFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoIntradayHistorie2DateFromFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoIntradayHistorie2DateToFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoIntradayHistorie2MinuteAggreagtionFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoIntradayHistorie2WithTradeFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoIntradayHistorie2WithBidFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoIntradayHistorie2WithAskFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoIntradayHistorie2TragetCellFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoIntradayHistorie2OutputFormatTradeFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoIntradayHistorie2OutputFormatBidFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoIntradayHistorie2OutputFormatAskFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor45 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoPutPageFD = new ObroVik.MSO.ADXExcelFunctionDescriptor(this.components);
            this.galsatoPutPagePageIdFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoPutPageExchangeFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoPutPageDestinationFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoPutPagePageRangeFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoPutPageModeFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoPutPageFrequencyFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoPutFieldFD = new ObroVik.MSO.ADXExcelFunctionDescriptor(this.components);
            this.galsatoPutFieldInstrumentFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoPutFieldExchangeFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoPutFieldSecTypeFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoPutFieldFieldIdFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoPutFieldValueFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoPutFieldDestinationFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoPutFieldModeFD = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelFunctionDescriptor1 = new ObroVik.MSO.ADXExcelFunctionDescriptor(this.components);
            this.adxExcelParameterDescriptor4 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor5 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor6 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor7 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor8 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor9 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor10 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor11 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoIndexComposition = new ObroVik.MSO.ADXExcelFunctionDescriptor(this.components);
            this.galsatoIndexCompositionInstrument = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.galsatoIndexCompositionTragetCell = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor43 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelFunctionDescriptor2 = new ObroVik.MSO.ADXExcelFunctionDescriptor(this.components);
            this.adxExcelParameterDescriptor14 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor12 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor13 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor46 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelFunctionDescriptor3 = new ObroVik.MSO.ADXExcelFunctionDescriptor(this.components);
            this.adxExcelFunctionDescriptor4 = new ObroVik.MSO.ADXExcelFunctionDescriptor(this.components);
            this.adxExcelParameterDescriptor19 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelFunctionDescriptor5 = new ObroVik.MSO.ADXExcelFunctionDescriptor(this.components);
            this.adxExcelParameterDescriptor15 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelFunctionDescriptor6 = new ObroVik.MSO.ADXExcelFunctionDescriptor(this.components);
            this.adxExcelParameterDescriptor17 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelFunctionDescriptor7 = new ObroVik.MSO.ADXExcelFunctionDescriptor(this.components);
            this.adxExcelParameterDescriptor22 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelFunctionDescriptor8 = new ObroVik.MSO.ADXExcelFunctionDescriptor(this.components);
            this.adxExcelParameterDescriptor23 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelFunctionDescriptor9 = new ObroVik.MSO.ADXExcelFunctionDescriptor(this.components);
            this.adxExcelParameterDescriptor24 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelFunctionDescriptor10 = new ObroVik.MSO.ADXExcelFunctionDescriptor(this.components);
            this.adxExcelParameterDescriptor25 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor26 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor27 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor29 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor28 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor30 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor31 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor32 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor33 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor34 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelFunctionDescriptor11 = new ObroVik.MSO.ADXExcelFunctionDescriptor(this.components);
            this.adxExcelParameterDescriptor35 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelFunctionDescriptor12 = new ObroVik.MSO.ADXExcelFunctionDescriptor(this.components);
            this.adxExcelParameterDescriptor16 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor18 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor20 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor21 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor36 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelParameterDescriptor42 = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.adxExcelFunctionDescriptor13 = new ObroVik.MSO.ADXExcelFunctionDescriptor(this.components);
            this.galsatoChain = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.targetCell = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.AdditionalOptions = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.fieldIdList = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            this.functionText = new ObroVik.MSO.ADXExcelParameterDescriptor(this.components);
            resources.ApplyResources(this.adxExcelFunctionCategory1, "adxExcelFunctionCategory1");
            this.adxExcelFunctionCategory1.FunctionDescriptors.Add(this.galsatoHistorieFunctionDescriptor);
            this.adxExcelFunctionCategory1.FunctionDescriptors.Add(this.galsatoHistorie2FunctionDescriptor);
            this.adxExcelFunctionCategory1.FunctionDescriptors.Add(this.galsatoIntradayHistorie2FD);
            this.adxExcelFunctionCategory1.FunctionDescriptors.Add(this.galsatoPutPageFD);
            this.adxExcelFunctionCategory1.FunctionDescriptors.Add(this.galsatoPutFieldFD);
            this.adxExcelFunctionCategory1.FunctionDescriptors.Add(this.adxExcelFunctionDescriptor1);
            this.adxExcelFunctionCategory1.FunctionDescriptors.Add(this.galsatoIndexComposition);
            this.adxExcelFunctionCategory1.FunctionDescriptors.Add(this.adxExcelFunctionDescriptor2);

            this.adxExcelFunctionCategory1.FunctionDescriptors.Add(this.adxExcelFunctionDescriptor3);
            this.adxExcelFunctionCategory1.FunctionDescriptors.Add(this.adxExcelFunctionDescriptor4);
            this.adxExcelFunctionCategory1.FunctionDescriptors.Add(this.adxExcelFunctionDescriptor5);
            this.adxExcelFunctionCategory1.FunctionDescriptors.Add(this.adxExcelFunctionDescriptor6);
            this.adxExcelFunctionCategory1.FunctionDescriptors.Add(this.adxExcelFunctionDescriptor7);
            this.adxExcelFunctionCategory1.FunctionDescriptors.Add(this.adxExcelFunctionDescriptor8);
            this.adxExcelFunctionCategory1.FunctionDescriptors.Add(this.adxExcelFunctionDescriptor9);
            this.adxExcelFunctionCategory1.FunctionDescriptors.Add(this.adxExcelFunctionDescriptor10);
            this.adxExcelFunctionCategory1.FunctionDescriptors.Add(this.adxExcelFunctionDescriptor11);
            this.adxExcelFunctionCategory1.FunctionDescriptors.Add(this.adxExcelFunctionDescriptor12);
            this.adxExcelFunctionCategory1.FunctionDescriptors.Add(this.adxExcelFunctionDescriptor13);
            //
            // galsatoHistorieFunctionDescriptor
            //
            resources.ApplyResources(this.galsatoHistorieFunctionDescriptor, "galsatoHistorieFunctionDescriptor");
            this.galsatoHistorieFunctionDescriptor.FunctionName = "galsatoHistorie";
            this.galsatoHistorieFunctionDescriptor.IsHidden = true;
            this.galsatoHistorieFunctionDescriptor.ParameterDescriptors.Add(this.adxExcelParameterDescriptor1);
            this.galsatoHistorieFunctionDescriptor.ParameterDescriptors.Add(this.adxExcelParameterDescriptor2);
            this.galsatoHistorieFunctionDescriptor.ParameterDescriptors.Add(this.adxExcelParameterDescriptor3);
            this.adxExcelParameterDescriptor1.AcceptAsArray = false;
            resources.ApplyResources(this.adxExcelParameterDescriptor1, "adxExcelParameterDescriptor1");
            this.adxExcelParameterDescriptor2.AcceptAsArray = false;
            resources.ApplyResources(this.adxExcelParameterDescriptor2, "adxExcelParameterDescriptor2");
            resources.ApplyResources(this.adxExcelParameterDescriptor3, "adxExcelParameterDescriptor3");
            //
            // galsatoHistorie2FunctionDescriptor
            //
            resources.ApplyResources(this.galsatoHistorie2FunctionDescriptor, "galsatoHistorie2FunctionDescriptor");
            this.galsatoHistorie2FunctionDescriptor.FunctionName = "galsatoHistory2";
            this.galsatoHistorie2FunctionDescriptor.ParameterDescriptors.Add(this.galsatoHistory2InstrumentFD);
            this.galsatoHistorie2FunctionDescriptor.ParameterDescriptors.Add(this.galsatoHistory2DateFromFD);
            this.galsatoHistorie2FunctionDescriptor.ParameterDescriptors.Add(this.galsatoHistory2TargetCellFD);
            this.galsatoHistorie2FunctionDescriptor.ParameterDescriptors.Add(this.galsatoHistory2DateToFD);
            this.galsatoHistorie2FunctionDescriptor.ParameterDescriptors.Add(this.galsatoHistory2DayAggregationFD);
            this.galsatoHistorie2FunctionDescriptor.ParameterDescriptors.Add(this.galsatoHistory2WeekAggregationFD);
            this.galsatoHistorie2FunctionDescriptor.ParameterDescriptors.Add(this.galsatoHistory2MonthAggregationFD);
            this.galsatoHistorie2FunctionDescriptor.ParameterDescriptors.Add(this.galsatoHistory2YearAggregationFD);
            this.galsatoHistorie2FunctionDescriptor.ParameterDescriptors.Add(this.galsatoHistory2SortDescendingFD);
            this.galsatoHistorie2FunctionDescriptor.ParameterDescriptors.Add(this.galsatoHistory2FillEmptyDataFD);
            this.galsatoHistorie2FunctionDescriptor.ParameterDescriptors.Add(this.galsatoHistory2OutputFormatNonFunds);
            this.galsatoHistorie2FunctionDescriptor.ParameterDescriptors.Add(this.galsatoHistory2OutputFormatFundsFD);
            this.galsatoHistorie2FunctionDescriptor.ParameterDescriptors.Add(this.galsatoHistory2WithDividensFD);
            this.galsatoHistorie2FunctionDescriptor.ParameterDescriptors.Add(this.galsatoHistory2WithCorporateActionsFD);
            this.galsatoHistorie2FunctionDescriptor.ParameterDescriptors.Add(this.galsatoHistory2AdvancedOptions);
            this.galsatoHistorie2FunctionDescriptor.ParameterDescriptors.Add(this.adxExcelParameterDescriptor44);
            this.galsatoHistory2InstrumentFD.AcceptAsArray = false;
            resources.ApplyResources(this.galsatoHistory2InstrumentFD, "galsatoHistory2InstrumentFD");
            resources.ApplyResources(this.galsatoHistory2DateFromFD, "galsatoHistory2DateFromFD");
            this.galsatoHistory2TargetCellFD.AcceptAsArray = false;
            resources.ApplyResources(this.galsatoHistory2TargetCellFD, "galsatoHistory2TargetCellFD");
            resources.ApplyResources(this.galsatoHistory2DateToFD, "galsatoHistory2DateToFD");
            resources.ApplyResources(this.galsatoHistory2DayAggregationFD, "galsatoHistory2DayAggregationFD");
            resources.ApplyResources(this.galsatoHistory2WeekAggregationFD, "galsatoHistory2WeekAggregationFD");
            resources.ApplyResources(this.galsatoHistory2MonthAggregationFD, "galsatoHistory2MonthAggregationFD");
            resources.ApplyResources(this.galsatoHistory2YearAggregationFD, "galsatoHistory2YearAggregationFD");
            resources.ApplyResources(this.galsatoHistory2SortDescendingFD, "galsatoHistory2SortDescendingFD");
            resources.ApplyResources(this.galsatoHistory2FillEmptyDataFD, "galsatoHistory2FillEmptyDataFD");
            resources.ApplyResources(this.galsatoHistory2OutputFormatNonFunds, "galsatoHistory2OutputFormatNonFunds");
            resources.ApplyResources(this.galsatoHistory2OutputFormatFundsFD, "galsatoHistory2OutputFormatFundsFD");
            resources.ApplyResources(this.galsatoHistory2WithDividensFD, "galsatoHistory2WithDividensFD");
            resources.ApplyResources(this.galsatoHistory2WithCorporateActionsFD, "galsatoHistory2WithCorporateActionsFD");
            this.galsatoHistory2AdvancedOptions.AcceptAsArray = false;
            resources.ApplyResources(this.galsatoHistory2AdvancedOptions, "galsatoHistory2AdvancedOptions");
            this.adxExcelParameterDescriptor44.AcceptAsArray = false;
            resources.ApplyResources(this.adxExcelParameterDescriptor44, "adxExcelParameterDescriptor44");
            //
            // galsatoIntradayHistorie2FD
            //
            resources.ApplyResources(this.galsatoIntradayHistorie2FD, "galsatoIntradayHistorie2FD");
            this.galsatoIntradayHistorie2FD.FunctionName = "galsatoIntradayHistory2";
            this.galsatoIntradayHistorie2FD.ParameterDescriptors.Add(this.galsatoIntradayHistorie2InstrumentFD);
            this.galsatoIntradayHistorie2FD.ParameterDescriptors.Add(this.galsatoIntradayHistorie2DateFromFD);
            this.galsatoIntradayHistorie2FD.ParameterDescriptors.Add(this.galsatoIntradayHistorie2DateToFD);
            this.galsatoIntradayHistorie2FD.ParameterDescriptors.Add(this.galsatoIntradayHistorie2MinuteAggreagtionFD);
            this.galsatoIntradayHistorie2FD.ParameterDescriptors.Add(this.galsatoIntradayHistorie2WithTradeFD);
            this.galsatoIntradayHistorie2FD.ParameterDescriptors.Add(this.galsatoIntradayHistorie2WithBidFD);
            this.galsatoIntradayHistorie2FD.ParameterDescriptors.Add(this.galsatoIntradayHistorie2WithAskFD);
            this.galsatoIntradayHistorie2FD.ParameterDescriptors.Add(this.galsatoIntradayHistorie2TragetCellFD);
            this.galsatoIntradayHistorie2FD.ParameterDescriptors.Add(this.galsatoIntradayHistorie2OutputFormatTradeFD);
            this.galsatoIntradayHistorie2FD.ParameterDescriptors.Add(this.galsatoIntradayHistorie2OutputFormatBidFD);
            this.galsatoIntradayHistorie2FD.ParameterDescriptors.Add(this.galsatoIntradayHistorie2OutputFormatAskFD);
            this.galsatoIntradayHistorie2FD.ParameterDescriptors.Add(this.adxExcelParameterDescriptor45);
            resources.ApplyResources(this.galsatoIntradayHistorie2InstrumentFD, "galsatoIntradayHistorie2InstrumentFD");
            resources.ApplyResources(this.galsatoIntradayHistorie2DateFromFD, "galsatoIntradayHistorie2DateFromFD");
            resources.ApplyResources(this.galsatoIntradayHistorie2DateToFD, "galsatoIntradayHistorie2DateToFD");
            resources.ApplyResources(this.galsatoIntradayHistorie2MinuteAggreagtionFD, "galsatoIntradayHistorie2MinuteAggreagtionFD");
            resources.ApplyResources(this.galsatoIntradayHistorie2WithTradeFD, "galsatoIntradayHistorie2WithTradeFD");
            resources.ApplyResources(this.galsatoIntradayHistorie2WithBidFD, "galsatoIntradayHistorie2WithBidFD");
            resources.ApplyResources(this.galsatoIntradayHistorie2WithAskFD, "galsatoIntradayHistorie2WithAskFD");
            resources.ApplyResources(this.galsatoIntradayHistorie2TragetCellFD, "galsatoIntradayHistorie2TragetCellFD");
            resources.ApplyResources(this.galsatoIntradayHistorie2OutputFormatTradeFD, "galsatoIntradayHistorie2OutputFormatTradeFD");
            resources.ApplyResources(this.galsatoIntradayHistorie2OutputFormatBidFD, "galsatoIntradayHistorie2OutputFormatBidFD");
            resources.ApplyResources(this.galsatoIntradayHistorie2OutputFormatAskFD, "galsatoIntradayHistorie2OutputFormatAskFD");
            this.adxExcelParameterDescriptor45.AcceptAsArray = false;
            resources.ApplyResources(this.adxExcelParameterDescriptor45, "adxExcelParameterDescriptor45");
            //
            // galsatoPutPageFD
            //
            resources.ApplyResources(this.galsatoPutPageFD, "galsatoPutPageFD");
            this.galsatoPutPageFD.FunctionName = "galsatoPutPage";
            this.galsatoPutPageFD.ParameterDescriptors.Add(this.galsatoPutPagePageIdFD);
            this.galsatoPutPageFD.ParameterDescriptors.Add(this.galsatoPutPageExchangeFD);
            this.galsatoPutPageFD.ParameterDescriptors.Add(this.galsatoPutPageDestinationFD);
            this.galsatoPutPageFD.ParameterDescriptors.Add(this.galsatoPutPagePageRangeFD);
            this.galsatoPutPageFD.ParameterDescriptors.Add(this.galsatoPutPageModeFD);
            this.galsatoPutPageFD.ParameterDescriptors.Add(this.galsatoPutPageFrequencyFD);
            resources.ApplyResources(this.galsatoPutPagePageIdFD, "galsatoPutPagePageIdFD");
            resources.ApplyResources(this.galsatoPutPageExchangeFD, "galsatoPutPageExchangeFD");
            resources.ApplyResources(this.galsatoPutPageDestinationFD, "galsatoPutPageDestinationFD");
            resources.ApplyResources(this.galsatoPutPagePageRangeFD, "galsatoPutPagePageRangeFD");
            resources.ApplyResources(this.galsatoPutPageModeFD, "galsatoPutPageModeFD");
            resources.ApplyResources(this.galsatoPutPageFrequencyFD, "galsatoPutPageFrequencyFD");
            //
            // galsatoPutFieldFD
            //
            resources.ApplyResources(this.galsatoPutFieldFD, "galsatoPutFieldFD");
            this.galsatoPutFieldFD.FunctionName = "galsatoPutField";
            this.galsatoPutFieldFD.ParameterDescriptors.Add(this.galsatoPutFieldInstrumentFD);
            this.galsatoPutFieldFD.ParameterDescriptors.Add(this.galsatoPutFieldExchangeFD);
            this.galsatoPutFieldFD.ParameterDescriptors.Add(this.galsatoPutFieldSecTypeFD);
            this.galsatoPutFieldFD.ParameterDescriptors.Add(this.galsatoPutFieldFieldIdFD);
            this.galsatoPutFieldFD.ParameterDescriptors.Add(this.galsatoPutFieldValueFD);
            this.galsatoPutFieldFD.ParameterDescriptors.Add(this.galsatoPutFieldDestinationFD);
            this.galsatoPutFieldFD.ParameterDescriptors.Add(this.galsatoPutFieldModeFD);
            resources.ApplyResources(this.galsatoPutFieldInstrumentFD, "galsatoPutFieldInstrumentFD");
            resources.ApplyResources(this.galsatoPutFieldExchangeFD, "galsatoPutFieldExchangeFD");
            resources.ApplyResources(this.galsatoPutFieldSecTypeFD, "galsatoPutFieldSecTypeFD");
            resources.ApplyResources(this.galsatoPutFieldFieldIdFD, "galsatoPutFieldFieldIdFD");
            resources.ApplyResources(this.galsatoPutFieldValueFD, "galsatoPutFieldValueFD");
            resources.ApplyResources(this.galsatoPutFieldDestinationFD, "galsatoPutFieldDestinationFD");
            resources.ApplyResources(this.galsatoPutFieldModeFD, "galsatoPutFieldModeFD");
            //
            // adxExcelFunctionDescriptor1
            //
            resources.ApplyResources(this.adxExcelFunctionDescriptor1, "adxExcelFunctionDescriptor1");
            this.adxExcelFunctionDescriptor1.FunctionName = "galsatoPutRecord";
            this.adxExcelFunctionDescriptor1.ParameterDescriptors.Add(this.adxExcelParameterDescriptor4);
            this.adxExcelFunctionDescriptor1.ParameterDescriptors.Add(this.adxExcelParameterDescriptor5);
            this.adxExcelFunctionDescriptor1.ParameterDescriptors.Add(this.adxExcelParameterDescriptor6);
            this.adxExcelFunctionDescriptor1.ParameterDescriptors.Add(this.adxExcelParameterDescriptor7);
            this.adxExcelFunctionDescriptor1.ParameterDescriptors.Add(this.adxExcelParameterDescriptor8);
            this.adxExcelFunctionDescriptor1.ParameterDescriptors.Add(this.adxExcelParameterDescriptor9);
            this.adxExcelFunctionDescriptor1.ParameterDescriptors.Add(this.adxExcelParameterDescriptor10);
            this.adxExcelFunctionDescriptor1.ParameterDescriptors.Add(this.adxExcelParameterDescriptor11);
            resources.ApplyResources(this.adxExcelParameterDescriptor4, "adxExcelParameterDescriptor4");
            resources.ApplyResources(this.adxExcelParameterDescriptor5, "adxExcelParameterDescriptor5");
            resources.ApplyResources(this.adxExcelParameterDescriptor6, "adxExcelParameterDescriptor6");
            resources.ApplyResources(this.adxExcelParameterDescriptor7, "adxExcelParameterDescriptor7");
            resources.ApplyResources(this.adxExcelParameterDescriptor8, "adxExcelParameterDescriptor8");
            resources.ApplyResources(this.adxExcelParameterDescriptor9, "adxExcelParameterDescriptor9");
            resources.ApplyResources(this.adxExcelParameterDescriptor10, "adxExcelParameterDescriptor10");
            resources.ApplyResources(this.adxExcelParameterDescriptor11, "adxExcelParameterDescriptor11");
            //
            // galsatoIndexComposition
            //
            resources.ApplyResources(this.galsatoIndexComposition, "galsatoIndexComposition");
            this.galsatoIndexComposition.FunctionName = "galsatoIndexComposition";
            this.galsatoIndexComposition.ParameterDescriptors.Add(this.galsatoIndexCompositionInstrument);
            this.galsatoIndexComposition.ParameterDescriptors.Add(this.galsatoIndexCompositionTragetCell);
            this.galsatoIndexComposition.ParameterDescriptors.Add(this.adxExcelParameterDescriptor43);
            resources.ApplyResources(this.galsatoIndexCompositionInstrument, "galsatoIndexCompositionInstrument");
            resources.ApplyResources(this.galsatoIndexCompositionTragetCell, "galsatoIndexCompositionTragetCell");
            this.adxExcelParameterDescriptor43.AcceptAsArray = false;
            resources.ApplyResources(this.adxExcelParameterDescriptor43, "adxExcelParameterDescriptor43");
            //
            // adxExcelFunctionDescriptor2
            //
            resources.ApplyResources(this.adxExcelFunctionDescriptor2, "adxExcelFunctionDescriptor2");
            this.adxExcelFunctionDescriptor2.FunctionName = "galsatoYieldStructure";
            this.adxExcelFunctionDescriptor2.ParameterDescriptors.Add(this.adxExcelParameterDescriptor14);
            this.adxExcelFunctionDescriptor2.ParameterDescriptors.Add(this.adxExcelParameterDescriptor12);
            this.adxExcelFunctionDescriptor2.ParameterDescriptors.Add(this.adxExcelParameterDescriptor13);
            this.adxExcelFunctionDescriptor2.ParameterDescriptors.Add(this.adxExcelParameterDescriptor46);
            resources.ApplyResources(this.adxExcelParameterDescriptor14, "adxExcelParameterDescriptor14");
            resources.ApplyResources(this.adxExcelParameterDescriptor12, "adxExcelParameterDescriptor12");
            resources.ApplyResources(this.adxExcelParameterDescriptor13, "adxExcelParameterDescriptor13");
            this.adxExcelParameterDescriptor46.AcceptAsArray = false;
            resources.ApplyResources(this.adxExcelParameterDescriptor46, "adxExcelParameterDescriptor46");
            //
            // adxExcelFunctionDescriptor3
            //
            resources.ApplyResources(this.adxExcelFunctionDescriptor3, "adxExcelFunctionDescriptor3");
            this.adxExcelFunctionDescriptor3.FunctionName = "galsatoSymbol";
            //
            // adxExcelFunctionDescriptor4
            //
            resources.ApplyResources(this.adxExcelFunctionDescriptor4, "adxExcelFunctionDescriptor4");
            this.adxExcelFunctionDescriptor4.FunctionName = "galsatoConv";
            this.adxExcelFunctionDescriptor4.ParameterDescriptors.Add(this.adxExcelParameterDescriptor19);
            this.adxExcelParameterDescriptor19.AcceptAsArray = false;
            resources.ApplyResources(this.adxExcelParameterDescriptor19, "adxExcelParameterDescriptor19");
            //
            // adxExcelFunctionDescriptor5
            //
            resources.ApplyResources(this.adxExcelFunctionDescriptor5, "adxExcelFunctionDescriptor5");
            this.adxExcelFunctionDescriptor5.FunctionName = "galsatoConvSD";
            this.adxExcelFunctionDescriptor5.ParameterDescriptors.Add(this.adxExcelParameterDescriptor15);
            this.adxExcelParameterDescriptor15.AcceptAsArray = false;
            resources.ApplyResources(this.adxExcelParameterDescriptor15, "adxExcelParameterDescriptor15");
            //
            // adxExcelFunctionDescriptor6
            //
            resources.ApplyResources(this.adxExcelFunctionDescriptor6, "adxExcelFunctionDescriptor6");
            this.adxExcelFunctionDescriptor6.FunctionName = "galsatoConvED";
            this.adxExcelFunctionDescriptor6.ParameterDescriptors.Add(this.adxExcelParameterDescriptor17);
            this.adxExcelParameterDescriptor17.AcceptAsArray = false;
            resources.ApplyResources(this.adxExcelParameterDescriptor17, "adxExcelParameterDescriptor17");
            //
            // adxExcelFunctionDescriptor7
            //
            resources.ApplyResources(this.adxExcelFunctionDescriptor7, "adxExcelFunctionDescriptor7");
            this.adxExcelFunctionDescriptor7.FunctionName = "galsatoConvSort";
            this.adxExcelFunctionDescriptor7.ParameterDescriptors.Add(this.adxExcelParameterDescriptor22);
            this.adxExcelParameterDescriptor22.AcceptAsArray = false;
            resources.ApplyResources(this.adxExcelParameterDescriptor22, "adxExcelParameterDescriptor22");
            //
            // adxExcelFunctionDescriptor8
            //
            resources.ApplyResources(this.adxExcelFunctionDescriptor8, "adxExcelFunctionDescriptor8");
            this.adxExcelFunctionDescriptor8.FunctionName = "galsatoConvPeriod";
            this.adxExcelFunctionDescriptor8.ParameterDescriptors.Add(this.adxExcelParameterDescriptor23);
            this.adxExcelParameterDescriptor23.AcceptAsArray = false;
            resources.ApplyResources(this.adxExcelParameterDescriptor23, "adxExcelParameterDescriptor23");
            //
            // adxExcelFunctionDescriptor9
            //
            resources.ApplyResources(this.adxExcelFunctionDescriptor9, "adxExcelFunctionDescriptor9");
            this.adxExcelFunctionDescriptor9.FunctionName = "galsatoConvField";
            this.adxExcelFunctionDescriptor9.ParameterDescriptors.Add(this.adxExcelParameterDescriptor24);
            this.adxExcelParameterDescriptor24.AcceptAsArray = false;
            resources.ApplyResources(this.adxExcelParameterDescriptor24, "adxExcelParameterDescriptor24");
            //
            // adxExcelFunctionDescriptor10
            //
            resources.ApplyResources(this.adxExcelFunctionDescriptor10, "adxExcelFunctionDescriptor10");
            this.adxExcelFunctionDescriptor10.FunctionName = "galsatoConvHistory";
            this.adxExcelFunctionDescriptor10.ParameterDescriptors.Add(this.adxExcelParameterDescriptor25);
            this.adxExcelFunctionDescriptor10.ParameterDescriptors.Add(this.adxExcelParameterDescriptor26);
            this.adxExcelFunctionDescriptor10.ParameterDescriptors.Add(this.adxExcelParameterDescriptor27);
            this.adxExcelFunctionDescriptor10.ParameterDescriptors.Add(this.adxExcelParameterDescriptor29);
            this.adxExcelFunctionDescriptor10.ParameterDescriptors.Add(this.adxExcelParameterDescriptor28);
            this.adxExcelFunctionDescriptor10.ParameterDescriptors.Add(this.adxExcelParameterDescriptor30);
            this.adxExcelFunctionDescriptor10.ParameterDescriptors.Add(this.adxExcelParameterDescriptor31);
            this.adxExcelFunctionDescriptor10.ParameterDescriptors.Add(this.adxExcelParameterDescriptor32);
            this.adxExcelFunctionDescriptor10.ParameterDescriptors.Add(this.adxExcelParameterDescriptor33);
            this.adxExcelFunctionDescriptor10.ParameterDescriptors.Add(this.adxExcelParameterDescriptor34);
            this.adxExcelParameterDescriptor25.AcceptAsArray = false;
            resources.ApplyResources(this.adxExcelParameterDescriptor25, "adxExcelParameterDescriptor25");
            this.adxExcelParameterDescriptor26.AcceptAsArray = false;
            resources.ApplyResources(this.adxExcelParameterDescriptor26, "adxExcelParameterDescriptor26");
            this.adxExcelParameterDescriptor27.AcceptAsArray = false;
            resources.ApplyResources(this.adxExcelParameterDescriptor27, "adxExcelParameterDescriptor27");
            this.adxExcelParameterDescriptor29.AcceptAsArray = false;
            resources.ApplyResources(this.adxExcelParameterDescriptor29, "adxExcelParameterDescriptor29");
            this.adxExcelParameterDescriptor28.AcceptAsArray = false;
            resources.ApplyResources(this.adxExcelParameterDescriptor28, "adxExcelParameterDescriptor28");
            this.adxExcelParameterDescriptor30.AcceptAsArray = false;
            resources.ApplyResources(this.adxExcelParameterDescriptor30, "adxExcelParameterDescriptor30");
            this.adxExcelParameterDescriptor31.AcceptAsArray = false;
            resources.ApplyResources(this.adxExcelParameterDescriptor31, "adxExcelParameterDescriptor31");
            this.adxExcelParameterDescriptor32.AcceptAsArray = false;
            resources.ApplyResources(this.adxExcelParameterDescriptor32, "adxExcelParameterDescriptor32");
            this.adxExcelParameterDescriptor33.AcceptAsArray = false;
            resources.ApplyResources(this.adxExcelParameterDescriptor33, "adxExcelParameterDescriptor33");
            this.adxExcelParameterDescriptor34.AcceptAsArray = false;
            resources.ApplyResources(this.adxExcelParameterDescriptor34, "adxExcelParameterDescriptor34");
            //
            // adxExcelFunctionDescriptor11
            //
            resources.ApplyResources(this.adxExcelFunctionDescriptor11, "adxExcelFunctionDescriptor11");
            this.adxExcelFunctionDescriptor11.FunctionName = "galsatoConvFieldname";
            this.adxExcelFunctionDescriptor11.ParameterDescriptors.Add(this.adxExcelParameterDescriptor35);
            this.adxExcelParameterDescriptor35.AcceptAsArray = false;
            resources.ApplyResources(this.adxExcelParameterDescriptor35, "adxExcelParameterDescriptor35");
            //
            // adxExcelFunctionDescriptor12
            //
            resources.ApplyResources(this.adxExcelFunctionDescriptor12, "adxExcelFunctionDescriptor12");
            this.adxExcelFunctionDescriptor12.FunctionName = "galsatoIntradayHistoryAggregated";
            this.adxExcelFunctionDescriptor12.ParameterDescriptors.Add(this.adxExcelParameterDescriptor16);
            this.adxExcelFunctionDescriptor12.ParameterDescriptors.Add(this.adxExcelParameterDescriptor18);
            this.adxExcelFunctionDescriptor12.ParameterDescriptors.Add(this.adxExcelParameterDescriptor20);
            this.adxExcelFunctionDescriptor12.ParameterDescriptors.Add(this.adxExcelParameterDescriptor21);
            this.adxExcelFunctionDescriptor12.ParameterDescriptors.Add(this.adxExcelParameterDescriptor36);
            this.adxExcelFunctionDescriptor12.ParameterDescriptors.Add(this.adxExcelParameterDescriptor42);
            this.adxExcelParameterDescriptor16.AcceptAsArray = false;
            resources.ApplyResources(this.adxExcelParameterDescriptor16, "adxExcelParameterDescriptor16");
            this.adxExcelParameterDescriptor18.AcceptAsArray = false;
            resources.ApplyResources(this.adxExcelParameterDescriptor18, "adxExcelParameterDescriptor18");
            this.adxExcelParameterDescriptor20.AcceptAsArray = false;
            resources.ApplyResources(this.adxExcelParameterDescriptor20, "adxExcelParameterDescriptor20");
            this.adxExcelParameterDescriptor21.AcceptAsArray = false;
            resources.ApplyResources(this.adxExcelParameterDescriptor21, "adxExcelParameterDescriptor21");
            resources.ApplyResources(this.adxExcelParameterDescriptor36, "adxExcelParameterDescriptor36");
            this.adxExcelParameterDescriptor42.AcceptAsArray = false;
            resources.ApplyResources(this.adxExcelParameterDescriptor42, "adxExcelParameterDescriptor42");
            //
            // adxExcelFunctionDescriptor13
            //
            resources.ApplyResources(this.adxExcelFunctionDescriptor13, "adxExcelFunctionDescriptor13");
            this.adxExcelFunctionDescriptor13.FunctionName = "galsatoChain";
            this.adxExcelFunctionDescriptor13.ParameterDescriptors.Add(this.galsatoChain);
            this.adxExcelFunctionDescriptor13.ParameterDescriptors.Add(this.targetCell);
            this.adxExcelFunctionDescriptor13.ParameterDescriptors.Add(this.fieldIdList);
            this.adxExcelFunctionDescriptor13.ParameterDescriptors.Add(this.AdditionalOptions);
            this.adxExcelFunctionDescriptor13.ParameterDescriptors.Add(this.functionText);
            this.galsatoChain.AcceptAsArray = false;
            resources.ApplyResources(this.galsatoChain, "galsatoChain");
            this.targetCell.AcceptAsArray = false;
            resources.ApplyResources(this.targetCell, "targetCell");
            this.AdditionalOptions.AcceptAsArray = false;
            resources.ApplyResources(this.AdditionalOptions, "AdditionalOptions");
            resources.ApplyResources(this.fieldIdList, "fieldIdList");
            this.functionText.AcceptAsArray = false;
            resources.ApplyResources(this.functionText, "functionText");
            //
            // UDFFunctions
            //
            resources.ApplyResources(this, "$this");

        }
    }
}
