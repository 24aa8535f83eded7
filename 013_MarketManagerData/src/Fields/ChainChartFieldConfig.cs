/*
 * Looks up the chart tick type for a chain symbol in a list of symbol patterns that is read once
 * from an XML file in the config directory. The Instance getter deserializes the file on first use
 * and caches the result. If reading or deserializing throws, it logs the exception and caches an
 * empty list instead, so every later lookup yields the default tick type. GetTickType scans the
 * entries in file order and uses the first pattern that matches.
 */
using MarketManager.Core;
using MarketManager.Core.Xml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace MarketManager.Data.Fields {
    [Serializable]
    [XmlRoot("ChainChartFieldConfig")]
    public class ChainChartFieldConfig : List<SymbolFieldContainer> {
        private const string Wildcard = "*";
        private const string WildcardSingle = "?";
        private const string FileName = "ChainChartFieldConfig.xml";
        private static ChainChartFieldConfig instance;


        public static ChainChartFieldConfig Instance {
            get {
                if (instance == null) {
                    string configPath = Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.Config), FileName);
                    ChainChartFieldConfig result = null;
                    try {
                        result = XmlSerializationHelper.Deserialize<ChainChartFieldConfig>(File.ReadAllText(configPath));
                    }
                    catch (Exception ex) {
                        AppUtils.Logger.Info("ChainChartFieldConfig: Lesen der Feldkonfiguration fehlgeschlagen (ChainChartFieldConfig.xml).");
                        AppUtils.Logger.Info(ex.ToString());
                        result = new ChainChartFieldConfig();
                    }
                    instance = result;
                }
                return instance;
            }
        }

        private ChainChartFieldConfig() {
        }

        public Providers.SymbolChain.ChartTickType GetTickType(string symbol) {
            // With no matching entry, FirstOrDefault returns a default container, so the result is
            // the tick type enum's zero value.
            return this.FirstOrDefault(p => MatchSymbols(p.Symbol, symbol)).Field;
        }

        private bool MatchSymbols(string configSymbol, string input) {
            bool match = false;
            // Patterns without * or ? are compared exactly and case-sensitively, and no regex is
            // built for them.
            if (!configSymbol.Contains("*") && !configSymbol.Contains("?")) {
                match = configSymbol == input;
            }
            else {
                Regex regex = GenerateRegEx(configSymbol);
                match = regex.IsMatch(input);
            }
            return match;
        }

        /// <summary>
        /// The dot is escaped before * becomes .*, because otherwise the dot added there would be
        /// escaped too. For example, ABC.* turns into ^ABC\..*$, which matches ABC.DE but not ABCX.
        /// </summary>
        private Regex GenerateRegEx(string value) {
            string pattern = value;
            //Sonderzeichen behandeln
            pattern = pattern.Replace(".", "\\.");
            //Matcher behandeln
            pattern = pattern.Replace("*", ".*");
            pattern = pattern.Replace("?", ".{1}");
            //Pattern Referenz setzen
            pattern = "^" + pattern + "$";
            //Regex zurück geben
            return new Regex(pattern);
        }
    }
}
