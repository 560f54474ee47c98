/*
 * Holds one actuator description's identity (type, sub type, type and boot codes, software
 * version) and the file names and image paths that go with it. The constructor is the only code
 * that sets the properties, because their setters are private. A null sub type falls back to the
 * type, and the hash code is built from only the type code and the software version.
 */
using System;

namespace Dorrero.InsightII.Interfaces
{
    [Serializable]
    public class ADFMetaData
    {
        public ADFMetaData(string actuatorType, string actuatorSubType,
                           byte actuatorTypeCode, byte actuatorBootTypeCode, int softwareVersion,
                           string actuatorLogoPath, string actuatorImagePath,
                           string adfFileName, string defaultACFName,
                           string cultureInfoFileName)
        {
            this.ActuatorType = actuatorType;
            // With actuatorSubType null the sub type copies actuatorType, so ActuatorSubType is
            // null only when both arguments are null.
            this.ActuatorSubType = actuatorSubType ?? actuatorType;
            this.ActuatorTypeCode = actuatorTypeCode;
            this.ActuatorBootTypeCode = actuatorBootTypeCode;
            this.SoftwareVersion = softwareVersion;
            this.ActuatorLogoPath = actuatorLogoPath;
            this.ActuatorImagePath = actuatorImagePath;
            this.ADFFileName = adfFileName;
            this.DefaultACFName = defaultACFName;
            this.CultureInfoFileName = cultureInfoFileName;
        }

        public int SoftwareVersion { get; private set; }
        public byte ActuatorTypeCode { get; private set; }
        public byte ActuatorBootTypeCode { get; private set; }
        public string ActuatorType { get; private set; }
        public string ActuatorSubType { get; private set; }
        public string ActuatorLogoPath { get; private set; }
        public string ActuatorImagePath { get; private set; }
        public string ADFFileName { get; private set; }
        public string DefaultACFName { get; private set; }
        public string CultureInfoFileName { get; private set; }

        public override int GetHashCode()
        {
            // Only these two values feed the hash. For example, type code 3 and version 5 give 3 ^
            // 5 = 6, and so do code 5 and version 3.
            return this.ActuatorTypeCode.GetHashCode() ^ this.SoftwareVersion.GetHashCode();
        }
    }
}
