using System;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace Dorrero.InsightII.Utilities.MemoryMappedIO
{
    /// <summary>
    /// An array of value-type items kept in a memory-mapped temporary file in a given folder, so
    /// large event logs stay out of the managed heap. Items are copied in and out (value
    /// semantics). Unless AutoGrow is turned off, an index past the end enlarges the file; the
    /// file is deleted on Dispose.
    /// </summary>
    public unsafe class GenericMemoryMappedArray<T> : IDisposable where T : unmanaged
    {
        private readonly FileStream _file;
        private MemoryMappedFile _map;
        private MemoryMappedViewAccessor _view;
        private T* _items;
        private long _capacity;

        public GenericMemoryMappedArray(long initialCapacity, string directory)
        {
            _file = new FileStream(Path.Combine(directory, Guid.NewGuid().ToString("N") + ".mmf"), FileMode.CreateNew,
                                   FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
            AutoGrow = true;
            Map(Math.Max(initialCapacity, 1L));
        }

        public bool AutoGrow { get; set; }

        public T this[long index]
        {
            get
            {
                EnsureCapacity(index);
                return _items[index];
            }
            set
            {
                EnsureCapacity(index);
                _items[index] = value;
            }
        }

        public void Dispose()
        {
            // A second Dispose does nothing, because Unmap clears _view.
            if (_view != null)
            {
                Unmap();
                _file.Dispose();
            }
        }

        private void EnsureCapacity(long index)
        {
            if (_view == null)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            if (index < 0 || (index >= _capacity && !AutoGrow))
            {
                throw new IndexOutOfRangeException();
            }
            if (index >= _capacity)
            {
                long capacity = _capacity;
                while (capacity <= index)
                {
                    // Doubling starts from a capacity of at least 1, so the loop ends. With
                    // capacity 4 and index 9 it goes 8, then 16.
                    capacity *= 2;
                }
                // The view and map are released before the file is resized and remapped, and any
                // earlier _items pointer is stale afterwards. Existing items survive because
                // SetLength only extends the file.
                Unmap();
                Map(capacity);
            }
        }

        private void Map(long capacity)
        {
            long length = capacity * sizeof(T);
            _file.SetLength(length);
            _map = MemoryMappedFile.CreateFromFile(_file, null, length, MemoryMappedFileAccess.ReadWrite, null,
                                                   HandleInheritability.None, true);
            _view = _map.CreateViewAccessor(0, length);
            byte* pointer = null;
            _view.SafeMemoryMappedViewHandle.AcquirePointer(ref pointer);
            // PointerOffset moves the acquired base pointer to the view's first byte.
            _items = (T*)(pointer + _view.PointerOffset);
            _capacity = capacity;
        }

        private void Unmap()
        {
            _view.SafeMemoryMappedViewHandle.ReleasePointer();
            _view.Dispose();
            _map.Dispose();
            _view = null;
            _items = null;
        }
    }
}
