/*
 * Builds a fixed catalogue of ten cities for clock display; each entry pairs a city id with a time
 * zone, a longitude split into a magnitude and an east/west side, a translation key and a tool id.
 * Instances exist only through the static All getter, which fills the private fields directly and
 * returns them in list order. Apart from Coordinate and CardinalDirection, every property is
 * read-only after construction, so callers cannot change a city's identity, zone or keys.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Raldator.Util;
using MarketManager.Data.Common;

namespace MarketManager.Ui.Controls
{
    public class CityData
    {
        /// <summary>
        /// Prepended to each city's enum name to form its translation key, so all city display
        /// names share one key namespace.
        /// </summary>
        private const string translationprefix = "CITYDATA.";

        /// <summary>
        /// Read-only values like this one are set only inside All, through the private constructor.
        /// </summary>
        private Cities cityId;
        private TimeZoneInfo timeZone;
        private CardinalDirections cardinalDirection;
        private String toolsId;
        private string displayNameTranslationKey;
        /// <summary>
        /// Holds the magnitude only and is never negative in the shown data; the side of the
        /// meridian is kept separately in cardinalDirection.
        /// </summary>
        private float coordinate;

        /// <summary>
        /// Private so that All is the only place that can create and fill a CityData.
        /// </summary>
        private CityData() { }

        public Cities CityId
        {
            get { return cityId; }
        }
        public String ToolsId
        {
            get { return toolsId; }
        }
        public string DisplayNameTranslationKey
        {
            get { return displayNameTranslationKey; }
        }

        public TimeZoneInfo TimeZone
        {
            get { return timeZone; }
        }

        /// <summary>
        /// Settable, so a caller can adjust a city taken from All; since every get of All builds
        /// new instances, such a change stays on that list.
        /// </summary>
        public float Coordinate
        {
            get { return coordinate; }
            set { coordinate = value; }
        }

        /// <summary>
        /// Must be read together with Coordinate: New York is stored as 74 with West, not as -74.
        /// </summary>
        public CardinalDirections CardinalDirection
        {
            get { return cardinalDirection; }
            set { cardinalDirection = value; }
        }

        /// <summary>
        /// West is 0, which is also the enum's default, so a CityData whose direction was never
        /// assigned reads as West.
        /// </summary>
        public enum CardinalDirections { East = 1, West = 0 };

        /// <summary>
        /// Builds a new list and new instances on every get, so callers may change the result
        /// without affecting later calls. Entries are ordered west to east by longitude, from New
        /// York at 74 W to Tokyo at 139.46 E; keep that order when adding cities.
        /// TZConvert.GetTimeZoneInfo takes Windows zone ids (IANA ones off Windows) and throws TimeZoneNotFoundException if an
        /// id is not installed, which fails the whole getter.
        /// </summary>
        public static List<CityData> All
        {
            get
            {
                List<CityData> result = new List<CityData>();
                
                // Each city block sets all six fields, then adds the city, so list position
                // follows the order of the blocks.
                CityData newYork = new CityData();
                newYork.cityId = Cities.New_York;
                // Tool ids are written out literally, not derived from cityId, so renaming a
                // Cities member changes the translation key but not the tool id.
                newYork.toolsId = "SHOW_CLOCKSCONTROL_NEW_YORK";
                // String concatenation uses the enum member's name, giving "CITYDATA.New_York"
                // here.
                newYork.displayNameTranslationKey = translationprefix + newYork.cityId;
                newYork.timeZone = TimeZoneConverter.TZConvert.GetTimeZoneInfo(
                    "Eastern Standard Time"
                    );
                newYork.coordinate = 74;
                newYork.cardinalDirection = CardinalDirections.West;
                result.Add(newYork);

                CityData london = new CityData();
                london.cityId = Cities.London;
                london.toolsId = "SHOW_CLOCKSCONTROL_LONDON";
                london.displayNameTranslationKey = translationprefix + london.cityId;
                london.timeZone = TimeZoneConverter.TZConvert.GetTimeZoneInfo(
                    "GMT Standard Time"
                    );
                // London is the one West entry with a small magnitude (0.7), so it sorts after New
                // York and before Paris in the west-to-east order.
                london.coordinate = 0.7f;
                london.cardinalDirection = CardinalDirections.West;
                result.Add(london);

                CityData paris = new CityData();
                paris.cityId = Cities.Paris;
                paris.toolsId = "SHOW_CLOCKSCONTROL_PARIS";
                paris.displayNameTranslationKey = translationprefix + paris.cityId;
                // Paris and the six cities after it look up the same Windows zone id, so their
                // clocks always show the same local time.
                paris.timeZone = TimeZoneConverter.TZConvert.GetTimeZoneInfo(
                     "W. Europe Standard Time"
                     );
                // First East entry; from here on the magnitude grows eastward through Milan at
                // 9.11.
                paris.coordinate = 2.21f;
                paris.cardinalDirection = CardinalDirections.East;
                result.Add(paris);

                CityData bruessels = new CityData();
                bruessels.cityId = Cities.Bruessels;
                bruessels.toolsId = "SHOW_CLOCKSCONTROL_BRUESSELS";
                bruessels.displayNameTranslationKey = translationprefix + bruessels.cityId;
                bruessels.timeZone = TimeZoneConverter.TZConvert.GetTimeZoneInfo(
                     "W. Europe Standard Time"
                     );
                bruessels.coordinate = 4.21f;
                bruessels.cardinalDirection = CardinalDirections.East;
                result.Add(bruessels);

                CityData amsterdam = new CityData();
                amsterdam.cityId = Cities.Amsterdam;
                amsterdam.toolsId = "SHOW_CLOCKSCONTROL_AMSTERDAM";
                amsterdam.displayNameTranslationKey = translationprefix + amsterdam.cityId;
                amsterdam.timeZone = TimeZoneConverter.TZConvert.GetTimeZoneInfo(
                     "W. Europe Standard Time"
                     );
                amsterdam.coordinate = 4.53f;
                amsterdam.cardinalDirection = CardinalDirections.East;
                result.Add(amsterdam);

                CityData geneva = new CityData();
                geneva.cityId = Cities.Geneva;
                geneva.toolsId = "SHOW_CLOCKSCONTROL_GENEVA";
                geneva.displayNameTranslationKey = translationprefix + geneva.cityId;
                geneva.timeZone = TimeZoneConverter.TZConvert.GetTimeZoneInfo(
                     "W. Europe Standard Time"
                     );
                geneva.coordinate = 6.9f;
                geneva.cardinalDirection = CardinalDirections.East;
                result.Add(geneva);

                CityData zuerich = new CityData();
                zuerich.cityId = Cities.Zuerich;
                zuerich.toolsId = "SHOW_CLOCKSCONTROL_ZUERICH";
                zuerich.displayNameTranslationKey = translationprefix + zuerich.cityId;
                zuerich.timeZone = TimeZoneConverter.TZConvert.GetTimeZoneInfo(
                     "W. Europe Standard Time"
                     );
                zuerich.coordinate = 8.32f;
                zuerich.cardinalDirection = CardinalDirections.East;
                result.Add(zuerich);

                CityData frankfurt = new CityData();
                frankfurt.cityId = Cities.Frankfurt;
                frankfurt.toolsId = "SHOW_CLOCKSCONTROL_FRANKFURT";
                frankfurt.displayNameTranslationKey = translationprefix + frankfurt.cityId;
                frankfurt.timeZone = TimeZoneConverter.TZConvert.GetTimeZoneInfo(
                      "W. Europe Standard Time"
                      );
                frankfurt.coordinate = 8.41f;
                frankfurt.cardinalDirection = CardinalDirections.East;
                result.Add(frankfurt);

                CityData milan = new CityData();
                milan.cityId = Cities.Milan;
                milan.toolsId = "SHOW_CLOCKSCONTROL_MILAN";
                milan.displayNameTranslationKey = translationprefix + milan.cityId;
                milan.timeZone = TimeZoneConverter.TZConvert.GetTimeZoneInfo(
                     "W. Europe Standard Time"
                     );
                milan.coordinate = 9.11f;
                milan.cardinalDirection = CardinalDirections.East;
                result.Add(milan);

                CityData singapore = new CityData();
                singapore.cityId = Cities.Singapore;
                singapore.toolsId = "SHOW_CLOCKSCONTROL_SINGAPORE";
                singapore.displayNameTranslationKey = translationprefix + singapore.cityId;
                singapore.timeZone = TimeZoneConverter.TZConvert.GetTimeZoneInfo(
                    "Singapore Standard Time"
                    );
                // Singapore and Tokyo each use their own zone id, unlike the European group.
                singapore.coordinate = 104.0f;
                singapore.cardinalDirection = CardinalDirections.East;
                result.Add(singapore);

                CityData tokyo = new CityData();
                tokyo.cityId = Cities.Tokyo;
                tokyo.toolsId = "SHOW_CLOCKSCONTROL_TOKYO";
                tokyo.displayNameTranslationKey = translationprefix + tokyo.cityId;
                tokyo.timeZone = TimeZoneConverter.TZConvert.GetTimeZoneInfo(
                    "Tokyo Standard Time"
                    );
                tokyo.coordinate = 139.46f;
                tokyo.cardinalDirection = CardinalDirections.East;
                result.Add(tokyo);

                // Ten entries are returned; callers may reorder or remove them freely because the
                // list is rebuilt on the next get.
                return result;
            }
        }

    }
}
