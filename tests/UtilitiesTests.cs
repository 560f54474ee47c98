/*
 * Tests the byte and hex conversion helpers and the memory-mapped array, with no device or
 * fixture. The byte converter must be big-endian both ways, hex decoding must skip and count
 * characters it cannot pair, and the memory-mapped array must grow on writes, keep its items and
 * remove its file on Dispose.
 */
using System;
using System.IO;
using Dorrero.InsightII.Utilities;
using Dorrero.InsightII.Utilities.MemoryMappedIO;
using Xunit;

namespace Dorrero.InsightII.Tests
{
    public class UtilitiesTests
    {
        [Fact]
        public void CustomBitConverterIsBigEndianBothWays()
        {
            // The most significant byte comes first: 0x07FC becomes 0x07, 0xFC.
            Assert.Equal(new byte[] { 0x07, 0xFC }, CustomBitConverter.GetBytes((ushort)0x07FC));
            Assert.Equal(0x07FC, CustomBitConverter.ToUInt16(GlobalConstants.ACTUATOR_CONNECTION_OBJECT_ID, 0));
            // Two's complement, most significant byte first: -2 is FF FF FF FE.
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFE }, CustomBitConverter.GetBytes(-2));
            // Reading starts at offset 1, so the leading 0x00 is skipped.
            Assert.Equal(-2, CustomBitConverter.ToInt32(new byte[] { 0x00, 0xFF, 0xFF, 0xFF, 0xFE }, 1));
            Assert.Equal((short)-300, CustomBitConverter.ToInt16(CustomBitConverter.GetBytes((short)-300), 0));
            Assert.Equal(0x12345678u, CustomBitConverter.ToUInt32(CustomBitConverter.GetBytes(0x12345678u), 0));
            Assert.Equal(0x0102030405060708ul, CustomBitConverter.ToUInt64(CustomBitConverter.GetBytes(0x0102030405060708ul), 0));
            Assert.Equal("", CustomBitConverter.ToString(new byte[0]));
            // Two bytes are too few for a four-byte read from offset 0.
            Assert.Throws<ArgumentOutOfRangeException>(() => CustomBitConverter.ToUInt32(new byte[] { 1, 2 }, 0));
        }

        [Fact]
        public void HexEncodingDecodesPaddedTextAndCountsWhatItDiscards()
        {
            int discarded;
            // Callers pad with NUL to the field width: the padding decodes as zero digits.
            Assert.Equal(new byte[] { 0x0A, 0x1B, 0x00 }, HexEncoding.GetBytes("0a1B\0\0", out discarded));
            Assert.Equal(0, discarded);
            // "0A" and "BC" decode to bytes; the 'x', the space and the unpaired trailing 'D' are
            // dropped, which gives a discarded count of 3.
            Assert.Equal(new byte[] { 0x0A, 0xBC }, HexEncoding.GetBytes("0Ax BCD", out discarded));
            Assert.Equal(3, discarded);
            // Bytes come out as upper-case pairs joined by dashes.
            Assert.Equal("0A-FF", HexEncoding.ToHexFormatString(new byte[] { 0x0A, 0xFF }));
            Assert.True(HexEncoding.InHexFormat("07fC"));
            Assert.False(HexEncoding.InHexFormat("07FG"));
        }

        /// <summary>
        /// The fields have three different types, so the test checks that a multi-field struct
        /// comes back whole from the mapped file.
        /// </summary>
        private struct Row
        {
            public DateTime Time;
            public long Index;
            public bool Valid;
        }

        [Fact]
        public void MemoryMappedArrayGrowsKeepsItemsAndDeletesItsFile()
        {
            // Callers write into the folder at once, so it must exist when returned.
            string directory = GlobalConstants.GetFileCreationDirectory("MemoryMappedFiles" + Guid.NewGuid().ToString("N"));
            Assert.True(Directory.Exists(directory));

            // Writing 3000 items depends on the array growing as higher indexes are written;
            // AutoGrow is turned off only near the end.
            var rows = new GenericMemoryMappedArray<Row>(4, directory);
            for (long i = 0; i < 3000; i++)
            {
                rows[i] = new Row { Time = new DateTime(2020, 1, 1).AddSeconds(i), Index = i, Valid = true };
            }
            // The indexer returns a copy of the struct, so changing row leaves the stored item as
            // it was until the copy is written back.
            Row row = rows[5];
            row.Valid = false;
            Assert.True(rows[5].Valid);
            rows[5] = row;
            Assert.False(rows[5].Valid);
            Assert.Equal(2999, rows[2999].Index);
            Assert.Equal(new DateTime(2020, 1, 1).AddSeconds(1500), rows[1500].Time);

            rows.AutoGrow = false;
            // With AutoGrow off, reading index 1,048,576, far past the 3000 written, throws
            // IndexOutOfRangeException.
            Assert.Throws<IndexOutOfRangeException>(() => rows[1L << 20]);
            rows.Dispose();
            // Dispose removes the backing file, which leaves the folder empty so the non-recursive
            // Directory.Delete can succeed.
            Assert.Empty(Directory.GetFiles(directory));
            Directory.Delete(directory);
        }
    }
}
