/*
 * Translates special-case search parameters on the form to and from LinkedTerms query conditions
 * and back. GetTerm reads a parameter's current value, builds comparison terms (often dates
 * computed from DateTime.Now) and stores a plain-text InputValue plus the InternalSearchField on
 * the result. SetTerm later takes such a stored LinkedTerms and rebuilds the parameter's value
 * from that InputValue, so both methods must agree on its format: enum member names for single
 * selects, and "lower<///>upper" with empty parts for open bounds in range parameters.
 * DoSpecialValueChange copies a base-value button's key into its paired ISIN/WKN/name text field.
 * The private helpers turn string or numeric bounds into >= / <= or equality terms, or parse
 * stored strings back into range values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MarketManager.Core;
using MarketManager.Data.Search;
using MarketManager.Ui.Search.Wrapper;

namespace MarketManager.Ui.Search.Parameters
{
    /// <summary>
    /// Diese Klasse ist für alle SuchParameterspezialbehandlungen auf der Maske zuständig.
    /// Zus. kommt noch die Klasse SSR.
    /// </summary>
    internal static class SearchParametersSpecialTreatment
    {
        /// <summary>
        /// Unit marker: when a helper's unit argument equals this string, CreateIntTerm multiplies
        /// both bounds by 1,000,000 and CreateIntRangeValue divides them by 1,000,000. Example: a
        /// bound of 5 becomes a term value of 5000000.
        /// </summary>
        private static string _millionKey = "(Mio.)";
        /// <summary>
        /// Separator between lower and upper bound in the InputValue of range parameters. GetTerm
        /// writes lower + separator + upper, leaving a side empty when that bound is unset, and
        /// SetTerm splits on it. Example: lower 3 and no upper gives "3&lt;///&gt;", which SetTerm
        /// reads back as from "3" and to null.
        /// </summary>
        private static string _parser = "<///>";


        /// <summary>
        /// Restores sp's value from a stored LinkedTerms, picking the branch by sp's runtime type.
        /// Returns false for BND_KONVERTIBEL terms and for any exception, which is logged;
        /// otherwise returns true, even when no branch or case set anything.
        /// </summary>
        public static Boolean SetTerm(SearchParameterBase sp, LinkedTerms terms)
        {
            // Everything below runs inside this try: an InputValue that is not an InputValue
            // member name, a null InputValue or a null Current term throws, is logged in the catch
            // and yields false.
            try{

                // The check reads the stored terms' internal field, so such terms are rejected for
                // every parameter type before sp is changed.
                if (terms.InternalSearchField == SearchField.BND_KONVERTIBEL) //"INT_BND_KONVERTIBEL_CB" zweimal ang. daher isset
                    return false; 

                // A bool parameter is only ever set to true here; a stored term that does not
                // match leaves its current value as it is.
                if (sp is SearchParameterBool)
                {
                    // Both the term's field and the internal search field must match before the
                    // checkbox is ticked; a null Current throws and ends in the catch.
                    if (terms.Current.Field == sp.Field)
                    {
                        if (sp.InternalSearchField == terms.InternalSearchField) //bei EWP UND RMF
                        {
                            ((SearchParameterBool)sp).Value = new SearchParameterValueBool(true);
                        }
                    }
                }
                else if (sp is SearchParameterSingleSelect)
                {
                    // For single selects the stored InputValue is the enum member name that
                    // GetTerm wrote, and the restored key is that same name.
                    SearchParameterSingleSelect sspss = (SearchParameterSingleSelect)sp;
                    // This switch reads sp's internal field, whereas the range branches further
                    // down switch on the stored terms' internal field.
                    switch (sp.InternalSearchField)
                    {
                        case SearchField.ERSTELLT_FILTER:
                            // Enum.Parse is case-sensitive and throws on a name outside
                            // InputValue, so the method returns false. A valid member that is not
                            // listed below leaves the value unchanged and still returns true.
                            InputValue valueCratedFilter = (InputValue)Enum.Parse(typeof(InputValue), terms.InputValue);
                            // Each listed case writes back the parsed member's own name. Example:
                            // "SEIT_3_WOCHEN" restores the key "SEIT_3_WOCHEN". The switch only
                            // filters which names are accepted for this field.
                            switch (valueCratedFilter)
                            {
                                case InputValue.SEIT_GESTERN:
                                    sspss.Value = new SearchParameterValueSingleSelect(InputValue.SEIT_GESTERN.ToString());
                                    break;

                                case InputValue.SEIT_2_TAGEN:
                                    sspss.Value = new SearchParameterValueSingleSelect(InputValue.SEIT_2_TAGEN.ToString());
                                    break;

                                case InputValue.SEIT_3_TAGEN:
                                    sspss.Value = new SearchParameterValueSingleSelect(InputValue.SEIT_3_TAGEN.ToString());
                                    break;

                                case InputValue.SEIT_EINER_WOCHE:
                                    sspss.Value = new SearchParameterValueSingleSelect(InputValue.SEIT_EINER_WOCHE.ToString());
                                    break;

                                case InputValue.SEIT_ZWEI_WOCHEN:
                                    sspss.Value = new SearchParameterValueSingleSelect(InputValue.SEIT_ZWEI_WOCHEN.ToString());
                                    break;

                                case InputValue.SEIT_3_WOCHEN:
                                    sspss.Value = new SearchParameterValueSingleSelect(InputValue.SEIT_3_WOCHEN.ToString());
                                    break;

                                case InputValue.SEIT_EINEM_MONAT:
                                    sspss.Value = new SearchParameterValueSingleSelect(InputValue.SEIT_EINEM_MONAT.ToString());
                                    break;

                                case InputValue.SEIT_ZWEI_MONATEN:
                                    sspss.Value = new SearchParameterValueSingleSelect(InputValue.SEIT_ZWEI_MONATEN.ToString());
                                    break;

                                case InputValue.SEIT_3_MONATEN:
                                    sspss.Value = new SearchParameterValueSingleSelect(InputValue.SEIT_3_MONATEN.ToString());
                                    break;

                                case InputValue.SEIT_6_MONATEN:
                                    sspss.Value = new SearchParameterValueSingleSelect(InputValue.SEIT_6_MONATEN.ToString());
                                    break;

                                case InputValue.SEIT_EINEM_JAHR:
                                    sspss.Value = new SearchParameterValueSingleSelect(InputValue.SEIT_EINEM_JAHR.ToString());
                                    break;

                                case InputValue.SEIT_2_JAHREN:
                                    sspss.Value = new SearchParameterValueSingleSelect(InputValue.SEIT_2_JAHREN.ToString());
                                    break;

                                case InputValue.SEIT_3_JAHREN:
                                    sspss.Value = new SearchParameterValueSingleSelect(InputValue.SEIT_3_JAHREN.ToString());
                                    break;

                                case InputValue.SEIT_4_JAHREN:
                                    sspss.Value = new SearchParameterValueSingleSelect(InputValue.SEIT_4_JAHREN.ToString());
                                    break;

                                // These two options become date lower bounds in GetTerm: midnight
                                // today and midnight tomorrow.
                                case InputValue.ZUKÜNFTIGE_TERMINE:
                                    sspss.Value = new SearchParameterValueSingleSelect(InputValue.ZUKÜNFTIGE_TERMINE.ToString());
                                    break;

                                case InputValue.ZUKÜNFTIGE_NUR_MORGEN:
                                    sspss.Value = new SearchParameterValueSingleSelect(InputValue.ZUKÜNFTIGE_NUR_MORGEN.ToString());
                                    break;
                            }
                            break;

                        // Only CALL and PUT are restored; GetTerm sends them as the term values
                        // "C" and "P".
                        case SearchField.TRADING_KIND:
                            InputValue trading = (InputValue)Enum.Parse(typeof(InputValue), terms.InputValue);
                            switch (trading)
                            {
                                case InputValue.CALL:
                                    sspss.Value = new SearchParameterValueSingleSelect(InputValue.CALL.ToString());
                                    break;

                                case InputValue.PUT:
                                    sspss.Value = new SearchParameterValueSingleSelect(InputValue.PUT.ToString());
                                    break;
                            }
                            break;

                        // The three ratio options map in GetTerm to the comparisons >0, <0 and !=0
                        // against "0".
                        case SearchField.EINSTIEGSRATIO:
                            InputValue str_Einstieg = (InputValue)Enum.Parse(typeof(InputValue), terms.InputValue);
                            switch (str_Einstieg)
                            {
                                case InputValue.ZWISCHEN_0_UND_10:
                                    sspss.Value = new SearchParameterValueSingleSelect(InputValue.ZWISCHEN_0_UND_10.ToString()); 
                                    break;
                                case InputValue.ZWISCHEN_MINUS10_UND_0: 
                                    sspss.Value = new SearchParameterValueSingleSelect(InputValue.ZWISCHEN_MINUS10_UND_0.ToString()); 
                                    break;
                                case InputValue.NICHT_NULL: 
                                    sspss.Value = new SearchParameterValueSingleSelect(InputValue.NICHT_NULL.ToString()); 
                                    break;
                            }
                            break;

                        // GetTerm turns EIN_TAG into the term value "True" and EINE_WOCHE into
                        // "False" on the same field.
                        case SearchField.ANLAGEHORIZONT:
                            InputValue str_Anlagehorizont = (InputValue)Enum.Parse(typeof(InputValue), terms.InputValue);
                            switch (str_Anlagehorizont)
                            {
                                case InputValue.EIN_TAG: 
                                    sspss.Value = new SearchParameterValueSingleSelect(InputValue.EIN_TAG.ToString()); 
                                    break;
                                case InputValue.EINE_WOCHE: 
                                    sspss.Value = new SearchParameterValueSingleSelect(InputValue.EINE_WOCHE.ToString()); 
                                    break;
                            }
                            break;

                        // Unlike the other single selects, the stored string is used as the key
                        // without parsing. GetTerm stores the enum name here, so a round trip
                        // restores that name; any other string is only checked later, when GetTerm
                        // parses the key.
                        case SearchField.CREATIONDATE:
                            sspss.Value = new SearchParameterValueSingleSelect(terms.InputValue);
                            break;

                        // Restores one of the five document type options; GetTerm sends the same
                        // names as term values.
                        case SearchField.Doctype:
                            InputValue str_Doctype = (InputValue)Enum.Parse(typeof(InputValue), terms.InputValue);
                            switch (str_Doctype)
                            {
                                case InputValue.ANA_FOND:
                                    sspss.Value = new SearchParameterValueSingleSelect(InputValue.ANA_FOND.ToString()); 
                                    break;
                                case InputValue.FAT_EFF:
                                    sspss.Value = new SearchParameterValueSingleSelect(InputValue.FAT_EFF.ToString()); 
                                    break;
                                case InputValue.STRATEGIE:
                                    sspss.Value = new SearchParameterValueSingleSelect(InputValue.STRATEGIE.ToString()); 
                                    break;
                                case InputValue.TRAD_INTRA:
                                    sspss.Value = new SearchParameterValueSingleSelect(InputValue.TRAD_INTRA.ToString()); 
                                    break;
                                case InputValue.ANA_TECN:
                                    sspss.Value = new SearchParameterValueSingleSelect(InputValue.ANA_TECN.ToString()); 
                                    break;
                            }
                            break;

                        // For a single-select parameter these two fields set nothing here and the
                        // method still returns true.
                        case SearchField.VERURSACHUNG:
                            break;

                        case SearchField.DOCUMENTDATE:
                            break;

                    }
                }
                else if (sp is SearchParameterIntRange)
                {
                    // Int ranges are restored from the "lower<///>upper" text that GetTerm wrote,
                    // not from the generated date terms.
                    SearchParameterIntRange spir = (SearchParameterIntRange)sp;

                    // StringSplitOptions.None keeps empty parts, so "<///>10" splits into "" and
                    // "10" and the empty lower side survives as its own element.
                    string[] values = terms.InputValue.Split(new string[] { _parser }, StringSplitOptions.None); //aufteilen bei _parser

                    // Split always returns at least one element, so index 0 exists; an empty part
                    // means an open lower bound.
                    string from = (values[0].Equals("") ? null : values[0]);
                    // A string without the separator yields one element, so the upper bound is
                    // null. Example: "5" gives from "5", to null; "<///>10" gives from null, to
                    // "10".
                    string to = (values.Length < 2 || values[1].Equals("") ? null : values[1]);

                    switch (terms.InternalSearchField)
                    {
                        case SearchField.MIN_ALTER: //KD
                            // For MIN_ALTER the two stored parts are the lower and upper bound,
                            // in the order in which GetTerm writes them.
                            spir.Value = CreateIntRangeValue(from, to);
                            break;

                        // The InputValue holds the raw integer bounds, not the dates GetTerm
                        // computed from them, so the same integers come back here.
                        case SearchField.ALTER: //FU
                            spir.Value = CreateIntRangeValue(from, to);
                            break;

                        // Restored like the other int ranges; GetTerm turns these integers into
                        // month offsets from now.
                        case SearchField.VERURSACHUNG:
                            spir.Value = CreateIntRangeValue(from, to);
                            break;
                    }
                }
                else if (sp is SearchParameterDateTimeRange)
                {
                    // Date ranges use the same separator format as int ranges, with each side
                    // written by DateTime.ToString in GetTerm.
                    SearchParameterDateTimeRange spdtr = (SearchParameterDateTimeRange)sp;
                    string[] values = terms.InputValue.Split(new string[] { _parser }, StringSplitOptions.None);

                    // An empty lower part becomes null, which CreateDateTimeRangeValue treats as
                    // an open bound.
                    string from = (values[0].Equals("") ? null : values[0]);
                    string to = (values.Length < 2 || values[1].Equals("") ? null : values[1]);

                    switch (terms.InternalSearchField)
                    {
                        // Parsing goes through CreateDateTimeRangeValue, where an unparseable side
                        // becomes an open bound instead of an exception.
                        case SearchField.DOCUMENTDATE:
                            spdtr.Value = CreateDateTimeRangeValue(from, to);
                            break;
                    }
                }
                // True means no exception occurred, not that a value was actually assigned.
                return true;
            }
            catch (Exception e)
            {
                // The failure is logged at Info level with the full exception text and not
                // rethrown; the caller only sees false.
                AppUtils.Logger.Info("Can not set Term for '" + sp.Name + "': " + e.ToString());//MM "Suchparameter kann nicht gesetzt werden" kein MM_L
                return false;
            }
        }

        /// <summary>
        /// Builds one LinkedTerms from sp's current value and returns it in a read-only collection.
        /// On success the collection holds exactly one entry, even if no term was added; on any
        /// exception it is empty. The entry carries InputValue and InternalSearchField, so SetTerm
        /// can later restore the parameter from it.
        /// </summary>
        public static ReadOnlyCollection<LinkedTerms> GetTerm(SearchParameterBase sp)
        {
            // Some date branches replace this object with the one a helper returns; when no case
            // matches, this empty instance is still added.
            LinkedTerms linkedTerms = new LinkedTerms();
            LinkedTermsCollection linkedTermsCollection = new LinkedTermsCollection();
            // Stays "" for parameter types that no branch handles; SetTerm would then split it
            // into a single empty part.
            string mergeValue = "";

            try
            {
                // For bool parameters mergeValue is Boolean.ToString, i.e. "True" or "False", and
                // in every listed case an unchecked box adds no term.
                if (sp is SearchParameterBool)
                {
                    // A parameter whose Value object is null throws here, and the catch returns an
                    // empty collection.
                    Boolean value = ((SearchParameterBool)sp).Value.Value;
                    mergeValue = value.ToString();

                    switch (sp.InternalSearchField)
                    {
                        // When checked, the term value is the negation of the checkbox, so a
                        // ticked box sends "False" for this field.
                        case SearchField.UND_AKTIVIERT:
                            if (value)
                            {
                                linkedTerms.Add(new Term(sp.Field, SearchParameterBase.DefaultOperationKey, (!value).ToString(), sp.TermValuePrefix));
                            }
                            break;

                        // Checked means the field must be greater than "0"; no prefix is dropped,
                        // unlike the date case below.
                        case SearchField.WPK:// HeadQuarterID
                            if (value)
                            {
                                linkedTerms.Add(new Term(sp.Field, Operator.Greater,"0",sp.TermValuePrefix));
                            }
                            break;

                        // When checked, the field must equal "True"; HEADQUARTER below is built
                        // the same way.
                        case SearchField.FONDSTOPF:
                            if (value)
                            {
                                linkedTerms.Add(new Term(sp.Field, SearchParameterBase.DefaultOperationKey, true.ToString(), sp.TermValuePrefix));
                            }
                            break;

                        // Same shape as FONDSTOPF: a ticked box adds field = "True".
                        case SearchField.HEADQUARTER:
                            if (value)
                            {
                                linkedTerms.Add(new Term(sp.Field, SearchParameterBase.DefaultOperationKey, true.ToString(), sp.TermValuePrefix));
                            }
                            break;

                        // Both fields send the parameter's own SearchValue as the term value
                        // instead of a fixed string.
                        case SearchField.FONDSVORGABEN:
                        case SearchField.ANALYSTENKOMMENTARE:
                            if (value)
                            {
                                if (sp is SearchParameterBool)
                                {
                                    SearchParameterBool spb = (SearchParameterBool)sp;
                                    linkedTerms.Add(new Term(sp.Field, SearchParameterBase.DefaultOperationKey, spb.SearchValue, sp.TermValuePrefix));
                                }
                            }
                            break;

                        case SearchField.DOCUMENTDATE_TODAY_OR_NEW:
                            if (value)
                            {
                                DateTime date = DateTime.Now;
                                // AddMonths clamps the day, so the 31st of a month maps to the
                                // last day of a shorter month two months earlier. This Term is
                                // built without a TermValuePrefix, unlike the other cases.
                                DateTime two_month_ago = date.AddMonths(-2);
                                linkedTerms.Add(new Term(sp.Field, Operator.MoreOrEqual, two_month_ago.ToString(SearchParameterDateTimeRange.DateTimeformat)));
                            }
                            break;
                        case SearchField.Doctype:
                            //Nichts machen da schon durch obere Klasse behandelt  (SearchWrapper Methode GetSearchingFields)
                            break;
                    }
                }
                else if (sp is SearchParameterSingleSelect)
                {
                    // The selected key must be an InputValue member name, or Enum.Parse throws and
                    // the collection comes back empty. mergeValue keeps that name so SetTerm can
                    // parse it back.
                    InputValue input_value = (InputValue)Enum.Parse(typeof(InputValue), ((SearchParameterSingleSelect)sp).Value.Key);
                    mergeValue = input_value.ToString();

                    switch (sp.InternalSearchField)
                    {
                        // Each option becomes a single lower bound relative to DateTime.Now, with
                        // no upper bound. The DateTime is turned into a string, and
                        // CreateDateTimeTerm parses it again and reformats it with DateTimeformat;
                        // both steps use the current culture. Example: SEIT_EINER_WOCHE adds field
                        // >= now minus 7 days.
                        case SearchField.ERSTELLT_FILTER:
                            switch (input_value)
                            {
                                case InputValue.SEIT_GESTERN:
                                    // The time of day is kept, so the bound is exactly 24 hours
                                    // back, not midnight.
                                    DateTime yesterday = DateTime.Now;
                                    yesterday = yesterday.AddDays(-1);
                                    linkedTerms = CreateDateTimeTerm(yesterday.ToString(), null, sp);
                                    break;

                                case InputValue.SEIT_2_TAGEN:
                                    DateTime two_days_ago = DateTime.Now;
                                    two_days_ago = two_days_ago.AddDays(-2);
                                    linkedTerms = CreateDateTimeTerm(two_days_ago.ToString(), null, sp);
                                    break;

                                case InputValue.SEIT_3_TAGEN:
                                    DateTime three_days_ago = DateTime.Now;
                                    three_days_ago = three_days_ago.AddDays(-3);
                                    linkedTerms = CreateDateTimeTerm(three_days_ago.ToString(), null, sp);
                                    break;

                                case InputValue.SEIT_EINER_WOCHE:
                                    DateTime week_ago = DateTime.Now;
                                    week_ago = week_ago.AddDays(-7);
                                    linkedTerms = CreateDateTimeTerm(week_ago.ToString(), null, sp);
                                    break;

                                case InputValue.SEIT_ZWEI_WOCHEN:
                                    DateTime two_weeks_ago = DateTime.Now;
                                    two_weeks_ago = two_weeks_ago.AddDays(-14);
                                    linkedTerms = CreateDateTimeTerm(two_weeks_ago.ToString(), null, sp);
                                    break;

                                case InputValue.SEIT_3_WOCHEN:
                                    DateTime three_weeks_ago = DateTime.Now;
                                    three_weeks_ago = three_weeks_ago.AddDays(-21);
                                    linkedTerms = CreateDateTimeTerm(three_weeks_ago.ToString(), null, sp);
                                    break;

                                // Month options use AddMonths, so the span varies with month
                                // length instead of being a fixed count of days.
                                case InputValue.SEIT_EINEM_MONAT:
                                    DateTime one_month_ago = DateTime.Now;
                                    one_month_ago = one_month_ago.AddMonths(-1);
                                    linkedTerms = CreateDateTimeTerm(one_month_ago.ToString(), null, sp);
                                    break;

                                case InputValue.SEIT_ZWEI_MONATEN:
                                    DateTime two_month_ago = DateTime.Now;
                                    two_month_ago = two_month_ago.AddMonths(-2);
                                    linkedTerms = CreateDateTimeTerm(two_month_ago.ToString(), null, sp);
                                    break;

                                case InputValue.SEIT_3_MONATEN:
                                    DateTime three_month_ago = DateTime.Now;
                                    three_month_ago = three_month_ago.AddMonths(-3);
                                    linkedTerms = CreateDateTimeTerm(three_month_ago.ToString(), null, sp);
                                    break;

                                case InputValue.SEIT_6_MONATEN:
                                    DateTime six_month_ago = DateTime.Now;
                                    six_month_ago = six_month_ago.AddMonths(-6);
                                    linkedTerms = CreateDateTimeTerm(six_month_ago.ToString(), null, sp);
                                    break;

                                // Year options use AddYears; on 29 February the result is clamped
                                // to 28 February.
                                case InputValue.SEIT_EINEM_JAHR:
                                    DateTime one_year_ago = DateTime.Now;
                                    one_year_ago = one_year_ago.AddYears(-1);
                                    linkedTerms = CreateDateTimeTerm(one_year_ago.ToString(), null, sp);
                                    break;

                                case InputValue.SEIT_2_JAHREN:
                                    DateTime two_year_ago = DateTime.Now;
                                    two_year_ago = two_year_ago.AddYears(-2);
                                    linkedTerms = CreateDateTimeTerm(two_year_ago.ToString(), null, sp);
                                    break;

                                case InputValue.SEIT_3_JAHREN:
                                    DateTime three_year_ago = DateTime.Now;
                                    three_year_ago = three_year_ago.AddYears(-3);
                                    linkedTerms = CreateDateTimeTerm(three_year_ago.ToString(), null, sp);
                                    break;

                                case InputValue.SEIT_4_JAHREN:
                                    DateTime four_year_ago = DateTime.Now;
                                    four_year_ago = four_year_ago.AddYears(-4);
                                    linkedTerms = CreateDateTimeTerm(four_year_ago.ToString(), null, sp);
                                    break;

                                // The time is cut to 00:00, so the bound includes everything from
                                // the start of today onward.
                                case InputValue.ZUKÜNFTIGE_TERMINE:
                                    DateTime future_start = DateTime.Now;
                                    DateTime now = new DateTime(future_start.Year, future_start.Month, future_start.Day, 0, 0, 0);
                                    linkedTerms = CreateDateTimeTerm(now.ToString(), null, sp);
                                    break;
                                // Only a lower bound at midnight tomorrow is produced; no upper
                                // bound is added to the terms.
                                case InputValue.ZUKÜNFTIGE_NUR_MORGEN:
                                    DateTime next_start = DateTime.Now;
                                    DateTime morgen = next_start.Date.AddDays(1);
                                    linkedTerms = CreateDateTimeTerm(morgen.ToString(), null, sp);
                                    break;
                            }
                            break;

                        // CALL and PUT become "C" and "P" on the field with the default operator.
                        case SearchField.TRADING_KIND:
                            switch (input_value)
                            {
                                case InputValue.CALL:
                                    linkedTerms.Add(new Term(sp.Field, SearchParameterBase.DefaultOperationKey, "C", sp.TermValuePrefix));
                                    break;

                                case InputValue.PUT:
                                    linkedTerms.Add(new Term(sp.Field, SearchParameterBase.DefaultOperationKey, "P", sp.TermValuePrefix));
                                    break;
                            }
                            break;

                        // Each option becomes one comparison with "0": greater for
                        // ZWISCHEN_0_UND_10, smaller for ZWISCHEN_MINUS10_UND_0, not equal for
                        // NICHT_NULL.
                        case SearchField.EINSTIEGSRATIO:
                            switch (input_value)
                            {
                                case InputValue.ZWISCHEN_0_UND_10:
                                    linkedTerms.Add(new Term(sp.Field, Operator.Greater, "0", sp.TermValuePrefix));
                                    break;

                                case InputValue.ZWISCHEN_MINUS10_UND_0:
                                    linkedTerms.Add(new Term(sp.Field, Operator.Smaller, "0", sp.TermValuePrefix));
                                    break;

                                case InputValue.NICHT_NULL:
                                    linkedTerms.Add(new Term(sp.Field, Operator.NotEqual, "0", sp.TermValuePrefix));
                                    break;
                            }
                            break;

                        // The two horizons are stored as a boolean on one field: EIN_TAG sends
                        // "True", EINE_WOCHE "False".
                        case SearchField.ANLAGEHORIZONT:
                            switch (input_value)
                            {
                                case InputValue.EIN_TAG:
                                    linkedTerms.Add(new Term(sp.Field, SearchParameterBase.DefaultOperationKey, true.ToString(), sp.TermValuePrefix));
                                    break;

                                case InputValue.EINE_WOCHE:
                                    linkedTerms.Add(new Term(sp.Field, SearchParameterBase.DefaultOperationKey, false.ToString(), sp.TermValuePrefix));
                                    break;
                            }
                            break;

                        // The term value is the option's own name, the same text that goes into
                        // mergeValue.
                        case SearchField.Doctype:
                            switch (input_value)
                            {
                                case InputValue.ANA_FOND:
                                    linkedTerms.Add(new Term(sp.Field, SearchParameterBase.DefaultOperationKey, "ANA_FOND", sp.TermValuePrefix));
                                    break;

                                case InputValue.FAT_EFF:
                                    linkedTerms.Add(new Term(sp.Field, SearchParameterBase.DefaultOperationKey, "FAT_EFF", sp.TermValuePrefix));
                                    break;

                                case InputValue.STRATEGIE:
                                    linkedTerms.Add(new Term(sp.Field, SearchParameterBase.DefaultOperationKey, "STRATEGIE", sp.TermValuePrefix));
                                    break;

                                case InputValue.TRAD_INTRA:
                                    linkedTerms.Add(new Term(sp.Field, SearchParameterBase.DefaultOperationKey, "TRAD_INTRA", sp.TermValuePrefix));
                                    break;

                                case InputValue.ANA_TECN:
                                    linkedTerms.Add(new Term(sp.Field, SearchParameterBase.DefaultOperationKey, "ANA_TECN", sp.TermValuePrefix));
                                    break;
                            }
                            break;

                        // Builds a range on two separate fields, "start" >= the computed moment
                        // and "end" <= now, instead of on sp.Field. Example: SEIT_3_MONATEN gives
                        // start >= now minus 3 months and end <= now.
                        case SearchField.CREATIONDATE://DocStatus

                            // An option not listed below keeps this value, so the range becomes
                            // start >= now and end <= now, which is almost zero in width.
                            DateTime start_time_second = DateTime.Now;
                            switch (input_value)
                            {
                                case InputValue.SEIT_EINER_WOCHE:
                                    start_time_second = DateTime.Now;
                                    start_time_second = start_time_second.AddDays(-7);
                                    break;

                                case InputValue.SEIT_EINEM_MONAT:
                                    start_time_second = DateTime.Now;
                                    start_time_second = start_time_second.AddMonths(-1);
                                    break;

                                case InputValue.SEIT_3_MONATEN:
                                    start_time_second = DateTime.Now;
                                    start_time_second = start_time_second.AddMonths(-3);
                                    break;

                                case InputValue.SEIT_6_MONATEN:
                                    start_time_second = DateTime.Now;
                                    start_time_second = start_time_second.AddMonths(-6);
                                    break;

                                case InputValue.SEIT_EINEM_JAHR:
                                    start_time_second = DateTime.Now;
                                    // Twelve months back gives the same calendar date as
                                    // AddYears(-1).
                                    start_time_second = start_time_second.AddMonths(-12);
                                    break;
                            }
                            // The moment is turned into a string here and parsed back by the
                            // helper with Convert.ToDateTime in the same culture.
                            string from_For_Doc_Status = start_time_second.ToString();
                            DateTime to_For_Doc_Status = DateTime.Now;
                            // This overload takes explicit field names and a prefix rather than
                            // the parameter, which is how the "start" and "end" fields are chosen.
                            linkedTerms = CreateDateTimeTerm(from_For_Doc_Status, to_For_Doc_Status.ToString(), "start", "end", sp.TermValuePrefix);//Datum hat 2 Felder da diese Func
                            linkedTerms.InputValue = mergeValue;
                            break;
                        // For single selects these fields produce no term; only mergeValue and the
                        // internal field are stored.
                        case SearchField.VERURSACHUNG:
                            break;
                        case SearchField.DOCUMENTDATE:
                            break;
                    }
                }
                else if (sp is SearchParameterIntRange)
                {
                    // Int ranges are sent as date conditions computed from now, while mergeValue
                    // keeps the raw integers for SetTerm.
                    SearchParameterIntRange spir = (SearchParameterIntRange)sp;
                    // Example: lower 2 and higher 5 give "2<///>5", lower 2 alone gives "2<///>".
                    // An empty range leaves mergeValue as "".
                    if (!spir.IsValueNullOrEmpty)
                    {
                        mergeValue += spir.Value.LowerValue.HasValue ? spir.Value.LowerValue.ToString() : "";
                        mergeValue += _parser;
                        mergeValue += spir.Value.HigherValue.HasValue ? spir.Value.HigherValue.ToString() : "";
                    }
                    // A null string is an open bound and is skipped by CreateDateTimeTerm.
                    string FromDate = null, ToDate = null;
                    switch (sp.InternalSearchField)
                    {
                        // Alter der Fonds
                        case SearchField.ALTER:
                            //Process the range, if HigherValue is not null, then get a value from HigherValue and lower value to long value
                            //HigherValue corresponding to FromTime , LowerValue corresponding to ToTime
                            if (spir.Value.HigherValue.HasValue)
                            {
                                // Years are added, not subtracted, so a positive value lies in the
                                // future and a negative one in the past. Example: higher 3 gives
                                // an upper bound of now plus 3 years.
                                DateTime year = DateTime.Now;
                                year = year.AddYears(spir.Value.HigherValue.Value);
                                ToDate = year.ToString();
                            }
                            // The lower value becomes the lower date bound in the same direction,
                            // so the input sign decides past or future.
                            if (spir.Value.LowerValue.HasValue)
                            {
                                DateTime year = DateTime.Now;
                                year = year.AddYears(spir.Value.LowerValue.Value);
                                FromDate = year.ToString();
                            }

                            // FromDate becomes a >= term and ToDate a <= term on sp.Field; a
                            // missing side adds no term.
                            linkedTerms = CreateDateTimeTerm(FromDate, ToDate, spir);
                            break;
                        // KD Min.Alter
                        case SearchField.MIN_ALTER:
                            // Here the years are subtracted, so the higher value gives the earlier
                            // date; the call below swaps the arguments so the earlier date becomes
                            // the lower bound.
                            if (spir.Value.HigherValue.HasValue)
                            {
                                DateTime year = DateTime.Now;
                                year = year.AddYears(-spir.Value.HigherValue.Value);
                                ToDate = year.ToString();
                            }
                            if (spir.Value.LowerValue.HasValue)
                            {
                                DateTime year = DateTime.Now;
                                year = year.AddYears(-spir.Value.LowerValue.Value);
                                FromDate = year.ToString();
                            }

                            // Example: lower 2, higher 5 gives ToDate = now minus 5 years and
                            // FromDate = now minus 2 years, so the terms are field >= now-5y and
                            // field <= now-2y.
                            linkedTerms = CreateDateTimeTerm(ToDate /*Fromtime*/, FromDate/*ToTime*/, spir);
                            break;

                        //"VERURSACHUNG"
                        case SearchField.VERURSACHUNG:
                            // Months are added with the input's own sign. Example: lower -6 and
                            // higher 0 give field >= now minus 6 months and field <= now.
                            if (spir.Value.HigherValue.HasValue)
                            {
                                DateTime year = DateTime.Now;
                                year = year.AddMonths(spir.Value.HigherValue.Value);
                                ToDate = year.ToString();
                            }
                            if (spir.Value.LowerValue.HasValue)
                            {
                                DateTime year = DateTime.Now;
                                year = year.AddMonths(spir.Value.LowerValue.Value);
                                FromDate = year.ToString();
                            }
                            // Same >= / <= shape on sp.Field as the ALTER case, with month offsets
                            // instead of years.
                            linkedTerms = CreateDateTimeTerm(FromDate, ToDate, spir);
                            break;
                    }
                }
                else if (sp is SearchParameterDateTimeRange)
                {
                    // Only DOCUMENTDATE is handled for date ranges; any other field adds no terms
                    // and keeps mergeValue "".
                    switch (sp.InternalSearchField)
                    {
                        // reuse searchResultGrid Modul
                        case SearchField.DOCUMENTDATE:
                            // The separator is always written here, so a range with neither bound
                            // set still stores "<///>".
                            SearchParameterDateTimeRange spdtr = (SearchParameterDateTimeRange)sp;
                            // The saved string uses the default DateTime.ToString format of the
                            // current culture, and SetTerm parses it back with the same
                            // culture.
                            mergeValue += spdtr.Value.LowerValue.HasValue ? spdtr.Value.LowerValue.ToString() : "";
                            mergeValue += _parser;
                            mergeValue += spdtr.Value.HigherValue.HasValue ? spdtr.Value.HigherValue.ToString() : "";

                            // The bounds are converted to strings and parsed back by the helper,
                            // which then formats them with DateTimeformat.
                            string fromTime = null, toTime = null;
                            if (spdtr.Value.LowerValue.HasValue)
                            {
                                DateTime lower = (DateTime)spdtr.Value.LowerValue;
                                fromTime = lower.ToString();
                            }
                            if (spdtr.Value.HigherValue.HasValue)
                            {
                                DateTime higher = (DateTime)spdtr.Value.HigherValue;
                                toTime = higher.ToString();
                            }

                            // Unlike CREATIONDATE, both bounds use the default operator on the
                            // fields "start" and "end" instead of >= and <=.
                            linkedTerms = CreateDateTimeTermEqualsOperator(fromTime, toTime, "start", "end", sp.TermValuePrefix);
                            linkedTerms.InputValue = mergeValue;
                            break;
                    }
                }

                // Set for every branch so that SetTerm receives the stored text, including cases
                // that added no term.
                linkedTerms.InputValue = mergeValue;
                // SetTerm's range branches switch on this copied field, so it has to match the
                // parameter's own internal field.
                linkedTerms.InternalSearchField = sp.InternalSearchField;
                // Exactly one LinkedTerms is added per call; callers get an empty collection only
                // through the catch.
                linkedTermsCollection.Add(linkedTerms);
            }
            catch (Exception e)
            {
                // Logged at Info level and not rethrown.
                AppUtils.Logger.Info("Can not get Term from '" + sp.Name + "': " + e.ToString());
                // Clearing guarantees an empty result, so callers never see a partly built entry.
                linkedTermsCollection.Clear();
                return linkedTermsCollection.AsReadOnly();
            }
            return linkedTermsCollection.AsReadOnly();
        }

        /// <summary>
        /// Reacts to a base-value function button: it finds the paired ISIN/WKN/name text field,
        /// enables and activates it and copies the button's value key into it. sp.Id picks the
        /// pair; any other id does nothing. Each pair needs the text field to exist in parameters
        /// as a SearchParameterText and sp to be a SearchParameterFunction, otherwise the cast or
        /// member access throws and nothing here catches it.
        /// </summary>
        public static void DoSpecialValueChange(SearchParameterBase sp, Dictionary<String, SearchParameterBase> parameters)
        {
            //Buttons die das BaseValue in ISIN_WKN_NAME_TB zeigen!
            String key = sp.Id;
            // Holds the looked-up text field for whichever case matches.
            SearchParameterBase isin_wkn_name_textfield = null;

            // The id decides the pairing by naming: "<PREFIX>_BASE_VALUE_BUTTON" goes to
            // "<PREFIX>_ISIN_WKN_NAME_TB".
            switch (key)
            {
                // Futures pair: the text field is enabled with cause byValueChange, marked as in
                // the user config and active before its value is set.
                case "FUT_BASE_VALUE_BUTTON":
                    isin_wkn_name_textfield = SearchParameters.GetSearchParamterByKey("FUT_ISIN_WKN_NAME_TB", parameters);
                    SearchParameterFunction spf_FUT_BASE_VALUE = (SearchParameterFunction)sp;
                    SearchParameterText spt_FUT_ISIN_WKN_NAME_TB = (SearchParameterText)isin_wkn_name_textfield;
                    // The enabling cause byValueChange is passed through to SetEnabling, which
                    // decides how it is handled.
                    spt_FUT_ISIN_WKN_NAME_TB.SetEnabling(true, EnablingCause.byValueChange);
                    spt_FUT_ISIN_WKN_NAME_TB.IsInUserConfig = true;
                    spt_FUT_ISIN_WKN_NAME_TB.IsActive = true;
                    // The copied text is the button value's Key, not a display text.
                    spt_FUT_ISIN_WKN_NAME_TB.Value = new SearchParameterValueText(spf_FUT_BASE_VALUE.Value.Key);
                    break;
                // Options pair, handled with the same four steps as the futures case.
                case "OPTION_BASE_VALUE_BUTTON":
                    isin_wkn_name_textfield = SearchParameters.GetSearchParamterByKey("OPTION_ISIN_WKN_NAME_TB", parameters);
                    SearchParameterFunction spf_OPTION_BASE_VALUE = (SearchParameterFunction)sp;
                    SearchParameterText spt_OPTION_ISIN_WKN_NAME_TB = (SearchParameterText)isin_wkn_name_textfield;
                    spt_OPTION_ISIN_WKN_NAME_TB.SetEnabling(true, EnablingCause.byValueChange);
                    spt_OPTION_ISIN_WKN_NAME_TB.IsInUserConfig = true;
                    spt_OPTION_ISIN_WKN_NAME_TB.IsActive = true;
                    spt_OPTION_ISIN_WKN_NAME_TB.Value = new SearchParameterValueText(spf_OPTION_BASE_VALUE.Value.Key);
                    break;
                // Warrants pair, same steps with its own text field.
                case "WARRANT_BASE_VALUE_BUTTON":
                    isin_wkn_name_textfield = SearchParameters.GetSearchParamterByKey("WARRANT_ISIN_WKN_NAME_TB", parameters);
                    SearchParameterFunction spf_WARRANT_BASE_VALUE = (SearchParameterFunction)sp;
                    SearchParameterText spt_WARRANT_ISIN_WKN_NAME_TB = (SearchParameterText)isin_wkn_name_textfield;
                    spt_WARRANT_ISIN_WKN_NAME_TB.SetEnabling(true, EnablingCause.byValueChange);
                    spt_WARRANT_ISIN_WKN_NAME_TB.IsInUserConfig = true;
                    spt_WARRANT_ISIN_WKN_NAME_TB.IsActive = true;
                    spt_WARRANT_ISIN_WKN_NAME_TB.Value = new SearchParameterValueText(spf_WARRANT_BASE_VALUE.Value.Key);
                    break;
                // Certificates pair, same steps with its own text field.
                case "CERT_BASE_VALUE_BUTTON":
                    isin_wkn_name_textfield = SearchParameters.GetSearchParamterByKey("CERT_ISIN_WKN_NAME_TB", parameters);
                    SearchParameterFunction spf_CERT_BASE_VALUE = (SearchParameterFunction)sp;
                    SearchParameterText spt_CERT_ISIN_WKN_NAME_TB = (SearchParameterText)isin_wkn_name_textfield;
                    spt_CERT_ISIN_WKN_NAME_TB.SetEnabling(true, EnablingCause.byValueChange);
                    spt_CERT_ISIN_WKN_NAME_TB.IsInUserConfig = true;
                    spt_CERT_ISIN_WKN_NAME_TB.IsActive = true;
                    spt_CERT_ISIN_WKN_NAME_TB.Value = new SearchParameterValueText(spf_CERT_BASE_VALUE.Value.Key);
                    break;
                // Leverage products pair, same steps with its own text field.
                case "LEVERAGE_PRODUCTS_BASE_VALUE_BUTTON":
                    isin_wkn_name_textfield = SearchParameters.GetSearchParamterByKey("LEVERAGE_PRODUCTS_ISIN_WKN_NAME_TB", parameters);
                    SearchParameterFunction spf_LEVERAGE_PRODUCTS_BASE_VALUE = (SearchParameterFunction)sp;
                    SearchParameterText spt_LEVERAGE_PRODUCTS_ISIN_WKN_NAME_TB = (SearchParameterText)isin_wkn_name_textfield;
                    spt_LEVERAGE_PRODUCTS_ISIN_WKN_NAME_TB.SetEnabling(true, EnablingCause.byValueChange);
                    spt_LEVERAGE_PRODUCTS_ISIN_WKN_NAME_TB.IsInUserConfig = true;
                    spt_LEVERAGE_PRODUCTS_ISIN_WKN_NAME_TB.IsActive = true;
                    spt_LEVERAGE_PRODUCTS_ISIN_WKN_NAME_TB.Value = new SearchParameterValueText(spf_LEVERAGE_PRODUCTS_BASE_VALUE.Value.Key);
                    break;
                // Research pair, same steps with its own text field.
                case "DZ_RESEARCH_BASE_VALUE_BUTTON":
                    isin_wkn_name_textfield = SearchParameters.GetSearchParamterByKey("DZ_RESEARCH_ISIN_WKN_NAME_TB", parameters);
                    SearchParameterFunction spf_DZ_RESEARCH_BASE_VALUE = (SearchParameterFunction)sp;
                    SearchParameterText spt_DZ_RESEARCH_ISIN_WKN_NAME_TB = (SearchParameterText)isin_wkn_name_textfield;
                    spt_DZ_RESEARCH_ISIN_WKN_NAME_TB.SetEnabling(true, EnablingCause.byValueChange);
                    spt_DZ_RESEARCH_ISIN_WKN_NAME_TB.IsInUserConfig = true;
                    spt_DZ_RESEARCH_ISIN_WKN_NAME_TB.IsActive = true;
                    spt_DZ_RESEARCH_ISIN_WKN_NAME_TB.Value = new SearchParameterValueText(spf_DZ_RESEARCH_BASE_VALUE.Value.Key); 
                    break;
                // Second research pair, same steps with its own text field.
                case "GARVELIA_RESEARCH_BASE_VALUE_BUTTON":
                    isin_wkn_name_textfield = SearchParameters.GetSearchParamterByKey("GARVELIA_RESEARCH_ISIN_WKN_NAME_TB", parameters);
                    SearchParameterFunction spf_GARVELIA_RESEARCH_BASE_VALUE = (SearchParameterFunction)sp;
                    SearchParameterText spt_GARVELIA_RESEARCH_ISIN_WKN_NAME_TB = (SearchParameterText)isin_wkn_name_textfield;
                    spt_GARVELIA_RESEARCH_ISIN_WKN_NAME_TB.SetEnabling(true, EnablingCause.byValueChange);
                    spt_GARVELIA_RESEARCH_ISIN_WKN_NAME_TB.IsInUserConfig = true;
                    spt_GARVELIA_RESEARCH_ISIN_WKN_NAME_TB.IsActive = true;
                    spt_GARVELIA_RESEARCH_ISIN_WKN_NAME_TB.Value = new SearchParameterValueText(spf_GARVELIA_RESEARCH_BASE_VALUE.Value.Key);
                    break;
                
            }
        }


        #region Helper Methods

        /// <summary>
        /// Builds a numeric range as a &gt;= term on sp.Field plus, when to is set, a &lt;= term,
        /// scaling both by one million when unit is the million marker. Example: from 5, to 12 with
        /// "(Mio.)" gives &gt;= 5000000 and &lt;= 12000000.
        /// </summary>
        private static LinkedTerms CreateIntTerm(int? from, int? to, SearchParameterBase sp, string unit)
        {
            LinkedTerms linkedTerms = new LinkedTerms();
            Term term = null;
            // Convert.ToDecimal on a null int? receives a null object and returns 0, so a missing
            // lower bound becomes ">= 0".
            decimal tmp = System.Convert.ToDecimal(from);

            if(unit != null && unit.Equals(_millionKey))
            {
                // Multiplying in decimal avoids int overflow: 5000 becomes 5000000000, which int
                // could not hold.
                tmp = tmp * 1000000;
            }

            // The lower term is always created and stored as Head, even when from was null.
            term = new Term(sp.Field, Operator.MoreOrEqual, tmp.ToString(), sp.TermValuePrefix); 
            linkedTerms.Head = term;
            // The upper term is optional; without it the range is only bounded below.
            if (to != null)
            {
                decimal tmp1 = System.Convert.ToDecimal(to);
                if (unit != null && unit.Equals(_millionKey))
                {
                    tmp1 = tmp1 * 1000000;
                }
                term = new Term(sp.Field, Operator.LessOrEqual, tmp1.ToString(), sp.TermValuePrefix);
                // The upper term is attached through Tail.Next, and only when Tail is non-null.
                if (linkedTerms.Tail != null)
                {
                    linkedTerms.Tail.Next = term;
                }
            }
            return linkedTerms;
        }


        /// <summary>
        /// Turns optional string bounds into a &gt;= and a &lt;= term on sp.Field, reformatted with
        /// DateTimeformat. Null strings add nothing, so null and null give an empty LinkedTerms.
        /// </summary>
        private static LinkedTerms CreateDateTimeTerm(String from, String to, SearchParameterBase sp)
        {
            LinkedTerms linkedTerms = new LinkedTerms();
            Term term = null;
            // A null string is an open bound, not an error.
            if (from != null)
            {
                // Convert.ToDateTime parses in the current culture and throws FormatException on
                // unparseable text; the callers' catch then returns an empty collection.
                DateTime tmp = System.Convert.ToDateTime(from);
                term = new Term(sp.Field, Operator.MoreOrEqual, tmp.ToString(SearchParameterDateTimeRange.DateTimeformat), sp.TermValuePrefix);
                linkedTerms.Add(term);
            }
            // The upper bound uses <=, so a moment equal to the bound still matches.
            if (to != null)
            {
                DateTime tmp = System.Convert.ToDateTime(to);
                term = new Term(sp.Field, Operator.LessOrEqual, tmp.ToString(SearchParameterDateTimeRange.DateTimeformat), sp.TermValuePrefix);
                linkedTerms.Add(term);
            }
            return linkedTerms;
        }

        /// <summary>
        /// Like CreateDateTimeTerm, but the bounds go to the named fields with the default operator
        /// instead of &gt;= and &lt;=; a null string adds no term.
        /// </summary>
        private static LinkedTerms CreateDateTimeTermEqualsOperator(String from, String to, String fieldFrom, String fieldTo, string termValuePrefix)
        {
            LinkedTerms linkedTerms = new LinkedTerms();
            Term term = null;
            if (from != null)
            {
                DateTime tmp = System.Convert.ToDateTime(from);
                term = new Term(fieldFrom, SearchParameterBase.DefaultOperationKey, tmp.ToString(SearchParameterDateTimeRange.DateTimeformat), termValuePrefix);
                linkedTerms.Add(term);
            }
            if (to != null)
            {
                DateTime tmp = System.Convert.ToDateTime(to);
                term = new Term(fieldTo, SearchParameterBase.DefaultOperationKey, tmp.ToString(SearchParameterDateTimeRange.DateTimeformat), termValuePrefix);
                linkedTerms.Add(term);
            }
            return linkedTerms;
        }

        /// <summary>
        /// Used for the "start"/"end" field pair: fieldFrom gets a &gt;= term and fieldTo a &lt;=
        /// term, with the given prefix on both.
        /// </summary>
        private static LinkedTerms CreateDateTimeTerm(String from, String to, String fieldFrom, String fieldTo, string termValuePrefix)
        {
            LinkedTerms linkedTerms = new LinkedTerms();
            Term term = null;
            if (from != null)
            {
                DateTime tmp = System.Convert.ToDateTime(from);
                term = new Term(fieldFrom, Operator.MoreOrEqual, tmp.ToString(SearchParameterDateTimeRange.DateTimeformat), termValuePrefix);
                linkedTerms.Add(term);
            }
            if (to != null)
            {
                DateTime tmp = System.Convert.ToDateTime(to);
                term = new Term(fieldTo, Operator.LessOrEqual, tmp.ToString(SearchParameterDateTimeRange.DateTimeformat), termValuePrefix);
                linkedTerms.Add(term);
            }
            return linkedTerms;
        }

        /// <summary>
        /// Unparseable or null inputs become open bounds, not errors. Parsing uses the
        /// current culture, in which GetTerm writes the values.
        /// </summary>
        private static SearchParameterValueRangeBase<DateTime> CreateDateTimeRangeValue(String from, String to)
        {
            // The current culture's format matches the default DateTime.ToString that GetTerm used
            // to write the text.
            System.Globalization.DateTimeFormatInfo dateInfo = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
            DateTime? lignValue = null, higValue = null;
            // These start values do not matter: TryParse overwrites the out variable and sets it
            // to DateTime.MinValue on failure, so only the nullables carry the open bound.
            DateTime lignValue1 =DateTime.MaxValue,higValue1=DateTime.MaxValue ;

            // TryParse returns false for null or empty text, so "" and null both become an open
            // lower bound.
            if (!DateTime.TryParse(from, dateInfo, System.Globalization.DateTimeStyles.None, out lignValue1))
            {
                lignValue = null;
            }
            else 
            {
                lignValue = lignValue1; 
            }

            // The upper side is handled the same way, independently of the lower one, so one bound
            // can parse while the other stays open.
            if (!DateTime.TryParse(to,  dateInfo, System.Globalization.DateTimeStyles.None, out higValue1))
            {
                higValue = null;
            }
            else 
            {
                higValue = higValue1; 
            }
            // Either bound may be null in the returned range.
            return new SearchParameterValueRangeBase<DateTime>(lignValue, higValue);
        }


        /// <summary>
        /// Parses stored integer text back into an int range, dividing by one million when unit is
        /// the million marker. Null or empty text gives an open bound; non-numeric text throws
        /// FormatException and text beyond the int range throws OverflowException, which SetTerm's
        /// catch turns into false.
        /// </summary>
        private static SearchParameterValueRangeBase<int> CreateIntRangeValue(String from, String to,string unit)
        {
            int? lignValue = null, higValue=null;

            // IsNullOrEmpty treats "" and null alike, matching how SetTerm already maps empty
            // parts to null.
            if(!string.IsNullOrEmpty(from))
            {
                // Convert.ToInt32 accepts only whole numbers; "2.5" throws.
                lignValue = System.Convert.ToInt32(from);
                if (unit != null && unit.Equals(_millionKey))
                {
                    // Integer division truncates: 2500000 becomes 2, so values under one million
                    // become 0.
                    lignValue = lignValue / 1000000;
                }
            }
            // The upper side is parsed and scaled independently of the lower side.
            if (!string.IsNullOrEmpty(to))
            {
                higValue = System.Convert.ToInt32(to);
                if (unit != null && unit.Equals(_millionKey))
                {
                    higValue = higValue / 1000000;
                }
            }
            return new SearchParameterValueRangeBase<int>(lignValue,higValue);
        }
        /// <summary>
        /// Form without a unit, so no scaling is applied; this is the form SetTerm calls.
        /// </summary>
        private static SearchParameterValueRangeBase<int> CreateIntRangeValue(String from, String to)
        {
            return CreateIntRangeValue(from, to, null);
        }


        /// <summary>
        /// Setzen von weiten Filter in das Kontrollkästchen
        /// Beispiel bei wertpapiartyp ohne Swaps in Checkbox andere Wertpapiertypen einsetzen
        /// wenn ein einziges Kontrollkästchen von weiten Filter geändert wird
        /// wird ganze Liste deaktiviert
        /// </summary>
        /// <param name="sourceParameter"></param>
        /// <param name="targetParameter"></param>
        /// <param name="key"></param>
        private static void SetMuliSelectToCheckBox(SearchParameterMultiSelect sourceParameter, SearchParameterBool targetParameter, string key)
        {
            // A null source or target makes the method return without changes.
            if (sourceParameter == null || targetParameter == null) return;

            // With nothing selected the checkbox ends up false; it is only written when it is
            // empty or currently true.
            if (sourceParameter.IsValueNullOrEmpty)
            {
                if (targetParameter.IsValueNullOrEmpty)
                {
                    targetParameter.Value = new SearchParameterValueBool(false);
                }
                else if (targetParameter.Value.Value)
                {
                    targetParameter.Value = new SearchParameterValueBool(false);
                }
            }
            else if (!sourceParameter.Value.Keys.Contains(key))
            {
                // The key is not selected: the checkbox is forced to false, writing only when the
                // value is empty or currently true.
                if (targetParameter.IsValueNullOrEmpty)
                {
                    targetParameter.Value = new SearchParameterValueBool(false);
                }
                else if (targetParameter.Value.Value)
                {
                    targetParameter.Value = new SearchParameterValueBool(false);
                }

            }
            else if (sourceParameter.Value.Keys.Contains(key))
            {
                // The key is selected: the checkbox becomes true, written only when it is empty or
                // currently false, so an existing true value object is kept.
                if (targetParameter.IsValueNullOrEmpty)
                {
                    targetParameter.Value = new SearchParameterValueBool(true);
                }
                else if (!targetParameter.Value.Value)
                {
                    targetParameter.Value = new SearchParameterValueBool(true);
                }

            }
        }
        #endregion
    }
}
