using Dorrero.InsightII.Interfaces;
using System.Collections.Generic;

namespace Dorrero.InsightII.DataClient.UnitConversions
{
    /// <summary>
    /// Static lookup tables pairing each metric unit with its display suffix, its imperial
    /// counterpart and the converter that produces imperial values. All tables are filled once in
    /// the static constructor and never changed afterwards.
    /// </summary>
    class UnitSystemTable
    {
        #region Private variables
        private static Dictionary<MetricUnit, string> _metricUnitStringMap;
        private static Dictionary<ImperialUnit, string> _imperialUnitSuffixStringMap;
        private static Dictionary<NeutralUnit, string> _neutralUnitStringSuffixMap;
        private static Dictionary<MetricUnit, ImperialUnit> _metricUnitToImperialUnitMap;
        private static Dictionary<ImperialUnit, MetricUnit> _imperialUnitToMetricUnitMap;
        private static Dictionary<MetricUnit, IUnitConverter> _metricMultFactors;
        #endregion

        #region Static constructor
        static UnitSystemTable()
        {
            _metricUnitStringMap = new Dictionary<MetricUnit, string>();
            _imperialUnitSuffixStringMap = new Dictionary<ImperialUnit, string>();
            _neutralUnitStringSuffixMap = new Dictionary<NeutralUnit, string>();
            _metricUnitToImperialUnitMap = new Dictionary<MetricUnit, ImperialUnit>();
            _imperialUnitToMetricUnitMap = new Dictionary<ImperialUnit, MetricUnit>();
            _metricMultFactors = new Dictionary<MetricUnit, IUnitConverter>();

            #region Load metric unit strings
            _metricUnitStringMap[MetricUnit.bar] = "Bar";
            _metricUnitStringMap[MetricUnit.cm] = "cm";
            // The suffixes for degree units are built from the degree sign character, so they
            // display the same regardless of source file encoding.
            _metricUnitStringMap[MetricUnit.deg_C] = "\u00B0C";
            _metricUnitStringMap[MetricUnit.kg] = "Kg";
            _metricUnitStringMap[MetricUnit.L_Hr] = "L/Hour";
            _metricUnitStringMap[MetricUnit.L_min] = "L/min";
            _metricUnitStringMap[MetricUnit.m] = "m";
            _metricUnitStringMap[MetricUnit.m_s] = "m/s";
            _metricUnitStringMap[MetricUnit.mm] = "mm";
            _metricUnitStringMap[MetricUnit.mm_s] = "mm/s";
            _metricUnitStringMap[MetricUnit.N] = "N";
            _metricUnitStringMap[MetricUnit.N_m] = "N m";
            #endregion Load metric unit strings

            #region Load metric unit to Imperial unit map
            //Load the metric unit to Imperial Unit map
            _metricUnitToImperialUnitMap[MetricUnit.bar] = ImperialUnit.PSI;
            _metricUnitToImperialUnitMap[MetricUnit.cm] = ImperialUnit.In;
            _metricUnitToImperialUnitMap[MetricUnit.deg_C] = ImperialUnit.F;
            _metricUnitToImperialUnitMap[MetricUnit.kg] = ImperialUnit.Lb;
            _metricUnitToImperialUnitMap[MetricUnit.L_Hr] = ImperialUnit.Gal_Hr;
            _metricUnitToImperialUnitMap[MetricUnit.L_min] = ImperialUnit.Gal_min;
            _metricUnitToImperialUnitMap[MetricUnit.m] = ImperialUnit.Ft;
            _metricUnitToImperialUnitMap[MetricUnit.m_s] = ImperialUnit.In_s;
            _metricUnitToImperialUnitMap[MetricUnit.mm] = ImperialUnit.Inches;
            _metricUnitToImperialUnitMap[MetricUnit.mm_s] = ImperialUnit.In_S;
            _metricUnitToImperialUnitMap[MetricUnit.N] = ImperialUnit.Lbf;
            _metricUnitToImperialUnitMap[MetricUnit.N_m] = ImperialUnit.In_Lbf;
            #endregion

            #region Load Imperial unit to metric unit map
            // This reverse map is not a strict inverse of the forward map: Gal_min maps back to
            // L_Hr, not L_min. Both of those metric units share the same factor, so
            // GetImperialConverter still returns the same conversion.
            _imperialUnitToMetricUnitMap[ImperialUnit.PSI] = MetricUnit.bar;
            _imperialUnitToMetricUnitMap[ImperialUnit.In] = MetricUnit.cm;
            _imperialUnitToMetricUnitMap[ImperialUnit.F] = MetricUnit.deg_C;
            _imperialUnitToMetricUnitMap[ImperialUnit.Lb] = MetricUnit.kg;
            _imperialUnitToMetricUnitMap[ImperialUnit.Gal_Hr] = MetricUnit.L_Hr;
            _imperialUnitToMetricUnitMap[ImperialUnit.Gal_min] = MetricUnit.L_Hr;
            _imperialUnitToMetricUnitMap[ImperialUnit.Ft] = MetricUnit.m;
            _imperialUnitToMetricUnitMap[ImperialUnit.In_s] = MetricUnit.m_s;
            _imperialUnitToMetricUnitMap[ImperialUnit.Inches] = MetricUnit.mm;
            _imperialUnitToMetricUnitMap[ImperialUnit.In_S] = MetricUnit.mm_s;
            _imperialUnitToMetricUnitMap[ImperialUnit.Lbf] = MetricUnit.N;
            _imperialUnitToMetricUnitMap[ImperialUnit.In_Lbf] = MetricUnit.N_m;
            #endregion Load Imperial unit to metric unit map

            #region Load Imperial unit strings
            _imperialUnitSuffixStringMap[ImperialUnit.PSI] = "PSI";
            // Both In and Inches display as "In"; the suffix alone cannot tell which metric unit a
            // value came from.
            _imperialUnitSuffixStringMap[ImperialUnit.In] = "In";
            _imperialUnitSuffixStringMap[ImperialUnit.F] = "\u00B0F";
            _imperialUnitSuffixStringMap[ImperialUnit.Lb] = "Lb";
            _imperialUnitSuffixStringMap[ImperialUnit.Gal_Hr] = "Gal/Hour";
            _imperialUnitSuffixStringMap[ImperialUnit.Gal_min] = "Gal/Min";
            _imperialUnitSuffixStringMap[ImperialUnit.Ft] = "Ft";
            _imperialUnitSuffixStringMap[ImperialUnit.In_s] = "In/s";
            _imperialUnitSuffixStringMap[ImperialUnit.Inches] = "In";
            _imperialUnitSuffixStringMap[ImperialUnit.In_S] = "In/S";
            _imperialUnitSuffixStringMap[ImperialUnit.Lbf] = "Lbf";
            _imperialUnitSuffixStringMap[ImperialUnit.In_Lbf] = "In Lbf";
            #endregion

            #region Load neutral unit strings
            _neutralUnitStringSuffixMap[NeutralUnit.A] = "A";
            _neutralUnitStringSuffixMap[NeutralUnit.Deg] = "\u00B0";
            _neutralUnitStringSuffixMap[NeutralUnit.mA] = "mA";
            _neutralUnitStringSuffixMap[NeutralUnit.mV] = "mV";
            _neutralUnitStringSuffixMap[NeutralUnit.Percentage] = "%";
            _neutralUnitStringSuffixMap[NeutralUnit.V] = "V";
            _neutralUnitStringSuffixMap[NeutralUnit.sec] = "sec";
            _neutralUnitStringSuffixMap[NeutralUnit.ms] = "ms";
            #endregion Load neutral unit strings

            #region Load metric multiplication factor map
            // Each factor multiplies a metric value to give the imperial one, for example 2 bar *
            // 14.503774 = 29.0075 PSI. Factors are stored as float, so results carry
            // single-precision rounding.
            _metricMultFactors[MetricUnit.bar] = new MultFactorConverter() { ConversionFactor = 14.503774f };//14.503773773
            _metricMultFactors[MetricUnit.cm] = new MultFactorConverter() { ConversionFactor = 0.39370078f };
            // Celsius to Fahrenheit needs an offset as well as a factor, so it uses its own
            // converter instead of a plain multiplication factor.
            _metricMultFactors[MetricUnit.deg_C] = new FahrenheitConverter();
            _metricMultFactors[MetricUnit.kg] = new MultFactorConverter() { ConversionFactor = 2.2046225f };
            _metricMultFactors[MetricUnit.L_Hr] = new MultFactorConverter() { ConversionFactor = 0.26417205f };
            _metricMultFactors[MetricUnit.L_min] = new MultFactorConverter() { ConversionFactor = 0.26417205f };
            _metricMultFactors[MetricUnit.m] = new MultFactorConverter() { ConversionFactor = 3.28084f };
            // This factor turns m/s into In/s, so 0.5 m/s gives 19.685 In/s.
            _metricMultFactors[MetricUnit.m_s] = new MultFactorConverter() { ConversionFactor = 39.37008f };
            _metricMultFactors[MetricUnit.mm] = new MultFactorConverter() { ConversionFactor = 0.03937008f };
            _metricMultFactors[MetricUnit.mm_s] = new MultFactorConverter() { ConversionFactor = 0.03937008f };
            _metricMultFactors[MetricUnit.N] = new MultFactorConverter() { ConversionFactor = 0.22480895f };
            _metricMultFactors[MetricUnit.N_m] = new MultFactorConverter() { ConversionFactor = 8.850746f };
            #endregion
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Returns ImperialUnit.unknown instead of throwing when the metric unit has no mapping.
        /// </summary>
        public static ImperialUnit GetImperialUnit(MetricUnit metricUnit)
        {
            ImperialUnit retImperialUnit = ImperialUnit.unknown;
            _metricUnitToImperialUnitMap.TryGetValue(metricUnit, out retImperialUnit);
            return retImperialUnit;
        }

        /// <summary>
        /// Unlike GetImperialUnit, the suffix and converter lookups index the dictionary directly
        /// and throw KeyNotFoundException for an unmapped unit.
        /// </summary>
        public static string GetMetricUnitSuffixString(MetricUnit metricUnit)
        {
            return _metricUnitStringMap[metricUnit];
        }

        public static string GetImperialUnitSuffixString(ImperialUnit imperialUnit)
        {
            return _imperialUnitSuffixStringMap[imperialUnit];
        }

        public static string GetNeutralUnitSuffixString(NeutralUnit neutralUnit)
        {
            return _neutralUnitStringSuffixMap[neutralUnit];
        }

        public static IUnitConverter GetMetricConverter(MetricUnit metricUnit)
        {
            return _metricMultFactors[metricUnit];
        }

        /// <summary>
        /// The converter returned still goes from metric to imperial; an imperial unit is only used
        /// to find its metric source.
        /// </summary>
        public static IUnitConverter GetImperialConverter(ImperialUnit imperialUnit)
        {
            return GetMetricConverter(_imperialUnitToMetricUnitMap[imperialUnit]);
        }

        #endregion
    }
}
