// A plain stand-in for the devices (actuator, BST): starts one Device per "PORT=DATAFILE" argument,
// or per line of DeviceStandIn.settings beside the program when no argument is given.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace Dorrero.DeviceStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            IEnumerable<string> entries = args.Length > 0 ? args
                : File.ReadAllLines(Path.Combine(baseDir, "DeviceStandIn.settings")).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#"));
            List<Device> devices = new List<Device>();
            foreach (string entry in entries)
            {
                string[] parts = entry.Split(new[] { '=' }, 2);
                string file = File.Exists(parts[1]) ? parts[1] : Path.Combine(baseDir, parts[1]);
                devices.Add(Device.Load(file).Start(int.Parse(parts[0], CultureInfo.InvariantCulture)));
            }
            // The setting that points the program's Bluetooth stand-in at these devices.
            Console.WriteLine("BLUETOOTH_DEVICES=" + string.Join(";", devices.Select(d => d.Name + "@" + d.Port)));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
