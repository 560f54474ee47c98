using System.Globalization;
using Dorrero.InsightII.DataClient.Models;
using Dorrero.InsightII.Schema.ADFSchema;

namespace Dorrero.InsightII.PresentationLayer.UIController
{
    /// <summary>
    /// The culture lookup of a definition's culture-neutral string, as ExportCSV calls it.
    /// </summary>
    internal static class CultureNeutralStringExtensions
    {
        public static string GetCultureSpecificInfo1(this CultureNeutralString cultureNeutralString, CultureInfo cultureInfo)
        {
            return ConfigurationModelParseUtil.GetCultureSpecificInfo1(cultureNeutralString, cultureInfo);
        }
    }
}
