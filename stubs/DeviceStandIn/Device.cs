// A plain stand-in for the device (a valve actuator or a BST setting tool); it is not the device's
// firmware. It listens on 127.0.0.1 and answers the framed protocol of the communication manager
// (0x55, length, payload, CRC-16/MODBUS low byte first; the reply's object id is the request's + 1;
// acknowledgements are "id FF function status") from its own table of indexes, values, blocks and
// files, seeded from a data file (*.dev, see actuator.dev) and keeping what is written.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Dorrero.DeviceStandIn
{
    /// <summary>
    /// Serves each accepted connection on its own thread: frames are read from the 0x55 marker, and
    /// frames shorter than eight bytes or with a bad CRC are skipped without reply. Each payload is
    /// answered under one lock shared by all connections, so the table, stored files, file
    /// selection and firmware buffer are common, while each connection keeps its own read and write
    /// transfers in a session. A read is sent as a four-byte big-endian length plus data, cut into
    /// packets of at most Packet bytes, and control frames move it on. A write collects data until
    /// its length prefix is met, then stores it. Resetting the firmware object enters bootloader
    /// mode, where BOOT entries take over, and closes that connection.
    /// </summary>
    public sealed class Device : IDisposable
    {
        // Acknowledgement statuses.
        private const byte OK = 0x00, UNABLE_TO_READ = 0x02, OUT_OF_SYNC = 0x0C, UNSUPPORTED_OBJECT = 0x0D,
            UNSUPPORTED_FUNCTION = 0x0E, UNSUPPORTED_INDEX = 0x0F, UNSUPPORTED_BLOCK = 0x10,
            WRITE_MORE_DATA = 0x11, NOT_AUTHENTICATED = 0x15;

        // The login object, and the BST's file store: selection, header of the selected file, its data.
        private const ushort LOGIN_OBJECT = 0x07A4, BST_ID = 0x0700, BST_HEADER = 0x0702, BST_FILE = 0x0704;
        private const ushort MISSION_FILE = 0x0706, ERASE_MISSION = 0xFFFE;

        private readonly object _sync = new object();
        private readonly Dictionary<string, byte[]> _table = new Dictionary<string, byte[]>();
        private readonly List<KeyValuePair<byte[], byte[]>> _stored = new List<KeyValuePair<byte[], byte[]>>();
        private readonly List<TcpClient> _clients = new List<TcpClient>();
        private readonly HashSet<ushort> _applied = new HashSet<ushort>();
        private TcpListener _listener;
        private int _selected = -1;
        private byte[] _pendingHeader;
        private MemoryStream _firmware;
        private int _requests;

        /// <summary>
        /// Reads a data file: "name", "kind actuator|bst", "packet N", "firmware OBJ" settings and
        /// "KEY = bytes" entries (see actuator.dev).
        /// </summary>
        public Device(TextReader data)
        {
            Packet = 200;
            string key = null;
            List<byte> value = null;
            string line;
            while ((line = data.ReadLine()) != null)
            {
                int hash = line.IndexOf('#');
                string text = (hash >= 0 ? line.Substring(0, hash) : line).TrimEnd();
                if (text.Trim().Length == 0)
                    continue;
                if (char.IsWhiteSpace(text[0]) && value != null)
                {
                    value.AddRange(ParseBytes(text));
                    continue;
                }
                Add(key, value);
                key = null;
                value = null;
                int eq = text.IndexOf('=');
                if (eq >= 0)
                {
                    key = string.Join(" ", text.Substring(0, eq).Split((char[])null, StringSplitOptions.RemoveEmptyEntries)).ToUpperInvariant();
                    value = new List<byte>(ParseBytes(text.Substring(eq + 1)));
                    continue;
                }
                string[] words = text.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
                string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
                switch (words[0].ToLowerInvariant())
                {
                    case "name": Name = rest; break;
                    case "kind": IsBst = rest.Equals("bst", StringComparison.OrdinalIgnoreCase); break;
                    case "packet": Packet = int.Parse(rest, CultureInfo.InvariantCulture); break;
                    case "firmware": FirmwareObject = ushort.Parse(rest, NumberStyles.HexNumber, CultureInfo.InvariantCulture); break;
                    case "apply": _applied.Add(ushort.Parse(rest, NumberStyles.HexNumber, CultureInfo.InvariantCulture)); break;
                    default: throw new InvalidDataException("Unknown line in device data: " + line);
                }
            }
            Add(key, value);
            _pendingHeader = null;
        }

        public static Device Load(string path)
        {
            using (StreamReader reader = new StreamReader(path))
                return new Device(reader);
        }

        /// <summary>The name discovery reports: "BST..." or an actuator type then its serial.</summary>
        public string Name { get; private set; }
        public bool IsBst { get; private set; }
        /// <summary>Most data bytes in one packet of a multi-packet read.</summary>
        public int Packet { get; private set; }
        /// <summary>The firmware file object: index 0 takes AA 55 (reset) or 55 AA (download), 1 the size.</summary>
        public ushort FirmwareObject { get; private set; }
        public int Port { get; private set; }
        public bool InBootloader { get; private set; }
        /// <summary>While set, requests are read but not answered.</summary>
        public bool Silent { get; set; }
        /// <summary>While set, every reply is sent with a wrong CRC.</summary>
        public bool CorruptCrc { get; set; }
        /// <summary>Frames received so far.</summary>
        public int Requests { get { return _requests; } }

        /// <summary>Listens on 127.0.0.1 at the port, or at a free port for 0.</summary>
        public Device Start(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true, Name = "DeviceStandIn " + Port }.Start();
            return this;
        }

        public void Dispose()
        {
            _listener?.Stop();
            lock (_clients)
                _clients.ForEach(c => c.Close());
        }

        private void Add(string key, List<byte> value)
        {
            if (key == null)
                return;
            if (key == "STORED HEADER")
                _pendingHeader = value.ToArray();
            else if (key == "STORED DATA")
                _stored.Add(new KeyValuePair<byte[], byte[]>(_pendingHeader ?? new byte[0], value.ToArray()));
            else
                _table[key] = value.ToArray();
        }

        /// <summary>Hex bytes and "quoted ASCII text".</summary>
        private static IEnumerable<byte> ParseBytes(string text)
        {
            List<byte> bytes = new List<byte>();
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '"')
                {
                    int end = text.IndexOf('"', i + 1);
                    bytes.AddRange(Encoding.ASCII.GetBytes(text.Substring(i + 1, end - i - 1)));
                    i = end;
                }
                else if (Uri.IsHexDigit(c))
                {
                    bytes.Add(byte.Parse(text.Substring(i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                    i++;
                }
                else if (!char.IsWhiteSpace(c))
                {
                    throw new InvalidDataException("Bad byte in device data: " + text);
                }
            }
            return bytes;
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    lock (_clients)
                        _clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Serve(TcpClient client)
        {
            Session session = new Session();
            try
            {
                NetworkStream stream = client.GetStream();
                byte[] frame;
                while ((frame = ReadFrame(stream)) != null)
                {
                    Interlocked.Increment(ref _requests);
                    ushort crc = Crc(frame, frame.Length - 2);
                    if (frame.Length < 8 || frame[frame.Length - 2] != (byte)crc || frame[frame.Length - 1] != (byte)(crc >> 8))
                        continue;
                    byte[] payload = new byte[frame.Length - 5];
                    Array.Copy(frame, 3, payload, 0, payload.Length);
                    bool drop = false;
                    byte[] reply = null;
                    lock (_sync)
                    {
                        if (!Silent)
                            reply = Answer(payload, session, ref drop);
                    }
                    if (reply != null)
                    {
                        byte[] framed = Frame(reply);
                        if (CorruptCrc)
                            framed[framed.Length - 1] ^= 0xFF;
                        stream.Write(framed, 0, framed.Length);
                    }
                    if (drop)
                        break;
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                client.Close();
                lock (_clients)
                    _clients.Remove(client);
            }
        }

        private static byte[] ReadFrame(Stream stream)
        {
            int b;
            while ((b = stream.ReadByte()) != 0x55)
                if (b < 0)
                    return null;
            byte[] head = ReadExactly(stream, 2);
            if (head == null)
                return null;
            byte[] body = ReadExactly(stream, head[0] << 8 | head[1]);
            if (body == null)
                return null;
            return new byte[] { 0x55, head[0], head[1] }.Concat(body).ToArray();
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0, n; read < count; read += n)
                if ((n = stream.Read(buffer, read, count - read)) <= 0)
                    return null;
            return buffer;
        }

        private static byte[] Frame(byte[] payload)
        {
            int length = payload.Length + 2;
            byte[] frame = new byte[] { 0x55, (byte)(length >> 8), (byte)length }.Concat(payload).Concat(new byte[2]).ToArray();
            ushort crc = Crc(frame, frame.Length - 2);
            frame[frame.Length - 2] = (byte)crc;
            frame[frame.Length - 1] = (byte)(crc >> 8);
            return frame;
        }

        /// <summary>CRC-16/MODBUS: initial 0xFFFF, reflected polynomial 0xA001.</summary>
        private static ushort Crc(byte[] data, int count)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < count; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }

        private static byte[] Cat(params object[] parts)
        {
            List<byte> bytes = new List<byte>();
            foreach (object part in parts)
            {
                if (part is byte[])
                    bytes.AddRange((byte[])part);
                else
                    bytes.Add(Convert.ToByte(part, CultureInfo.InvariantCulture));
            }
            return bytes.ToArray();
        }

        private static byte[] BigEndian(int value, int size)
        {
            byte[] bytes = new byte[size];
            for (int i = size - 1; i >= 0; i--, value >>= 8)
                bytes[i] = (byte)value;
            return bytes;
        }

        private static byte[] Tail(byte[] bytes, int from)
        {
            return bytes.Skip(from).ToArray();
        }

        private static string Key(string kind, ushort obj)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} {1:X4}", kind, obj);
        }

        private static string Key(string kind, ushort obj, byte sub)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} {1:X4} {2:X2}", kind, obj, sub);
        }

        /// <summary>In bootloader mode an entry "BOOT key" stands in for "key".</summary>
        private string Resolve(string key)
        {
            return InBootloader && _table.ContainsKey("BOOT " + key) ? "BOOT " + key : key;
        }

        private byte[] Get(string key)
        {
            byte[] value;
            return _table.TryGetValue(Resolve(key), out value) ? value : null;
        }

        private bool Knows(ushort obj)
        {
            string id = string.Format(CultureInfo.InvariantCulture, " {0:X4}", obj);
            return obj == LOGIN_OBJECT || (IsBst && (obj == BST_ID || obj == BST_HEADER || obj == BST_FILE))
                || _table.Keys.Any(k => k.EndsWith(id, StringComparison.Ordinal) || k.Contains(id + " "));
        }

        private byte[] Content(ushort obj)
        {
            if (IsBst && (obj == BST_HEADER || obj == BST_FILE))
            {
                if (_selected < 0 || _selected >= _stored.Count)
                    return null;
                return obj == BST_HEADER ? _stored[_selected].Key : _stored[_selected].Value;
            }
            byte[] records = Get(Key("RECORDS", obj));
            if (records == null)
                return Get(Key("FILE", obj));
            // A configuration file: a record [object(2) index length value] for each index named.
            List<byte> content = new List<byte>();
            for (int i = 0; i + 2 < records.Length; i += 3)
            {
                byte[] value = Get(Key("INDEX", (ushort)(records[i] << 8 | records[i + 1]), records[i + 2])) ?? new byte[0];
                content.AddRange(Cat(records[i], records[i + 1], records[i + 2], (byte)value.Length, value));
            }
            return content.ToArray();
        }

        private static int StoredId(byte[] header)
        {
            return header.Length > 3 && header[1] > 0 ? header[2] << 8 | header[3] : 0;
        }

        private static byte[] Ack(byte[] rid, byte function, byte status, byte[] requester = null)
        {
            return Cat(rid, 0xFF, function, status, requester ?? new byte[0]);
        }

        private byte[] Answer(byte[] p, Session s, ref bool drop)
        {
            if (p.Length < 3)
                return null;
            ushort obj = (ushort)(p[0] << 8 | p[1]);
            byte[] rid = BigEndian(obj + 1, 2);
            if (p[2] == 0xFF)
                return p.Length < 5 ? null : Control(obj, rid, p[3], p[4], Tail(p, 5), s);

            byte fc = p[2];
            byte[] data;
            switch (fc)
            {
                case 0x01: // read value: id 01 scale value
                    data = Get(Key("VALUE", obj));
                    return data == null ? Ack(rid, fc, UNSUPPORTED_OBJECT) : Cat(rid, fc, p.Length > 3 ? p[3] : 0, data);

                case 0x02: // write value: id 02 scale data
                    if (obj == FirmwareObject && p.Length > 5 && p[4] == 0x55 && p[5] == 0xAA)
                        return Download(rid, fc);
                    if (Get(Key("VALUE", obj)) == null)
                        return Ack(rid, fc, UNSUPPORTED_OBJECT);
                    _table[Resolve(Key("VALUE", obj))] = Tail(p, 4);
                    return Ack(rid, fc, OK);

                case 0x07: // read index: id 07 index length data
                    return p.Length < 4 ? null : ReadIndex(obj, rid, p[3]);

                case 0x08: // write index: id 08 index length data
                    return p.Length < 5 ? null : WriteIndex(obj, rid, p[3], Tail(p, 5).Take(p[4]).ToArray(), ref drop);

                case 0x0B: // read block: id 0B block length data
                    data = p.Length < 4 ? null : Get(Key("BLOCK", obj, p[3]));
                    return data == null ? Ack(rid, fc, Knows(obj) ? UNSUPPORTED_BLOCK : UNSUPPORTED_OBJECT)
                                        : Cat(rid, fc, p[3], (byte)data.Length, data);

                case 0x12: // object length: id 12 length(4)
                    data = Content(obj);
                    return data == null ? Ack(rid, fc, UNSUPPORTED_OBJECT) : Cat(rid, fc, BigEndian(data.Length, 4));

                case 0x19: // read object
                case 0x14: // read file
                    byte[] requester = Tail(p, 3);
                    data = Content(obj);
                    if (data == null)
                        return Ack(rid, fc, Knows(obj) ? UNABLE_TO_READ : UNSUPPORTED_OBJECT, requester);
                    s.Read = new Transfer { Object = obj, Function = fc, Data = Cat(BigEndian(data.Length, 4), data) };
                    return Chunk(rid, s.Read);

                case 0x1A: // write object
                case 0x15: // write file
                    if (!(IsBst && (obj == BST_HEADER || obj == BST_FILE)) && !_applied.Contains(obj) && Get(Key("FILE", obj)) == null)
                        return Ack(rid, fc, Knows(obj) ? UNSUPPORTED_FUNCTION : UNSUPPORTED_OBJECT);
                    s.Write = new Transfer { Object = obj, Function = fc, Buffer = new MemoryStream(), Status = WRITE_MORE_DATA };
                    return Ack(rid, fc, WRITE_MORE_DATA);

                case 0x13: // object data, the two codes alternating
                case 0x17:
                case 0x16: // file data, the two codes alternating
                case 0x18:
                    return WriteData(obj, rid, fc, Tail(p, 3), s);

                case 0x0F: // firmware data
                    if (_firmware == null || obj != FirmwareObject)
                        return Ack(rid, fc, OUT_OF_SYNC);
                    _firmware.Write(p, 3, p.Length - 3);
                    byte[] size = Get(Key("INDEX", obj, 1)) ?? new byte[4];
                    if (_firmware.Length < (size[0] << 24 | size[1] << 16 | size[2] << 8 | size[3]))
                        return Ack(rid, fc, WRITE_MORE_DATA);
                    _table[Key("FILE", obj)] = _firmware.ToArray();
                    _firmware = null;
                    InBootloader = false;
                    return Ack(rid, fc, OK);

                default:
                    return Ack(rid, fc, UNSUPPORTED_FUNCTION);
            }
        }

        private byte[] ReadIndex(ushort obj, byte[] rid, byte index)
        {
            if (IsBst && obj == BST_ID && index >= 1 && index <= 3)
            {
                // 1: number of files; 2: select the first file; 3: select the next one.
                if (index == 1)
                    return Cat(rid, 0x07, index, 2, BigEndian(_stored.Count, 2));
                _selected = index == 2 ? 0 : Math.Min(_selected + 1, _stored.Count);
                int id = _selected < _stored.Count ? StoredId(_stored[_selected].Key) : 0;
                return Cat(rid, 0x07, index, 2, BigEndian(id, 2));
            }
            byte[] data = Get(Key("INDEX", obj, index));
            if (data == null)
                return Ack(rid, 0x07, Knows(obj) ? UNSUPPORTED_INDEX : UNSUPPORTED_OBJECT);
            return Cat(rid, 0x07, index, (byte)data.Length, data);
        }

        private byte[] WriteIndex(ushort obj, byte[] rid, byte index, byte[] data, ref bool drop)
        {
            string key = Key("INDEX", obj, index);
            if (obj == LOGIN_OBJECT && Get(key) == null)
            {
                // A login: the index is the level, the data its password.
                byte[] password = Get(Key("LOGIN", obj, index));
                if (password == null || !password.SequenceEqual(data))
                    return Ack(rid, 0x08, NOT_AUTHENTICATED);
                return Ack(rid, 0x08, OK);
            }
            if (IsBst && obj == BST_ID && (index == 4 || index == 6))
            {
                // 4: select the file with this id; 6: erase it (FFFE: the mission file).
                int id = data.Length < 2 ? -1 : data[0] << 8 | data[1];
                int found = _stored.FindIndex(f => StoredId(f.Key) == id);
                if (index == 4)
                {
                    if (found < 0)
                        return Ack(rid, 0x08, UNABLE_TO_READ);
                    _selected = found;
                }
                else if (id == ERASE_MISSION)
                    _table[Key("FILE", MISSION_FILE)] = new byte[0];
                else if (found >= 0)
                    _stored.RemoveAt(found);
                return Ack(rid, 0x08, OK);
            }
            if (obj == FirmwareObject && index == 0 && data.Length == 2 && data[0] == 0xAA && data[1] == 0x55)
            {
                // Reset into the bootloader: the device restarts, so the link drops.
                InBootloader = true;
                drop = true;
                return Ack(rid, 0x08, OK);
            }
            if (obj == FirmwareObject && index == 0 && data.Length == 2 && data[0] == 0x55 && data[1] == 0xAA)
                return Download(rid, 0x08);
            if (Get(key) == null)
                return Ack(rid, 0x08, Knows(obj) ? UNSUPPORTED_INDEX : UNSUPPORTED_OBJECT);
            _table[Resolve(key)] = data;
            if (obj == LOGIN_OBJECT && (index == 0x09 || index == 0x0A))
            {
                // A password change: 09 is the user's (login level 2), 0A the engineer's (level 3);
                // a login sends the first 4 characters.
                _table[Key("LOGIN", obj, (byte)(index - 7))] = data.Take(4).ToArray();
            }
            return Ack(rid, 0x08, OK);
        }

        private byte[] Download(byte[] rid, byte function)
        {
            if (!InBootloader)
                return Ack(rid, function, OUT_OF_SYNC);
            _firmware = new MemoryStream();
            return Ack(rid, function, OK);
        }

        private byte[] Control(ushort obj, byte[] rid, byte function, byte code, byte[] requester, Session s)
        {
            Transfer read = s.Read;
            if (read == null || read.Object != obj)
                return Ack(rid, function, OUT_OF_SYNC, requester);
            if (code == 0x00)
            {
                // The final acknowledgement of a read: confirmed, and the transfer is over.
                s.Read = null;
                return Ack(rid, function, OK, requester);
            }
            if (code == 0x11 && function != read.Function)
            {
                // The next packet; the same code again asks for the last packet once more.
                read.Offset += read.Sent;
                read.Function = function;
            }
            else if (code != 0x11 && code != 0x13)
            {
                return Ack(rid, function, OUT_OF_SYNC, requester);
            }
            return read.Offset >= read.Data.Length ? Ack(rid, function, OUT_OF_SYNC, requester) : Chunk(rid, read);
        }

        private byte[] Chunk(byte[] rid, Transfer read)
        {
            read.Sent = Math.Min(Packet, read.Data.Length - read.Offset);
            return Cat(rid, read.Function, read.Data.Skip(read.Offset).Take(read.Sent).ToArray());
        }

        private byte[] WriteData(ushort obj, byte[] rid, byte function, byte[] data, Session s)
        {
            Transfer write = s.Write;
            if (write == null || write.Object != obj)
                return Ack(rid, function, OUT_OF_SYNC);
            if (function == write.Function)
                return Ack(rid, function, write.Status);
            write.Function = function;
            write.Buffer.Write(data, 0, data.Length);
            byte[] all = write.Buffer.ToArray();
            long length = all.Length < 4 ? long.MaxValue : (long)(all[0] << 24 | all[1] << 16 | all[2] << 8 | all[3]);
            if (all.Length - 4 < length)
                return Ack(rid, function, write.Status = WRITE_MORE_DATA);
            byte[] content = all.Skip(4).Take((int)length).ToArray();
            s.Write = null;
            if (IsBst && obj == BST_HEADER)
            {
                _pendingHeader = content;
            }
            else if (IsBst && obj == BST_FILE)
            {
                // A header and its data make a stored file; one with the same id is replaced.
                byte[] header = _pendingHeader ?? new byte[0];
                _stored.RemoveAll(f => StoredId(f.Key) == StoredId(header));
                _stored.Add(new KeyValuePair<byte[], byte[]>(header, content));
                _pendingHeader = null;
            }
            else if (_applied.Contains(obj))
            {
                // Records [object(2) index length value], each written to the index it names.
                for (int i = 0; i + 3 < content.Length && i + 4 + content[i + 3] <= content.Length; i += 4 + content[i + 3])
                    _table[Resolve(Key("INDEX", (ushort)(content[i] << 8 | content[i + 1]), content[i + 2]))] = content.Skip(i + 4).Take(content[i + 3]).ToArray();
            }
            else
            {
                _table[Resolve(Key("FILE", obj))] = content;
            }
            return Ack(rid, function, OK);
        }

        /// <summary>A multi-packet transfer on one connection.</summary>
        private sealed class Transfer
        {
            public ushort Object;
            public byte Function;
            public byte[] Data;
            public int Offset;
            public int Sent;
            public MemoryStream Buffer;
            public byte Status;
        }

        private sealed class Session
        {
            public Transfer Read;
            public Transfer Write;
        }
    }
}
