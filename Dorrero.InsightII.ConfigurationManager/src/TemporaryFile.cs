/*
 * Creates an empty file with a random name, in the system temp folder or a given directory, and
 * deletes it on Dispose or finalization; Delete clears FilePath, so later calls do nothing.
 */
using System;
using System.IO;

namespace Dorrero.InsightII.ConfigurationManager
{
    public sealed class TemporaryFile : IDisposable
    {
        public string FilePath { get; private set; }

        public TemporaryFile()
            :
            this(Path.GetTempPath())
        {
            // With the finalizer switched off here, a file made through this constructor is
            // removed only by Dispose.
            GC.SuppressFinalize(this);
        }

        public TemporaryFile(string directory)
        {
            Create(Path.Combine(directory, Path.GetRandomFileName()));
        }

        void Create(string path)
        {
            FilePath = path;
            using (File.Create(FilePath))
            { }
        }

        void Delete()
        {
            if (FilePath == null)
                return;
            File.Delete(FilePath);
            FilePath = null;
        }

        public void Dispose()
        {
            Delete();
        }

        ~TemporaryFile()
        {
            Delete();
        }
    }
}
