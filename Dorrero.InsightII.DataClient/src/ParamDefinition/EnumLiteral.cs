/*
 * One named member of an enumerated parameter: a key, display text and the integer value that enum
 * constraints match against. Only code in this assembly can change its properties after
 * construction.
 */
using System;

namespace Dorrero.InsightII.DataClient.ParamDefinition
{
    [Serializable]
    public class EnumLiteral
    {
        public string DisplayString { get; internal set; }
        public string LiteralKey { get; internal set; }
        public int LiteralValue { get; internal set; }

        public EnumLiteral()
        {
        }

        public EnumLiteral(string displayKey, string displayString, int literalValue)
        {
            LiteralKey = displayKey;
            DisplayString = displayString;
            LiteralValue = literalValue;
        }
    }
}
