using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System;
using Dorrero.InsightII.Interfaces;
using Dorrero.Resources;

namespace Dorrero.InsightII.Schema.ADFSchema
{
    /// <summary>
    /// Provides utilities to process ADF (actuator definition) files, in the way ACFDataProvider
    /// processes ACF files.
    /// </summary>
    public static class ADFDataProvider
    {
        private static string _currentValidatingFile = String.Empty;

        /// <summary>
        /// Validates an ADF file (decrypted XML) against the ADF schema embedded in this assembly.
        /// </summary>
        /// <param name="adfFile">Full path to ADF file.</param>
        /// <exception cref="ArgumentNullException">If <c>adfFile</c> is null or empty.</exception>
        /// <exception cref="SchemaValidationFailedException">If the file is not well formed or fails
        /// validation; the inner exception holds the parser's or validator's reason.</exception>
        public static void ValidateADF(string adfFile)
        {
            if (String.IsNullOrEmpty(adfFile))
            {
                throw new ArgumentNullException("adfFile");
            }

            _currentValidatingFile = adfFile;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(adfFile);
            }
            catch (XmlException xmlEx)
            {
                throw new SchemaValidationFailedException(String.Format(CommonAppResources.SCHEMA_VALIDATION_FAILED, _currentValidatingFile, xmlEx.Message), adfFile, xmlEx);
            }

            XmlTextReader xsdReader = new XmlTextReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("Dorrero.InsightII.Schema.ADFSchema.ADFSchema.xsd"));
            XmlSchemaSet schemas = new XmlSchemaSet();
            schemas.Add(null, xsdReader);

            xmlDoc.Schemas = schemas;

            xmlDoc.Validate(new ValidationEventHandler(ADFValidationEventHandler));
        }

        private static void ADFValidationEventHandler(object sender, ValidationEventArgs e)
        {
            // The first event, warnings included, rejects the whole file.
            throw new SchemaValidationFailedException(String.Format("Schema validation failed: {0}", e.Message), _currentValidatingFile, e.Exception);
        }

        /// <summary>
        /// Gets the actuator definition from given ADF file.
        /// </summary>
        /// <param name="adfFile">Full path to ADF file (decrypted XML).</param>
        /// <returns>The root of the actuator definition.</returns>
        /// <exception cref="ArgumentNullException">If <c>adfFile</c> is null or empty.</exception>
        /// <exception cref="SchemaValidationFailedException">If ADF file fails validation.</exception>
        public static Actuator GetADFData(string adfFile)
        {
            if (String.IsNullOrEmpty(adfFile))
            {
                throw new ArgumentNullException("adfFile");
            }

            ADFDataProvider.ValidateADF(adfFile);

            XmlSerializer serializer = new XmlSerializer(typeof(Actuator));
            using (XmlReader reader = XmlReader.Create(adfFile))
            {
                return serializer.Deserialize(reader) as Actuator;
            }
        }
    }
}
