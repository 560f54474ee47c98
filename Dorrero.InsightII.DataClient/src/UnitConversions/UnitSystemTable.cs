/*
 * Static lookup table for units of measure: display suffixes for metric, imperial and unit-neutral
 * units, a pairing of each metric unit with an imperial counterpart and back, and a converter
 * object for each metric unit. The static constructor fills every map once, and nothing in the
 * class writes to them afterwards. Callers resolve a unit's counterpart with GetImperialUnit, its
 * suffix with the suffix methods and its converter with GetMetricConverter or
 * GetImperialConverter, which goes through the imperial-to-metric map to reach the same converter.
 * Apart from GetImperialUnit, lookups use the dictionary indexer, so an unmapped unit throws
 * KeyNotFoundException.
 */
using Dorrero.InsightII.Interfaces;
using System.Collections.Generic;

namespace Dorrero.InsightII.DataClient.UnitConversions
{
    class UnitSystemTable
    {
        #region Private variables
        /// <summary>
        /// Display suffix per metric unit; the twelve metric units here are also the keys of the
        /// metric-to-imperial maps.
        /// </summary>
        private static Dictionary<MetricUnit, string> _metricUnitStringMap;
        /// <summary>
        /// Display suffix per imperial unit, keyed by the same twelve imperial units that the
        /// metric pairing produces.
        /// </summary>
        private static Dictionary<ImperialUnit, string> _imperialUnitSuffixStringMap;
        /// <summary>
        /// Suffixes for units that have no entry in any conversion map here.
        /// </summary>
        private static Dictionary<NeutralUnit, string> _neutralUnitStringSuffixMap;
        /// <summary>
        /// Pairs each metric unit with its imperial counterpart; read by GetImperialUnit.
        /// </summary>
        private static Dictionary<MetricUnit, ImperialUnit> _metricUnitToImperialUnitMap;
        /// <summary>
        /// Reverse pairing, read only by GetImperialConverter to reach a metric converter.
        /// </summary>
        private static Dictionary<ImperialUnit, MetricUnit> _imperialUnitToMetricUnitMap;
        /// <summary>
        /// One converter instance per metric unit, shared by every caller that looks it up; the
        /// imperial lookups hand out these same instances.
        /// </summary>
        private static Dictionary<MetricUnit, IUnitConverter> _metricToImperialConverters;
        #endregion

        #region Static constructor
        /// <summary>
        /// The static constructor runs once, before the first call into the class, so every lookup
        /// method sees fully loaded maps.
        /// </summary>
        static UnitSystemTable()
        {
            _metricUnitStringMap = new Dictionary<MetricUnit, string>();
            _imperialUnitSuffixStringMap = new Dictionary<ImperialUnit, string>();
            _neutralUnitStringSuffixMap = new Dictionary<NeutralUnit, string>();
            _metricUnitToImperialUnitMap = new Dictionary<MetricUnit, ImperialUnit>();
            _imperialUnitToMetricUnitMap = new Dictionary<ImperialUnit, MetricUnit>();
            _metricToImperialConverters = new Dictionary<MetricUnit, IUnitConverter>();

            #region Load metric unit strings
            _metricUnitStringMap[MetricUnit.Bar] = "Bar";
            _metricUnitStringMap[MetricUnit.Centimetre] = "cm";
            _metricUnitStringMap[MetricUnit.DegreeCelsius] = "\u00B0C";
            _metricUnitStringMap[MetricUnit.Kilogram] = "Kg";
            _metricUnitStringMap[MetricUnit.LitrePerHour] = "L/Hour";
            _metricUnitStringMap[MetricUnit.LitrePerMinute] = "L/min";
            _metricUnitStringMap[MetricUnit.Meter] = "m";
            _metricUnitStringMap[MetricUnit.MeterPerSecond] = "m/s";
            _metricUnitStringMap[MetricUnit.Millimetre] = "mm";
            _metricUnitStringMap[MetricUnit.MillimetrePerSecond] = "mm/s";
            _metricUnitStringMap[MetricUnit.Newton] = "N";
            _metricUnitStringMap[MetricUnit.NewtonMeter] = "N m";
            #endregion Load metric unit strings

            #region Load metric unit to Imperial unit map
            //Load the metric unit to Imperial Unit map
            _metricUnitToImperialUnitMap[MetricUnit.Bar] = ImperialUnit.PoundPerSqInch;
            _metricUnitToImperialUnitMap[MetricUnit.Centimetre] = ImperialUnit.CM_Inch;
            _metricUnitToImperialUnitMap[MetricUnit.DegreeCelsius] = ImperialUnit.DegreeFahrenheit;
            _metricUnitToImperialUnitMap[MetricUnit.Kilogram] = ImperialUnit.Pound;
            _metricUnitToImperialUnitMap[MetricUnit.LitrePerHour] = ImperialUnit.GallonPerHour;
            _metricUnitToImperialUnitMap[MetricUnit.LitrePerMinute] = ImperialUnit.GallonPerMin;
            _metricUnitToImperialUnitMap[MetricUnit.Meter] = ImperialUnit.Foot;
            _metricUnitToImperialUnitMap[MetricUnit.MeterPerSecond] = ImperialUnit.MET_InchPerSec;
            _metricUnitToImperialUnitMap[MetricUnit.Millimetre] = ImperialUnit.MM_Inch;
            _metricUnitToImperialUnitMap[MetricUnit.MillimetrePerSecond] = ImperialUnit.MM_InchPerSec;
            _metricUnitToImperialUnitMap[MetricUnit.Newton] = ImperialUnit.PoundForce;
            _metricUnitToImperialUnitMap[MetricUnit.NewtonMeter] = ImperialUnit.InchPoundForce;
            #endregion

            #region Load Imperial unit to metric unit map
            // This map mirrors the pairing above entry by entry, so the two must be edited
            // together; GetImperialConverter needs an entry here for every imperial unit it is
            // given.
            _imperialUnitToMetricUnitMap[ImperialUnit.PoundPerSqInch] = MetricUnit.Bar;
            _imperialUnitToMetricUnitMap[ImperialUnit.CM_Inch] = MetricUnit.Centimetre;
            _imperialUnitToMetricUnitMap[ImperialUnit.DegreeFahrenheit] = MetricUnit.DegreeCelsius;
            _imperialUnitToMetricUnitMap[ImperialUnit.Pound] = MetricUnit.Kilogram;
            _imperialUnitToMetricUnitMap[ImperialUnit.GallonPerHour] = MetricUnit.LitrePerHour;
            _imperialUnitToMetricUnitMap[ImperialUnit.GallonPerMin] = MetricUnit.LitrePerHour;
            _imperialUnitToMetricUnitMap[ImperialUnit.Foot] = MetricUnit.Meter;
            _imperialUnitToMetricUnitMap[ImperialUnit.MET_InchPerSec] = MetricUnit.MeterPerSecond;
            _imperialUnitToMetricUnitMap[ImperialUnit.MM_Inch] = MetricUnit.Millimetre;
            _imperialUnitToMetricUnitMap[ImperialUnit.MM_InchPerSec] = MetricUnit.MillimetrePerSecond;
            _imperialUnitToMetricUnitMap[ImperialUnit.PoundForce] = MetricUnit.Newton;
            _imperialUnitToMetricUnitMap[ImperialUnit.InchPoundForce] = MetricUnit.NewtonMeter;
            #endregion Load Imperial unit to metric unit map

            #region Load Imperial unit strings
            _imperialUnitSuffixStringMap[ImperialUnit.PoundPerSqInch] = "PSI";
            _imperialUnitSuffixStringMap[ImperialUnit.CM_Inch] = "In";
            _imperialUnitSuffixStringMap[ImperialUnit.DegreeFahrenheit] = "\u00B0F";
            _imperialUnitSuffixStringMap[ImperialUnit.Pound] = "Lb";
            _imperialUnitSuffixStringMap[ImperialUnit.GallonPerHour] = "Gal/Hour";
            _imperialUnitSuffixStringMap[ImperialUnit.GallonPerMin] = "Gal/Min";
            _imperialUnitSuffixStringMap[ImperialUnit.Foot] = "Ft";
            _imperialUnitSuffixStringMap[ImperialUnit.MET_InchPerSec] = "In/s";
            _imperialUnitSuffixStringMap[ImperialUnit.MM_Inch] = "In";
            _imperialUnitSuffixStringMap[ImperialUnit.MM_InchPerSec] = "In/S";
            _imperialUnitSuffixStringMap[ImperialUnit.PoundForce] = "Lbf";
            _imperialUnitSuffixStringMap[ImperialUnit.InchPoundForce] = "In Lbf";
            #endregion

            #region Load neutral unit strings
            _neutralUnitStringSuffixMap[NeutralUnit.Amperes] = "A";
            _neutralUnitStringSuffixMap[NeutralUnit.Degrees] = "\u00B0";
            _neutralUnitStringSuffixMap[NeutralUnit.MilliAmpere] = "mA";
            _neutralUnitStringSuffixMap[NeutralUnit.MilliVolt] = "mV";
            _neutralUnitStringSuffixMap[NeutralUnit.Percent] = "%";
            _neutralUnitStringSuffixMap[NeutralUnit.Volts] = "V";
            _neutralUnitStringSuffixMap[NeutralUnit.Seconds] = "sec";
            _neutralUnitStringSuffixMap[NeutralUnit.Milliseconds] = "ms";
            #endregion Load neutral unit strings

            #region Load metric multiplication factor map
            // Each unit measured from zero gets a MultFactorConverter with its own factor; the
            // pairs LitrePerHour/LitrePerMinute and Millimetre/MillimetrePerSecond share a factor
            // value because their imperial counterparts scale the same way.
            _metricToImperialConverters[MetricUnit.Bar] = new MultFactorConverter() { ConversionFactor = 14.503774f };//14.503773773
            _metricToImperialConverters[MetricUnit.Centimetre] = new MultFactorConverter() { ConversionFactor = 0.39370078f };
            // Temperature gets FahrenheitConverter and no ConversionFactor, since the
            // Celsius-to-Fahrenheit scale has an offset as well as a factor (0 °C is 32 °F).
            _metricToImperialConverters[MetricUnit.DegreeCelsius] = new FahrenheitConverter();
            _metricToImperialConverters[MetricUnit.Kilogram] = new MultFactorConverter() { ConversionFactor = 2.2046225f };
            _metricToImperialConverters[MetricUnit.LitrePerHour] = new MultFactorConverter() { ConversionFactor = 0.26417205f };
            _metricToImperialConverters[MetricUnit.LitrePerMinute] = new MultFactorConverter() { ConversionFactor = 0.26417205f };
            _metricToImperialConverters[MetricUnit.Meter] = new MultFactorConverter() { ConversionFactor = 3.28084f };
            _metricToImperialConverters[MetricUnit.MeterPerSecond] = new MultFactorConverter() { ConversionFactor = 39.37008f };
            _metricToImperialConverters[MetricUnit.Millimetre] = new MultFactorConverter() { ConversionFactor = 0.03937008f };
            _metricToImperialConverters[MetricUnit.MillimetrePerSecond] = new MultFactorConverter() { ConversionFactor = 0.03937008f };
            _metricToImperialConverters[MetricUnit.Newton] = new MultFactorConverter() { ConversionFactor = 0.22480895f };
            _metricToImperialConverters[MetricUnit.NewtonMeter] = new MultFactorConverter() { ConversionFactor = 8.850746f };
            #endregion
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Returns ImperialUnit.None instead of throwing when the metric unit has no mapping.
        /// </summary>
        public static ImperialUnit GetImperialUnit(MetricUnit metricUnit)
        {
            // TryGetValue always assigns the out variable; on a miss it sets
            // default(ImperialUnit), the enum's zero value.
            ImperialUnit retImperialUnit = ImperialUnit.None;
            _metricUnitToImperialUnitMap.TryGetValue(metricUnit, out retImperialUnit);
            return retImperialUnit;
        }

        public static string GetMetricUnitSuffixString(MetricUnit metricUnit)
        {
            return _metricUnitStringMap[metricUnit];
        }

        public static string GetImperialUnitSuffixString(ImperialUnit imperialUnit)
        {
            // CM_Inch and MM_Inch both return "In", so the suffix alone does not identify the
            // unit.
            return _imperialUnitSuffixStringMap[imperialUnit];
        }

        public static string GetNeutralUnitSuffixString(NeutralUnit neutralUnit)
        {
            return _neutralUnitStringSuffixMap[neutralUnit];
        }

        public static IUnitConverter GetMetricConverter(MetricUnit metricUnit)
        {
            return _metricToImperialConverters[metricUnit];
        }

        public static IUnitConverter GetImperialConverter(ImperialUnit imperialUnit)
        {
            // Takes two lookups: the imperial unit is mapped to its metric unit, and that unit's
            // converter is returned. For example, PoundPerSqInch resolves to Bar and yields the
            // same converter object as GetMetricConverter(MetricUnit.Bar). Either lookup throws
            // KeyNotFoundException on a miss.
            return GetMetricConverter(_imperialUnitToMetricUnitMap[imperialUnit]);
        }

        #endregion
    }
}
