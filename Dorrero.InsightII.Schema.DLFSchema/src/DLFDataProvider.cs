using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.IO;
using System;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.Utilities;
using Dorrero.Resources;

namespace Dorrero.InsightII.Schema.DLFSchema
{
    /// <summary>
    /// Provides utilities to process DLF (data logger) files, in the way ACFDataProvider
    /// processes ACF files.
    /// </summary>
    public static class DLFDataProvider
    {
        private static string _currentValidatingFile = String.Empty;

        /// <summary>
        /// Validates a DLF file against the DLF schema embedded in this assembly.
        /// </summary>
        /// <param name="dlfFile">Full path to DLF file.</param>
        /// <exception cref="ArgumentNullException">If <c>dlfFile</c> is null or empty.</exception>
        /// <exception cref="SchemaValidationFailedException">If the file is not well formed or fails
        /// validation; the inner exception holds the reason.</exception>
        private static void ValidateDLF(string dlfFile)
        {
            if (String.IsNullOrEmpty(dlfFile))
            {
                throw new ArgumentNullException("dlfFile");
            }

            _currentValidatingFile = dlfFile;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(dlfFile);
            }
            catch (XmlException xmlEx)
            {
                throw new SchemaValidationFailedException(String.Format(CommonAppResources.SCHEMA_VALIDATION_FAILED, _currentValidatingFile, xmlEx.Message), dlfFile, xmlEx);
            }

            XmlTextReader xsdReader = new XmlTextReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("Dorrero.InsightII.Schema.DLFSchema.DLFSchema.xsd"));
            XmlSchemaSet schemas = new XmlSchemaSet();
            schemas.Add(null, xsdReader);

            xmlDoc.Schemas = schemas;

            xmlDoc.Validate(new ValidationEventHandler(DLFValidationEventHandler));
        }

        private static void DLFValidationEventHandler(object sender, ValidationEventArgs e)
        {
            // The first event, warnings included, rejects the whole file.
            throw new SchemaValidationFailedException(String.Format("Schema validation failed: {0}", e.Message), _currentValidatingFile, e.Exception);
        }

        /// <summary>
        /// Gets the data loggers saved in given DLF file.
        /// </summary>
        /// <param name="dlfFile">Full path to DLF file.</param>
        /// <returns>The data loggers, one per asset.</returns>
        /// <exception cref="ArgumentNullException">If <c>dlfFile</c> is null or empty.</exception>
        /// <exception cref="SchemaValidationFailedException">If DLF file fails validation.</exception>
        public static AssetDataLoggers GetDataLoggerData(string dlfFile)
        {
            if (String.IsNullOrEmpty(dlfFile))
            {
                throw new ArgumentNullException("dlfFile");
            }

            DLFDataProvider.ValidateDLF(dlfFile);

            XmlSerializer serializer = new XmlSerializer(typeof(AssetDataLoggers));
            using (XmlReader reader = XmlReader.Create(dlfFile))
            {
                return serializer.Deserialize(reader) as AssetDataLoggers;
            }
        }

        /// <summary>
        /// Converts <c>AssetDataLoggers</c> object structure to DLF format file.
        /// </summary>
        /// <param name="dlfFileName">Full path to file.</param>
        /// <param name="dataLoggers">The data loggers to save.</param>
        public static void SaveDataLoggerData(string dlfFileName, AssetDataLoggers dataLoggers)
        {
            LogWriter.Write(LogWriter.Level.DETAIL, "IN: DLFDataProvider - SaveDataLoggerData");
            if (string.IsNullOrEmpty(dlfFileName))
            {
                throw new ArgumentNullException("dlfFileName");
            }
            if (dataLoggers == null)
            {
                throw new ArgumentNullException("dataLoggers");
            }

            XmlSerializer serializer = new XmlSerializer(typeof(AssetDataLoggers));
            using (FileStream fs = File.Open(dlfFileName, FileMode.Create))
            {
                serializer.Serialize(fs, dataLoggers);
            }
            LogWriter.Write(LogWriter.Level.DETAIL, "OUT: DLFDataProvider - SaveDataLoggerData");
        }
    }
}
