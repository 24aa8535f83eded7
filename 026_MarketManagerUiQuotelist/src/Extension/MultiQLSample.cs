/*
 * Three sample set-ups that fill a MultiInstrumentQuotePanel through SetData. Each builds a list
 * of FieldMetadataColumnInfo entries, given as a field ID, a format specifier and a group number 0
 * or 1, and a list of MultiInstruments groups of instrument keys. An ExclusionFromSubscription
 * maps instrument keys to field ID lists and a ManualCellValueDefinition maps instrument keys to
 * field/value pairs. The tests differ in the instrument groups, in which exclusions and manual
 * values they pass, and in whether rows are marked as always selected afterwards.
 */
using MarketManager.Data.Fields;
using MarketManager.Ui;
using MarketManager.Ui.Quotelist;
using MarketManager.Ui.Quotelist.Options;
using MarketManager.Ui.Quotelist.Rows;
using System.Collections.Generic;
using System.Xml.Schema;

namespace MarketManager.Ui.Quotelist.Extension
    {
    public class MultiQLSample
        {
        public static void Test_1(MultiInstrumentQuotePanel quotePanel)
            {
            // Group 0 gets four field IDs and group 1 three; field "49" is the only one given an
            // empty format instead of Constants.DefaultFormatSpecifier.
            List<FieldMetadataColumnInfo> metaInfos = new List<FieldMetadataColumnInfo>();
            metaInfos.Add(new FieldMetadataColumnInfo("49", "", 0));
            metaInfos.Add(new FieldMetadataColumnInfo("80", Constants.DefaultFormatSpecifier, 0));
            metaInfos.Add(new FieldMetadataColumnInfo("30", Constants.DefaultFormatSpecifier, 0));
            metaInfos.Add(new FieldMetadataColumnInfo("164", Constants.DefaultFormatSpecifier, 0));

            metaInfos.Add(new FieldMetadataColumnInfo("49", "", 1));
            metaInfos.Add(new FieldMetadataColumnInfo("80", Constants.DefaultFormatSpecifier, 1));
            metaInfos.Add(new FieldMetadataColumnInfo("30", Constants.DefaultFormatSpecifier, 1));

            List<MultiInstruments> intruments = new List<MultiInstruments>();

            MultiInstruments newInstrument = new MultiInstruments();
            // Each MultiInstruments is one group of instrument keys; here the first group pairs
            // "DUMMY" with a second key.
            newInstrument.AddRange(new List<string>() { "DUMMY", "EURUSD.DEF.CR.MMF" });
            intruments.Add(newInstrument);

            newInstrument = new MultiInstruments();
            newInstrument.AddRange(new List<string>() { "519000.ETR", "710000.ETR" });
            intruments.Add(newInstrument);

            // The manual value for field "49" and the excluded field IDs are both keyed by
            // "DUMMY", the same key used in the first instrument group.
            ManualCellValueDefinition manualCellValues = new ManualCellValueDefinition();
            List<KeyValuePair<string, object>> dummyTeldetraManualCellValues = new List<KeyValuePair<string, object>>();
            dummyTeldetraManualCellValues.Add(new KeyValuePair<string, object>("49", "Cross Rate:"));
            manualCellValues.Add("DUMMY", dummyTeldetraManualCellValues);
            ExclusionFromSubscription fields = new ExclusionFromSubscription();
            fields.Add("DUMMY", new List<string>() { "80", "30", "164", "49" });
            quotePanel.SetData(metaInfos, intruments, fields, manualCellValues);
            }

        public static void Test_2(MultiInstrumentQuotePanel quotePanel)
            {
            // Same column layout as Test_1, but with three instrument groups, the first holding a
            // single key.
            List<FieldMetadataColumnInfo> metaInfos = new List<FieldMetadataColumnInfo>();
            metaInfos.Add(new FieldMetadataColumnInfo("49", "", 0));
            metaInfos.Add(new FieldMetadataColumnInfo("80", Constants.DefaultFormatSpecifier, 0));
            metaInfos.Add(new FieldMetadataColumnInfo("30", Constants.DefaultFormatSpecifier, 0));
            metaInfos.Add(new FieldMetadataColumnInfo("164", Constants.DefaultFormatSpecifier, 0));

            metaInfos.Add(new FieldMetadataColumnInfo("49", "", 1));
            metaInfos.Add(new FieldMetadataColumnInfo("80", Constants.DefaultFormatSpecifier, 1));
            metaInfos.Add(new FieldMetadataColumnInfo("30", Constants.DefaultFormatSpecifier, 1));

            List<MultiInstruments> intruments = new List<MultiInstruments>();

            MultiInstruments newInstrument = new MultiInstruments();
            newInstrument.AddRange(new List<string>() { "500340.ETR" });
            intruments.Add(newInstrument);

            newInstrument = new MultiInstruments();

            newInstrument.AddRange(new List<string>() { "519000.ETR", "710000.ETR" });
            intruments.Add(newInstrument);
            newInstrument = new MultiInstruments();
            // A group may list the same key twice; here "DUMMY" appears in both places of the
            // third group.
            newInstrument.AddRange(new List<string>() { "DUMMY", "DUMMY" });
            intruments.Add(newInstrument);

            ExclusionFromSubscription fields = new ExclusionFromSubscription();
            List<string> definitions = new List<string>();
            definitions.AddRange(new List<string>() { "49", "80", "30", "164" });
            fields.Add("519000.ETR", definitions);
            // A new list is created for each key, so the two instruments get separate field lists
            // instead of sharing one object.
            definitions = new List<string>();
            definitions.AddRange(new List<string>() { "49", "80", "164" });
            fields.Add("710000.ETR", definitions);
            // This call passes ExclusionFromSubscription.Empty and
            // ManualCellValueDefinition.Empty.
            quotePanel.SetData(metaInfos, intruments, ExclusionFromSubscription.Empty, ManualCellValueDefinition.Empty);

            // The list holds the single row index 1 and is applied after SetData.
            quotePanel.MarkRowsAsAlwaysSelected(new List<int>(new int[] { 1 }));
            }

        public static void Test_3(MultiInstrumentQuotePanel quotePanel)
            {
            List<FieldMetadataColumnInfo> metaInfos = new List<FieldMetadataColumnInfo>();
            metaInfos.Add(new FieldMetadataColumnInfo("49", "", 0));
            metaInfos.Add(new FieldMetadataColumnInfo("80", Constants.DefaultFormatSpecifier, 0));
            metaInfos.Add(new FieldMetadataColumnInfo("30", Constants.DefaultFormatSpecifier, 0));
            // Adds a column for Constants.BASISPREIS_FIELD_NAME between fields "30" and "164",
            // giving group 0 five columns.
            metaInfos.Add(new FieldMetadataColumnInfo(Constants.BASISPREIS_FIELD_NAME, Constants.DefaultFormatSpecifier, 0));
            metaInfos.Add(new FieldMetadataColumnInfo("164", Constants.DefaultFormatSpecifier, 0));

            metaInfos.Add(new FieldMetadataColumnInfo("49", "", 1));
            metaInfos.Add(new FieldMetadataColumnInfo("80", Constants.DefaultFormatSpecifier, 1));
            metaInfos.Add(new FieldMetadataColumnInfo("30", Constants.DefaultFormatSpecifier, 1));

            List<MultiInstruments> intruments = new List<MultiInstruments>();

            MultiInstruments newInstrument = new MultiInstruments();
            newInstrument.AddRange(new List<string>() { "500340.ETR" });
            intruments.Add(newInstrument);

            newInstrument = new MultiInstruments();

            newInstrument.AddRange(new List<string>() { "519000.ETR", "710000.ETR" });
            intruments.Add(newInstrument);

            newInstrument = new MultiInstruments();
            newInstrument.AddRange(new List<string>() { "DUMMY", "DUMMY" });
            intruments.Add(newInstrument);

            ExclusionFromSubscription fields = new ExclusionFromSubscription();
            List<string> definitions = new List<string>();
            definitions.AddRange(new List<string>() { "49", "80", "30", "164" });
            fields.Add("519000.ETR", definitions);
            definitions = new List<string>();
            definitions.AddRange(new List<string>() { "49", "80", "164" });
            fields.Add("710000.ETR", definitions);

            // Manual values are keyed by instrument key; "500340.ETR", "519000.ETR" and "DUMMY"
            // get 1, 2 and 3 for the Constants.BASISPREIS_FIELD_NAME column, and "500340.ETR" also
            // gets a text for field "49".
            ManualCellValueDefinition manualCellValues = new ManualCellValueDefinition();
            List<KeyValuePair<string, object>> rowManualCellValues = new List<KeyValuePair<string, object>>();
            rowManualCellValues.Add(new KeyValuePair<string, object>(Constants.BASISPREIS_FIELD_NAME, 1));
            rowManualCellValues.Add(new KeyValuePair<string, object>("49", "Ein Dummy WP Name"));
            manualCellValues.Add("500340.ETR", rowManualCellValues);
            // Each instrument gets a fresh pair list, so later additions do not change the values
            // already registered for an earlier key.
            rowManualCellValues = new List<KeyValuePair<string, object>>();
            rowManualCellValues.Add(new KeyValuePair<string, object>(Constants.BASISPREIS_FIELD_NAME, 2));
            manualCellValues.Add("519000.ETR", rowManualCellValues);
            rowManualCellValues = new List<KeyValuePair<string, object>>();
            rowManualCellValues.Add(new KeyValuePair<string, object>(Constants.BASISPREIS_FIELD_NAME, 3));
            manualCellValues.Add("DUMMY", rowManualCellValues);


            quotePanel.SetData(metaInfos, intruments, fields, manualCellValues);
            }
        }
    }
