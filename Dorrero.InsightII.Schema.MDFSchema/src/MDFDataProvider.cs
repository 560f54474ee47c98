using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System;
using Dorrero.InsightII.Interfaces;
using Dorrero.Resources;

namespace Dorrero.InsightII.Schema.MDFSchema
{
    /// <summary>
    /// Provides utilities to process MDF (mission definition) files, in the way ACFDataProvider
    /// processes ACF files.
    /// </summary>
    public static class MDFDataProvider
    {
        private static string _currentValidatingFile = String.Empty;

        /// <summary>
        /// Validates an MDF file (decrypted XML) against the MDF schema embedded in this assembly.
        /// </summary>
        /// <param name="mdfFile">Full path to MDF file.</param>
        /// <exception cref="ArgumentNullException">If <c>mdfFile</c> is null or empty.</exception>
        /// <exception cref="SchemaValidationFailedException">If the file is not well formed or fails
        /// validation; the inner exception holds the reason.</exception>
        public static void ValidateMDF(string mdfFile)
        {
            if (String.IsNullOrEmpty(mdfFile))
            {
                throw new ArgumentNullException("mdfFile");
            }

            _currentValidatingFile = mdfFile;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(mdfFile);
            }
            catch (XmlException xmlEx)
            {
                throw new SchemaValidationFailedException(String.Format(CommonAppResources.SCHEMA_VALIDATION_FAILED, _currentValidatingFile, xmlEx.Message), mdfFile, xmlEx);
            }

            XmlTextReader xsdReader = new XmlTextReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("Dorrero.InsightII.Schema.MDFSchema.MDFSchema.xsd"));
            XmlSchemaSet schemas = new XmlSchemaSet();
            schemas.Add(null, xsdReader);

            xmlDoc.Schemas = schemas;

            xmlDoc.Validate(new ValidationEventHandler(MDFValidationEventHandler));
        }

        private static void MDFValidationEventHandler(object sender, ValidationEventArgs e)
        {
            // The first event, warnings included, rejects the whole file.
            throw new SchemaValidationFailedException(String.Format("Schema validation failed: {0}", e.Message), _currentValidatingFile, e.Exception);
        }

        /// <summary>
        /// Gets the mission operations defined in given MDF file.
        /// </summary>
        /// <param name="mdfFile">Full path to MDF file (decrypted XML).</param>
        /// <returns>The defined mission operations.</returns>
        /// <exception cref="ArgumentNullException">If <c>mdfFile</c> is null or empty.</exception>
        /// <exception cref="SchemaValidationFailedException">If MDF file fails validation.</exception>
        public static BSTMissionOperations GetBSTData(string mdfFile)
        {
            if (String.IsNullOrEmpty(mdfFile))
            {
                throw new ArgumentNullException("mdfFile");
            }

            MDFDataProvider.ValidateMDF(mdfFile);

            XmlSerializer serializer = new XmlSerializer(typeof(BSTMissionOperations));
            using (XmlReader reader = XmlReader.Create(mdfFile))
            {
                return serializer.Deserialize(reader) as BSTMissionOperations;
            }
        }
    }
}
