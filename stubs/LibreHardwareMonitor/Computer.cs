// Stand-in for LibreHardwareMonitorLib (LibreHardwareMonitor.Hardware): the computer with the hardware groups that
// are enabled, and the hardware and sensor classes that read their values from the operating system.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace LibreHardwareMonitor.Hardware
{
    public class Computer : IComputer
    {
        private readonly List<IHardware> _hardware = new List<IHardware>();
        private bool _open;

        public bool IsCpuEnabled { get; set; }
        public bool IsGpuEnabled { get; set; }
        public bool IsMemoryEnabled { get; set; }
        public bool IsMotherboardEnabled { get; set; }
        public bool IsStorageEnabled { get; set; }
        public bool IsNetworkEnabled { get; set; }

        public IList<IHardware> Hardware { get { return _hardware.AsReadOnly(); } }

        public event HardwareEventHandler HardwareAdded;
        public event HardwareEventHandler HardwareRemoved;

        /// <summary>Finds the hardware of the enabled groups. GPUs, fans and power supplies need vendor drivers and
        /// are not found by this stand-in.</summary>
        public void Open()
        {
            if (_open) return;
            _open = true;
            if (IsCpuEnabled) Add(new CpuHardware());
            if (IsMemoryEnabled) Add(new MemoryHardware());
            if (IsMotherboardEnabled && Linux.Exists("/sys/class/hwmon")) Add(new MotherboardHardware());
            if (IsStorageEnabled)
                foreach (DriveInfo d in DriveInfo.GetDrives().Where(d => d.IsReady && d.DriveType == DriveType.Fixed && d.TotalSize > 0))
                    Add(new StorageHardware(d));
            if (IsNetworkEnabled)
                foreach (string nic in Linux.NetworkInterfaces())
                    Add(new NetworkHardware(nic));
        }

        public void Close()
        {
            foreach (IHardware h in _hardware.ToArray())
            {
                _hardware.Remove(h);
                var removed = HardwareRemoved; if (removed != null) removed(h);
            }
            _open = false;
        }

        private void Add(IHardware hardware)
        {
            hardware.Update();
            _hardware.Add(hardware);
            var added = HardwareAdded; if (added != null) added(hardware);
        }

        public void Accept(IVisitor visitor) { visitor.VisitComputer(this); }

        public void Traverse(IVisitor visitor)
        {
            foreach (IHardware h in _hardware.ToArray()) h.Accept(visitor);
        }

        public string GetReport()
        {
            var lines = new List<string>();
            foreach (IHardware h in _hardware)
            {
                lines.Add(h.HardwareType + " " + h.Name);
                lines.AddRange(h.Sensors.Select(s => "  " + s.SensorType + " " + s.Name + ": " + s.Value));
            }
            return string.Join(Environment.NewLine, lines);
        }
    }

    public class Sensor : ISensor
    {
        private float? _value;

        internal Sensor(IHardware hardware, string name, int index, SensorType type)
        {
            Hardware = hardware;
            Name = name;
            Index = index;
            SensorType = type;
            Identifier = new Identifier(hardware.Identifier, type.ToString().ToLowerInvariant(), index.ToString(CultureInfo.InvariantCulture));
        }

        public IHardware Hardware { get; private set; }
        public SensorType SensorType { get; private set; }
        public Identifier Identifier { get; private set; }
        public string Name { get; set; }
        public int Index { get; private set; }
        public float? Min { get; private set; }
        public float? Max { get; private set; }
        public IParameter[] Parameters { get { return new IParameter[0]; } }

        public float? Value
        {
            get { return _value; }
            internal set
            {
                _value = value;
                if (value.HasValue)
                {
                    if (!Min.HasValue || value < Min) Min = value;
                    if (!Max.HasValue || value > Max) Max = value;
                }
            }
        }

        public void ResetMin() { Min = null; }
        public void ResetMax() { Max = null; }
        public void Accept(IVisitor visitor) { visitor.VisitSensor(this); }
        public void Traverse(IVisitor visitor) { }
        public override string ToString() { return Name + " = " + Value; }
    }

    /// <summary>Hardware whose sensors are read by Update.</summary>
    public abstract class HardwareBase : IHardware
    {
        protected readonly List<Sensor> SensorList = new List<Sensor>();

        protected HardwareBase(string name, Identifier identifier) { Name = name; Identifier = identifier; }

        public abstract HardwareType HardwareType { get; }
        public string Name { get; set; }
        public Identifier Identifier { get; private set; }
        public ISensor[] Sensors { get { return SensorList.Cast<ISensor>().ToArray(); } }
        public IHardware[] SubHardware { get { return new IHardware[0]; } }
        public IHardware Parent { get { return null; } }

        public abstract void Update();

        protected Sensor GetSensor(string name, SensorType type)
        {
            Sensor s = SensorList.FirstOrDefault(x => x.Name == name && x.SensorType == type);
            if (s == null)
            {
                s = new Sensor(this, name, SensorList.Count(x => x.SensorType == type), type);
                SensorList.Add(s);
            }
            return s;
        }

        public void Accept(IVisitor visitor) { visitor.VisitHardware(this); }

        public void Traverse(IVisitor visitor)
        {
            foreach (Sensor s in SensorList.ToArray()) s.Accept(visitor);
        }

        public override string ToString() { return Name; }
    }

    /// <summary>The processor: total and per-core load (from /proc/stat deltas), core clocks (/proc/cpuinfo) and
    /// package temperature (thermal zones or coretemp/k10temp).</summary>
    public class CpuHardware : HardwareBase
    {
        private Dictionary<string, long[]> _last = new Dictionary<string, long[]>();

        public CpuHardware() : base(Linux.CpuName(), new Identifier("cpu", "0")) { }

        public override HardwareType HardwareType { get { return HardwareType.Cpu; } }

        public override void Update()
        {
            var now = Linux.CpuTimes();
            foreach (var entry in now)
            {
                long[] before;
                if (_last.TryGetValue(entry.Key, out before))
                {
                    long idle = (entry.Value[3] + entry.Value[4]) - (before[3] + before[4]);
                    long total = entry.Value.Sum() - before.Sum();
                    string name = entry.Key == "cpu" ? "CPU Total" : "CPU Core #" + (int.Parse(entry.Key.Substring(3)) + 1);
                    if (total > 0)
                        GetSensor(name, SensorType.Load).Value = (float)(100.0 * (total - idle) / total);
                }
            }
            _last = now;
            int core = 1;
            foreach (double mhz in Linux.CpuClocks())
                GetSensor("Core #" + core++, SensorType.Clock).Value = (float)mhz;
            float? temperature = Linux.CpuTemperature();
            if (temperature.HasValue)
                GetSensor("CPU Package", SensorType.Temperature).Value = temperature;
        }
    }

    /// <summary>Main memory: load and used/available gigabytes (/proc/meminfo, else the GC's view).</summary>
    public class MemoryHardware : HardwareBase
    {
        public MemoryHardware() : base("Generic Memory", new Identifier("ram")) { }

        public override HardwareType HardwareType { get { return HardwareType.Memory; } }

        public override void Update()
        {
            var info = Linux.MemInfo();
            long total, available;
            if (info.TryGetValue("MemTotal", out total) && info.TryGetValue("MemAvailable", out available) && total > 0)
            {
                GetSensor("Memory", SensorType.Load).Value = (float)(100.0 * (total - available) / total);
                GetSensor("Memory Used", SensorType.Data).Value = (float)((total - available) / 1048576.0);
                GetSensor("Memory Available", SensorType.Data).Value = (float)(available / 1048576.0);
            }
        }
    }

    /// <summary>The mainboard's monitoring chips (hwmon): every temperature and fan input they show.</summary>
    public class MotherboardHardware : HardwareBase
    {
        public MotherboardHardware() : base(Linux.Read("/sys/class/dmi/id/board_name") ?? "Mainboard", new Identifier("motherboard")) { }

        public override HardwareType HardwareType { get { return HardwareType.Motherboard; } }

        public override void Update()
        {
            foreach (var t in Linux.HwmonInputs("temp"))
                GetSensor(t.Key, SensorType.Temperature).Value = t.Value / 1000f;
            foreach (var f in Linux.HwmonInputs("fan"))
                GetSensor(f.Key, SensorType.Fan).Value = f.Value;
        }
    }

    /// <summary>A drive: used space in percent and free gigabytes.</summary>
    public class StorageHardware : HardwareBase
    {
        private readonly string _root;

        public StorageHardware(DriveInfo drive) : base(drive.Name, new Identifier("storage", drive.Name.Trim('/', '\\', ':').Replace('/', '_'))) { _root = drive.Name; }

        public override HardwareType HardwareType { get { return HardwareType.Storage; } }

        public override void Update()
        {
            try
            {
                var drive = new DriveInfo(_root);
                GetSensor("Used Space", SensorType.Load).Value = (float)(100.0 * (drive.TotalSize - drive.TotalFreeSpace) / drive.TotalSize);
                GetSensor("Free Space", SensorType.Data).Value = (float)(drive.TotalFreeSpace / 1073741824.0);
            }
            catch (IOException) { }
        }
    }

    /// <summary>A network interface: upload/download speed (bytes per second from /proc/net/dev) and data sent and received.</summary>
    public class NetworkHardware : HardwareBase
    {
        private readonly string _interface;
        private long _lastRx = -1, _lastTx = -1;
        private DateTime _lastTime;

        public NetworkHardware(string name) : base(name, new Identifier("nic", name)) { _interface = name; }

        public override HardwareType HardwareType { get { return HardwareType.Network; } }

        public override void Update()
        {
            long rx, tx;
            if (!Linux.NetworkBytes(_interface, out rx, out tx)) return;
            DateTime now = DateTime.UtcNow;
            if (_lastRx >= 0)
            {
                double seconds = (now - _lastTime).TotalSeconds;
                if (seconds > 0)
                {
                    GetSensor("Upload Speed", SensorType.Throughput).Value = (float)((tx - _lastTx) / seconds);
                    GetSensor("Download Speed", SensorType.Throughput).Value = (float)((rx - _lastRx) / seconds);
                }
            }
            GetSensor("Data Uploaded", SensorType.Data).Value = (float)(tx / 1073741824.0);
            GetSensor("Data Downloaded", SensorType.Data).Value = (float)(rx / 1073741824.0);
            _lastRx = rx; _lastTx = tx; _lastTime = now;
        }
    }

    /// <summary>Reading the Linux sources; each returns nothing where the file is not there (other systems).</summary>
    internal static class Linux
    {
        public static bool Exists(string path) { return Directory.Exists(path) || File.Exists(path); }

        public static string Read(string path)
        {
            try { return File.Exists(path) ? File.ReadAllText(path).Trim() : null; }
            catch (Exception) { return null; }
        }

        public static string CpuName()
        {
            string info = Read("/proc/cpuinfo");
            string line = info == null ? null : info.Split('\n').FirstOrDefault(l => l.StartsWith("model name"));
            return line == null ? "Generic CPU" : line.Substring(line.IndexOf(':') + 1).Trim();
        }

        /// <summary>user, nice, system, idle, iowait, irq, softirq, steal per "cpu" line of /proc/stat.</summary>
        public static Dictionary<string, long[]> CpuTimes()
        {
            var result = new Dictionary<string, long[]>();
            string stat = Read("/proc/stat");
            if (stat == null) return result;
            foreach (string line in stat.Split('\n').Where(l => l.StartsWith("cpu")))
            {
                string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                result[parts[0]] = parts.Skip(1).Take(8).Select(p => long.Parse(p, CultureInfo.InvariantCulture)).ToArray();
            }
            return result;
        }

        public static IEnumerable<double> CpuClocks()
        {
            string info = Read("/proc/cpuinfo");
            if (info == null) yield break;
            foreach (string line in info.Split('\n').Where(l => l.StartsWith("cpu MHz")))
            {
                double mhz;
                if (double.TryParse(line.Substring(line.IndexOf(':') + 1).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out mhz))
                    yield return mhz;
            }
        }

        public static float? CpuTemperature()
        {
            foreach (var t in HwmonInputs("temp", "coretemp", "k10temp", "zenpower", "cpu_thermal"))
                return t.Value / 1000f;
            foreach (string zone in SafeDirectories("/sys/class/thermal").Where(d => Path.GetFileName(d).StartsWith("thermal_zone")))
            {
                string type = Read(Path.Combine(zone, "type")) ?? "";
                long milli;
                if ((type.Contains("x86_pkg") || type.Contains("cpu") || type.Contains("soc")) && long.TryParse(Read(Path.Combine(zone, "temp")), out milli))
                    return milli / 1000f;
            }
            return null;
        }

        /// <summary>hwmon inputs of a kind ("temp", "fan"): label or chip name with index, and the raw value.</summary>
        public static IEnumerable<KeyValuePair<string, long>> HwmonInputs(string kind, params string[] chips)
        {
            foreach (string dir in SafeDirectories("/sys/class/hwmon"))
            {
                string chip = Read(Path.Combine(dir, "name")) ?? Path.GetFileName(dir);
                if (chips.Length > 0 && !chips.Contains(chip)) continue;
                foreach (string input in SafeFiles(dir, kind + "*_input").OrderBy(f => f))
                {
                    long value;
                    if (!long.TryParse(Read(input), out value)) continue;
                    string label = Read(input.Replace("_input", "_label"));
                    yield return new KeyValuePair<string, long>(label ?? chip + " " + Path.GetFileName(input).Replace("_input", ""), value);
                }
            }
        }

        /// <summary>/proc/meminfo values in kB.</summary>
        public static Dictionary<string, long> MemInfo()
        {
            var result = new Dictionary<string, long>();
            string info = Read("/proc/meminfo");
            if (info == null) return result;
            foreach (string line in info.Split('\n'))
            {
                int colon = line.IndexOf(':');
                long kb;
                if (colon > 0 && long.TryParse(line.Substring(colon + 1).Replace("kB", "").Trim(), out kb))
                    result[line.Substring(0, colon)] = kb;
            }
            return result;
        }

        public static IEnumerable<string> NetworkInterfaces()
        {
            string dev = Read("/proc/net/dev");
            if (dev == null) yield break;
            foreach (string line in dev.Split('\n').Skip(2))
            {
                int colon = line.IndexOf(':');
                if (colon > 0 && line.Substring(0, colon).Trim() != "lo")
                    yield return line.Substring(0, colon).Trim();
            }
        }

        public static bool NetworkBytes(string nic, out long rx, out long tx)
        {
            rx = tx = 0;
            string dev = Read("/proc/net/dev");
            if (dev == null) return false;
            string line = dev.Split('\n').FirstOrDefault(l => l.Contains(":") && l.Substring(0, l.IndexOf(':')).Trim() == nic);
            if (line == null) return false;
            string[] parts = line.Substring(line.IndexOf(':') + 1).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            rx = long.Parse(parts[0], CultureInfo.InvariantCulture);
            tx = long.Parse(parts[8], CultureInfo.InvariantCulture);
            return true;
        }

        private static IEnumerable<string> SafeDirectories(string path)
        {
            try { return Directory.Exists(path) ? Directory.GetDirectories(path) : new string[0]; }
            catch (Exception) { return new string[0]; }
        }

        private static IEnumerable<string> SafeFiles(string path, string pattern)
        {
            try { return Directory.GetFiles(path, pattern); }
            catch (Exception) { return new string[0]; }
        }
    }
}
