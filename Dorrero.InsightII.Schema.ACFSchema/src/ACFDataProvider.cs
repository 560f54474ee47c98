using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.IO;
using System;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;

namespace Dorrero.InsightII.Schema.ACFSchema
{
    /// <summary>
    /// Provides utilities to process ACF format files.
    /// </summary>
    public static class ACFDataProvider
    {
        private static string _currentValidatingFile = String.Empty;

        /// <summary>
        /// Validates an acf format file.
        /// </summary>
        /// <param name="acfFile">Full path to ACF file.</param>
        /// <exception cref="ArgumentNullException">If <c>acfFile</c> is null or empty.</exception>
        /// <exception cref="SchemaValidationFailedException">If acf file fails validation.</exception>
        public static void ValidateACF(string acfFile)
        {
            if (String.IsNullOrEmpty(acfFile))
            {
                throw new ArgumentNullException("acfFile");
            }

            // The validation handler reads this static field to name the file in its exception, so
            // it must be set before Validate runs. Being static and shared, two validations
            // running at once on different threads can report each other's file name.
            _currentValidatingFile = acfFile;

            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities that the file refers
            // to.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(acfFile);
            }
            catch (XmlException xmlEx)
            {
                throw new SchemaValidationFailedException(String.Format(CommonAppResources.SCHEMA_VALIDATION_FAILED, _currentValidatingFile, xmlEx.Message), acfFile, xmlEx);
            }

            // The schema is read from a resource embedded in this assembly, so the resource name
            // must match the assembly's default namespace and folder path of the .xsd. A wrong
            // name yields a null stream and construction fails here.
            XmlTextReader xsdReader = new XmlTextReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("Dorrero.InsightII.Schema.ACFSchema.ACFSchema.xsd"));
            System.Xml.Schema.XmlSchemaSet schemas = new XmlSchemaSet();
            schemas.Add(null, xsdReader);

            xmlDoc.Schemas = schemas;

            xmlDoc.Validate(new ValidationEventHandler(ACFValidationEventHandler));

        }

        private static void ACFValidationEventHandler(object sender, ValidationEventArgs e)
        {
            // Throwing on the first event, warnings included, aborts Validate, so one schema error
            // rejects the whole file and the caller never gets a partly checked document.
            throw new SchemaValidationFailedException(String.Format("Schema validation failed: {0}", e.Message), _currentValidatingFile, e.Exception);
        }

        /// <summary>
        /// Gets configuration data from given ACF file.
        /// </summary>
        /// <param name="acfFile">Full path to ACF file.</param>
        /// <returns>Configuration data.</returns>
        /// <exception cref="ArgumentNullException">If <c>acfFile</c> is null or empty.</exception>
        /// <exception cref="SchemaValidationFailedException">If ACF file fails validation.</exception>
        public static ActuatorConfigurationData GetConfigurationData(string acfFile)
        {
            if (String.IsNullOrEmpty(acfFile))
            {
                throw new ArgumentNullException("acfFile");
            }

            // Validation loads the file once and deserialization reads it a second time, so each
            // call parses the file twice.
            ACFDataProvider.ValidateACF(acfFile);

            ActuatorConfigurationData Retval = null;

            // Create an instance of the XmlSerializer class;
            // specify the type of object to be deserialized
            XmlSerializer serializer = new XmlSerializer(typeof(ActuatorConfigurationData));

            using (XmlReader reader = XmlReader.Create(acfFile))
            {
                // The "as" cast gives null rather than throwing if the result is some other type.
                Retval = serializer.Deserialize(reader) as ActuatorConfigurationData;
            }

            return Retval;
        }

        /// <summary>
        /// Gets header data from given ACF file.
        /// </summary>
        /// <param name="acfFile">Full path to ACF file.</param>
        /// <exception cref="ArgumentNullException">If <c>acfFile</c> is null or empty.</exception>
        /// <exception cref="SchemaValidationFailedException">If ACF file fails validation.</exception>
        /// <returns>The header data.</returns>
        public static Header GetHeaderData(string acfFile)
        {
            if (string.IsNullOrEmpty(acfFile))
            {
                throw new ArgumentNullException("acfFile");
            }
            ACFDataProvider.ValidateACF(acfFile);

            Header Retval = null;

            // Create an instance of the XmlSerializer class;
            // specify the type of object to be deserialized
            XmlSerializer serializer = new XmlSerializer(typeof(Header));

            using (XmlReader reader = XmlReader.Create(acfFile))
            {
                // This moves the reader to the first Header element anywhere below the root. If
                // there is none, the reader ends up at the end of the file and Deserialize fails.
                reader.ReadToDescendant("Header");
                Retval = serializer.Deserialize(reader) as Header;
            }

            return Retval;
        }

        /// <summary>
        /// Converts <c>ActuatorConfigurationData</c> object structure to ACF format file.
        /// </summary>
        /// <param name="acfFileName">Full path to file.</param>
        /// <param name="configurationData">Actuator configuration data.</param>
        public static void SaveConfigurationData(string acfFileName, ActuatorConfigurationData configurationData)
        {
            LogWriter.Write(LogWriter.Level.DETAIL, "IN: ACFDataProvider - SaveConfigurationData");
            if (string.IsNullOrEmpty(acfFileName))
            {
                throw new ArgumentNullException("acfFileName");
            }
            if (configurationData == null)
            {
                throw new ArgumentNullException("configurationData");
            }

            // The data is not validated against the schema before it is written, so this call can
            // save a file that a later load rejects.
            XmlSerializer serializer = new XmlSerializer(typeof(ActuatorConfigurationData));
            LogWriter.Write(LogWriter.Level.DETAIL, "Debug: Serializing Configuration Data");
            // FileMode.Create truncates an existing file before writing. If Serialize throws
            // partway through, the earlier contents are lost and the file is left incomplete.
            using (FileStream fs = File.Open(acfFileName, FileMode.Create))
            {
                serializer.Serialize(fs, configurationData);
            }
            LogWriter.Write(LogWriter.Level.DETAIL, "Debug: Configuration Data Serialized");
            LogWriter.Write(LogWriter.Level.DETAIL, "OUT: ACFDataProvider - SaveConfigurationData");
        }

    }
}
