/*
 * Starts and tracks SSH port-forwarding tunnels by launching plink or OpenSSH ssh processes, and
 * adds helpers for ARP lookups, Wake-on-LAN, ping sweeps, local address and port discovery, and
 * IPv4 address/int conversion. SshTunneling keeps one static list of tunnels, each matched on
 * remote IP, remote port, local IP and local port and shared by a list of subscriber Guids.
 * CreateTunnel starts or joins an entry, CloseTunnel drops a subscriber and ends the process once
 * none remain, and RecreateTunnel restarts an entry while keeping its subscribers. Executable
 * paths come from a registry install location in the current user hive, with the application base
 * directory as fallback.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Sydefen.Definitions;

namespace Sydefen.Utils.NetworkTools
{
    public static class SshTunneling
    {
        /// <summary>
        /// One running tunnel: the endpoint values that identify it, the user, password and host
        /// key that RecreateTunnel reuses, the process carrying the forwarding, and the Guids of
        /// the callers sharing it.
        /// </summary>
        public class TunnelData
        {
            public string remoteIp;
            public int remotePort;
            public string localIp;
            public int localPort;
            public Process process;
            public string user;
            public string password;
            public string sshkey;
            public bool useOpenSsh;
            /// <summary>
            /// Lock this list when reading or changing it; CreateTunnel and CloseTunnel change it.
            /// </summary>
            public List<Guid> subscribers = new List<Guid>();
        }

        /// <summary>
        /// Every tunnel started by CreateTunnel and not yet removed by CloseTunnel; lock it for
        /// each scan or change. Entries count as equal only when remoteIp, remotePort, localIp and
        /// localPort all match.
        /// </summary>
        private static List<TunnelData> Tunnels = new List<TunnelData>();

        // Serialises CreateTunnel so the lookup, the process start and the add happen as one step.
        private static readonly object CreateSync = new object();

        /// <summary>
        /// Only the plink route fetches a key; with useOpenSsh the result is false, key stays empty
        /// and outMessage explains why.
        /// </summary>
        public static bool GetSshKey(string remoteIp, string user, out string key, out string outMessage, bool useOpenSsh = false)
        {
            bool success = false;
            key = "";           

            if (!useOpenSsh)
            {
                success = GetSshKeyPutty(remoteIp, user, out key, out outMessage);
            }
            else
            {
                outMessage = "openSSH variant not implemented";
            }
            
            return success;
        }

        /// <summary>
        /// Returns true both when a new process starts and when a matching tunnel already exists.
        /// In the second case the subscriber joins that entry and tunnel stays null, so only a
        /// newly created tunnel is handed back. On failure nothing is added to Tunnels, and
        /// outMessage holds the command line with the password masked, followed by the error.
        /// </summary>
        public static bool CreateTunnel(string remoteIp, int remotePort, string localIp, int localPort, string user, string password, string sshHostKey, Guid subscriber, out string outMessage, out TunnelData tunnel, bool useOpenSsh = false)
        {
            // Holding CreateSync for the whole call keeps two callers with the same endpoints from
            // both missing the lookup and starting two processes.
            lock (CreateSync)
            {
            tunnel = null;
            outMessage = "";
            bool tunnelAlreadyExists = false;
            try
            {
                lock (Tunnels)
                {
                    foreach (TunnelData t in Tunnels)
                    {
                        // User, password and host key are not compared, so a later call with
                        // different credentials joins the first matching tunnel.
                        if (t.remoteIp.Equals(remoteIp) && t.remotePort.Equals(remotePort) && t.localIp.Equals(localIp) && t.localPort.Equals(localPort))
                        {
                            tunnelAlreadyExists = true;
                            lock (t.subscribers)
                            {
                                // List.Add accepts duplicates, so a Guid subscribed twice must
                                // also be closed twice before the process stops.
                                t.subscribers.Add(subscriber);
                                break;
                            }
                        }
                    }
                }
            }
            catch { }

            bool success = true;
            if (!tunnelAlreadyExists)
            {
                Process proc;

                if (!useOpenSsh)
                {
                    // "%ProgramFiles(x86)%\Plink\PLINK" -v -batch -ssh -2 -4 -C -N -P 22
                    string hostKey = QuoteArgument(sshHostKey);
                    string parameterPlink = string.Format("-v -batch -hostkey {0} -ssh -2 -4 -C -N -P 22 -l {1} -pw {2} -L {3} {4}",
                        hostKey, QuoteArgument(user), QuoteArgument(password), QuoteArgument(localPort + ":" + localIp + ":" + remotePort), QuoteArgument(remoteIp));
                   
                    success = CreatePuttyTunnel(parameterPlink, out outMessage, out proc);
                }
                else
                {
                    // No password or host key goes on this command line. -t -t forces a terminal,
                    // and the target is quoted as user@remoteIp.
                    string parameterSsh = string.Format("-t -t -L {0} {1}",
                        QuoteArgument(localPort + ":" + localIp + ":" + remotePort), QuoteArgument(user + "@" + remoteIp));

                    success = CreateOpenSshTunnel(parameterSsh, out outMessage, out proc);
                }


                    // A new entry starts with a fresh subscriber list that holds only this caller.
                    if (success)
                {
                    tunnel = new TunnelData()
                    {
                        localIp = localIp,
                        remoteIp = remoteIp,
                        localPort = localPort,
                        remotePort = remotePort,
                        user = user,
                        password = password,
                        sshkey = sshHostKey,
                        useOpenSsh = useOpenSsh,
                        process = proc,
                        subscribers = new List<Guid>() { subscriber }
                    };
                    lock (Tunnels)
                    {
                        try
                        {
                            Tunnels.Add(tunnel);
                        }
                        catch { }
                    }
                }
            }

            // The logged command line contains the password both quoted and plain. The quoted form
            // is masked first so none of it is left over, then any plain occurrence. An empty
            // password is skipped because String.Replace throws on an empty search string.
            if (!string.IsNullOrEmpty(password))
            {
                outMessage = outMessage.Replace(QuoteArgument(password), "*******").Replace(password, "*******");
            }

            return success;
            }
        }

        /// <summary>
        /// Restarts a registered tunnel's process with its stored user, password, host key and
        /// client choice, then puts the old subscriber list back on the new entry. Returns false
        /// when no tunnel matches the four endpoint values or the restart fails; after a failed
        /// restart the tunnel is no longer registered.
        /// </summary>
        public static bool RecreateTunnel(string remoteIp, int remotePort, string localIp, int localPort)
        {
            bool success = false;
            TunnelData recreateData = null;
            lock (Tunnels)
            {
                try
                {
                    foreach (TunnelData t in Tunnels)
                    {
                        if (t.remoteIp.Equals(remoteIp) && t.remotePort.Equals(remotePort) && t.localIp.Equals(localIp) && t.localPort.Equals(localPort))
                        {
                            recreateData = t;
                            break;
                        }
                    }
                }
                catch { }
            }

            if (recreateData != null)
            {
                // Keeps a reference to the current list so the subscribers survive the forced
                // close below.
                List<Guid> subscribers = recreateData.subscribers;
                // force kills the process and removes the entry whatever its subscribers, so the
                // following CreateTunnel cannot find and join the old entry.
                CloseTunnel(remoteIp, remotePort, localIp, localPort, Guid.Empty, true);
                // The Guid.Empty subscriber placed in the new entry disappears when the saved list
                // replaces it below.
                success = CreateTunnel(remoteIp, remotePort, localIp, localPort, recreateData.user, recreateData.password, recreateData.sshkey, Guid.Empty, out string _, out recreateData, recreateData.useOpenSsh);
                if (recreateData != null)
                    recreateData.subscribers = subscribers;
            }

            return success;
        }

        /// <summary>
        /// Removes the subscriber, if present, from the tunnel that matches all four endpoint
        /// values. When no subscriber remains, or force is set, the process is killed and the entry
        /// leaves Tunnels. An unknown tunnel changes nothing, and an unknown subscriber changes
        /// nothing unless the list is already empty or force is set.
        /// </summary>
        public static bool CloseTunnel(string remoteIp, int remotePort, string localIp, int localPort, Guid subscriber, bool force = false)
        {
            bool success = false;
            TunnelData recreateData = null;
            lock (Tunnels)
            {
                try
                {
                    foreach (TunnelData t in Tunnels)
                    {
                        if (t.remoteIp.Equals(remoteIp) && t.remotePort.Equals(remotePort) && t.localIp.Equals(localIp) && t.localPort.Equals(localPort))
                        {
                            recreateData = t;
                            break;
                        }
                    }
                }
                catch { }
            }

            if (recreateData != null)
            {
                lock (Tunnels)
                lock (recreateData.subscribers)
                {
                    try
                    {
                        // Only the first occurrence is removed, balancing one CreateTunnel call.
                        if (recreateData.subscribers.Contains(subscriber))
                        {
                            recreateData.subscribers.Remove(subscriber);
                        }

                        if (recreateData.subscribers.Count == 0 || force)
                        {
                            try
                            {
                                // Kill errors, such as from a process that already exited, are
                                // ignored so the entry is still removed.
                                recreateData.process?.Kill();
                            }
                            catch (Exception)
                            {

                            }

                            // The Tunnels lock is already held outside the subscribers lock,
                            // the same order CreateTunnel uses, so keep this order.
                            lock (Tunnels)
                            {
                                try
                                {
                                    Tunnels.Remove(recreateData);
                                }
                                catch (Exception)
                                {

                                }
                            }
                        }
                    }
                    catch { }
                }
            }

            return success;
        }

        /// <summary>
        /// Runs plink -v against user@host and reads its verbose stderr; the first non-empty line
        /// after the one containing "Host key fingerprint is" is taken as the key. plink is stopped
        /// as soon as that line arrives or after two seconds, so no login completes. A timeout or
        /// any other exception gives false with its message appended to outMessage.
        /// </summary>
        private static bool GetSshKeyPutty(string host, string user, out string key, out string outMessage)
        {
            // File names are appended directly to this path, so the install location is expected
            // to end with a directory separator.
            string path = (string)Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\Northwind Automation\EisBär SCADA 3.0", "InstallLocation", null);
            if (path == null)
            {
                path = AppDomain.CurrentDomain.BaseDirectory;
            }

            bool success = true;
            outMessage = "";
            key = "";
            string plinkPath = path + "plink.exe";
            try
            {
                var tcs = new TaskCompletionSource<string>();

                // Parameter: -v für Debug-Output, user@host als Ziel
                string parameter = "-v " + QuoteArgument(user + "@" + host);
                // outMessage starts with the command line, and later errors are appended after it.
                outMessage = $"Call plink <{plinkPath}> with argument(s) {parameter}";

                if (File.Exists(plinkPath))
                {
                    var psi = new ProcessStartInfo
                    {
                        FileName = plinkPath,
                        Arguments = parameter,
                        UseShellExecute = false,
                        RedirectStandardError = true,
                        RedirectStandardOutput = true,
                        CreateNoWindow = true
                    };

                    using (var p = new Process { StartInfo = psi })
                    {
                        // Set by the stderr handler on the marker line; the next non-empty line
                        // then completes the task. TrySetResult ignores any later lines, so only
                        // the first line after the marker counts.
                        bool markerFound = false;

                        p.ErrorDataReceived += (sender, e) =>
                        {
                            if (!string.IsNullOrEmpty(e.Data))
                            {
                                if (e.Data.Contains("Host key fingerprint is"))
                                {
                                    markerFound = true;
                                }
                                else if (markerFound)
                                {
                                    string fingerprint = e.Data.Trim();
                                    tcs.TrySetResult(fingerprint); // nur erste Zeile danach
                                }
                            }
                        };

                        p.OutputDataReceived += (sender, e) =>
                        {
                            // normalerweise ignorieren wir stdout hier
                        };

                        // The async reads begin only after Start. Stdout is drained as well so
                        // plink cannot stall on a full output pipe.
                        p.Start();
                        p.BeginErrorReadLine();
                        p.BeginOutputReadLine();

                        // warte maximal 2 Sekunden
                        bool completed = tcs.Task.Wait(TimeSpan.FromSeconds(2));

                        // On timeout plink is killed and a TimeoutException is thrown, which the
                        // outer catch turns into a false result.
                        if (!completed)
                        {
                            try
                            {
                                if (!p.HasExited)
                                    p.Kill();
                            }
                            catch { }

                            throw new TimeoutException("Timeout: Kein Hostkey gefunden.");
                        }

                        // Ergebnis holen
                        string result = tcs.Task.Result;

                        // Once the key has been read, plink is killed before it goes on to log in.
                        try
                        {
                            if (!p.HasExited)
                                p.Kill(); // sofort abbrechen
                        }
                        catch { }

                        key = result;
                        success = !string.IsNullOrEmpty(result);
                    }
                }
                else
                {
                    outMessage += "Can not find gnu plot executable (in current bin directory).";
                    success = false;
                }
            }
            catch (Exception ex)
            {
                success = false;
                outMessage += ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Starts plink with the prepared arguments, using the install directory as working
        /// directory, and hands back the running Process without waiting for it. Returns false when
        /// plink.exe is absent there or Start throws.
        /// </summary>
        private static bool CreatePuttyTunnel(string parameter, out string outMessage, out Process proc)
        {
            proc = null;
            string path = (string)Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\Northwind Automation\EisBär SCADA 3.0", "InstallLocation", null);
            if (path == null)
            {
                path = AppDomain.CurrentDomain.BaseDirectory;
            }

            bool success = true;
            outMessage = "";
            try
            {
                proc = new System.Diagnostics.Process();
                proc.StartInfo.FileName = path + "plink.exe";

                outMessage = "Call plink <" + proc.StartInfo.FileName + "> with argument(s) " + parameter;
                if (File.Exists(proc.StartInfo.FileName))
                {
                    proc.StartInfo.Arguments = parameter;
                    proc.StartInfo.UseShellExecute = false;
                    proc.StartInfo.CreateNoWindow = true;
                    proc.StartInfo.WorkingDirectory = path;
                    proc.StartInfo.RedirectStandardInput = false;
                    proc.StartInfo.RedirectStandardOutput = true;
                    proc.StartInfo.RedirectStandardError = true;
                    proc.StartInfo.ErrorDialog = false;
                    proc.Start();
                }
                else
                {
                    outMessage += "Can not find gnu plot executable (in current bin directory).";
                    success = false;
                }
            }
            catch (Exception ex)
            {
                success = false;
                outMessage += ex.Message;
            }
            return success;
        }

        /// <summary>
        /// Starts OpenSSH\ssh.exe under the same install directory and echoes each output and error
        /// line to the console. After start it writes one fixed line to the process's standard
        /// input. Returns false when the executable is missing or start throws.
        /// </summary>
        private static bool CreateOpenSshTunnel(string parameter, out string outMessage, out Process proc)
        {
            proc = null;
            string path = (string)Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\Northwind Automation\EisBär SCADA 3.0", "InstallLocation", null);
            if (path == null)
            {
                path = AppDomain.CurrentDomain.BaseDirectory;
            }

            bool success = true;
            outMessage = "";
            try
            {
                proc = new System.Diagnostics.Process();
                proc.StartInfo.FileName = path + "OpenSSH\\ssh.exe";


                outMessage = "Call ssh <" + proc.StartInfo.FileName + "> with argument(s) " + parameter;
                if (File.Exists(proc.StartInfo.FileName))
                {
                    proc.StartInfo.Arguments = parameter;
                    proc.StartInfo.UseShellExecute = false;
                    proc.StartInfo.RedirectStandardInput = true;
                    proc.StartInfo.RedirectStandardOutput = true;
                    proc.StartInfo.RedirectStandardError = true;

                    proc.StartInfo.ErrorDialog = true;
                    proc.StartInfo.CreateNoWindow = true;

                    proc.OutputDataReceived += (sender, args) => HandleOutput(args.Data);
                    proc.ErrorDataReceived += (sender, args) => HandleError(args.Data);
                    proc.Start();


                    proc.BeginOutputReadLine();
                    proc.BeginErrorReadLine();

                    proc.StandardInput.WriteLine("<ssh-password>");
                    proc.StandardInput.Flush();


                }
                else
                {
                    outMessage += "Can not find gnu plot executable (in current bin directory).";
                    success = false;
                }
            }
            catch (Exception ex)
            {
                success = false;
                outMessage += ex.Message;
            }
            return success;
        }

        /// <summary>
        /// Quotes a value as a single Windows command-line argument; null becomes the empty
        /// argument "". Example: a\"b becomes "a\\\"b" and C:\dir\ becomes "C:\dir\\".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            if (value == null)
            {
                value = "";
            }

            StringBuilder quoted = new StringBuilder("\"");
            int backslashes = 0;
            // Backslashes are only counted until the next character shows whether they stand
            // before a quote.
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }

                // Before a quote, each pending backslash is doubled and one more escapes the quote
                // itself; before any other character, backslashes are copied unchanged.
                if (c == '"')
                {
                    quoted.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    quoted.Append('\\', backslashes);
                }
                quoted.Append(c);
                backslashes = 0;
            }
            // Trailing backslashes are doubled because the closing quote follows them and would
            // otherwise be escaped.
            quoted.Append('\\', backslashes * 2);
            quoted.Append('"');
            return quoted.ToString();
        }

        static void HandleError(string data)
        {
            Console.WriteLine(data);
        }

        static void HandleOutput(string data)
        {
            Console.WriteLine(data);
        }

    }


    /// <summary>
    /// One parsed row of arp -a output, kept as raw text tokens.
    /// </summary>
    public class ArpEntity
    {
        public string Ip { get; set; }
        public string MacAddress { get; set; }
        public string Type { get; set; }
    }

    public class ArpHelper
    {
        /// <summary>
        /// Runs arp -a without a window and parses its whole standard output, which ReadToEnd
        /// returns once the stream closes.
        /// </summary>
        public List<ArpEntity> GetArpResult()
        {
            Process proc;

            proc = System.Diagnostics.Process.Start(new ProcessStartInfo("arp", "-a")
            {
                CreateNoWindow = true,
                UseShellExecute = false,
                RedirectStandardOutput = true
            });

            var output = proc?.StandardOutput.ReadToEnd();
            proc?.Close();
            return ParseArpResult(output);
        }

        private List<ArpEntity> ParseArpResult(string output)
        {
            var lines = output.Split('\n').Where(l => !string.IsNullOrWhiteSpace(l));

            // Each line is split on runs of whitespace. Only lines with exactly three tokens
            // become entries, read as address, physical address and type, so lines with any other
            // token count are dropped.
            var results = lines.Select(line => System.Text.RegularExpressions.Regex.Split(line, @"\s+").Where(i => !string.IsNullOrWhiteSpace(i)).ToList())
                .Where(items => items.Count == 3)
                .Select(items => new ArpEntity
                {
                    Ip = items[0],
                    MacAddress = items[1],
                    Type = items[2],
                });

            return results.ToList();
        }
    }


    public class NetworkTools
    {

        /// <summary>
        /// API
        /// </summary>
        [System.Runtime.InteropServices.DllImport("iphlpapi.dll", ExactSpelling = true)]
        public static extern int SendARP(Int32 DestIP, Int32 SrcIP, [System.Runtime.InteropServices.Out] Byte[] pMacAddr, ref Int32 PhyAddrLen);
        /// <summary>
        /// Sends an ARP request through iphlpapi for an IPv4 address and formats the reply as
        /// hyphen-separated hex bytes, such as 00-1A-2B-3C-4D-5E. Any other address family returns
        /// an empty string, and a string that is not an address makes IPAddress.Parse throw.
        /// </summary>
        public static String RequestMACAddress(String IP)
        {
            IPAddress Dest_IP = IPAddress.Parse(IP);
            String ret = "";

            if (Dest_IP.AddressFamily == AddressFamily.InterNetwork)
            {
                Byte[] pMacAddr = new Byte[6];
                Int32 PhyAddrLen = pMacAddr.Length;
                // A source address of 0 lets the system choose the interface. PhyAddrLen comes
                // back as the number of bytes written, which limits the formatted output.
                SendARP((int)Dest_IP.Address, 0, pMacAddr, ref PhyAddrLen);
                ret = BitConverter.ToString(pMacAddr, 0, PhyAddrLen);
            }

            return ret;
        }


        /// <summary>
        /// Broadcasts a Wake-on-LAN magic packet to UDP port 9: six bytes of 0xFF followed by the
        /// first six bytes of macAddress repeated 16 times, 102 bytes in all. macAddress needs at
        /// least six bytes, or the copy throws.
        /// </summary>
        public static void WakeOnLan(byte[] macAddress)
        {
            

            // Using a UDP socket, the magic packet needs sent as broadcast
            using (var client = new UdpClient())
            {
                client.Connect(IPAddress.Broadcast, 9);
                // Form the Magic Packet
                byte[] packet = new byte[17 * 6];

                // 6 bytes
                for (int i = 0; i < 6; i++)
                {
                    packet[i] = 0xff;
                }
                // 7th - 102nd bytes
                for (int i = 1; i <= 16; i++)
                {
                    for (int j = 0; j < 6; j++)
                    {
                        // Repetition i fills bytes i*6 to i*6+5, so i = 1 starts at byte 6 and i =
                        // 16 ends at byte 101.
                        packet[i * 6 + j] = macAddress[j];
                    }
                }

                client.Send(packet, packet.Length);
            }
        }

        public static void WakeOnLan(string macAddress)
        {
            // Colon and hyphen separators are both accepted and each part is parsed as hex, so
            // AA:BB:CC:DD:EE:FF gives bytes 0xAA to 0xFF. A part that is not hex throws
            // FormatException.
            WakeOnLan(macAddress.Split(':', '-').Select(m => byte.Parse(m, System.Globalization.NumberStyles.AllowHexSpecifier)).ToArray());
        }

        /// <summary>
        /// Sends one ping with a one-second timeout and returns true only for a Success reply. Some
        /// failures, such as an unresolvable name, make Ping.Send throw instead.
        /// </summary>
        public static bool IsHostAccessible(string hostNameOrAddress)
        {
            using (var ping = new System.Net.NetworkInformation.Ping())
            {
                var reply = ping.Send(hostNameOrAddress, 1000); // 1 second timeout
                return reply != null && reply.Status == System.Net.NetworkInformation.IPStatus.Success;
            }
        }

        /// <summary>
        /// macAddress is compared with ARP physical addresses after their hyphens are removed,
        /// ignoring case, so pass it without separators, as in 001a2b3c4d5e. On a miss with
        /// refreshIfFailed, the /24 subnet of currentIpAddress is pinged to fill the ARP cache and
        /// the table is read once more. Returns null when the address is still not found.
        /// </summary>
        public static string FindIpAddressByMacAddress(string macAddress, string currentIpAddress, bool refreshIfFailed)
        {
            var arpResult = new ArpHelper().GetArpResult();
            var adapterIp = arpResult.FirstOrDefault(a => string.Equals(a.MacAddress.Replace("-", ""), macAddress, StringComparison.CurrentCultureIgnoreCase))?.Ip;

            if (adapterIp == null && refreshIfFailed)
            {
                RefreshArpList(currentIpAddress);

                arpResult = new ArpHelper().GetArpResult();
                adapterIp = arpResult.FirstOrDefault(a => string.Equals(a.MacAddress.Replace("-", ""), macAddress, StringComparison.CurrentCultureIgnoreCase))?.Ip;
            }

            return adapterIp;
        }

        /// <summary>
        /// Pings every other host of the /24 subnet in parallel only for the ARP entries this
        /// creates; the ping results are discarded.
        /// </summary>
        public static void RefreshArpList(string currentIpAddress)
        {
            var allIps = GetListOfSubnetIps(currentIpAddress);

            Parallel.ForEach(allIps, s => IsHostAccessible(s));
        }

        private static List<string> GetListOfSubnetIps(string currentIp)
        {
            var splittedIp = currentIp.Split('.');
            var possibleIps = new List<string>();
            for (int i = 1; i <= 255; i++)
            {
                possibleIps.Add($"{splittedIp[0]}.{splittedIp[1]}.{splittedIp[2]}.{i}");
            }
            // Removal matches the exact string, so a current address written differently stays in
            // the list.
            possibleIps.Remove(currentIp);
            return possibleIps;
        }

        /// <summary>
        /// IPAddress.Any and/or IPv6Any come first, followed by every non-loopback unicast address
        /// of the requested families from all interfaces, whatever their operational status.
        /// </summary>
        public static List<IPAddress> GetAllAvailableIPs(bool IPv4, bool IPv6 = false)
        {
            List<IPAddress> ipAddresses = new List<IPAddress>();
            var networkInterfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
            if (IPv4)
            {
                ipAddresses.Add(IPAddress.Any);
            }
            if (IPv6)
            {
                ipAddresses.Add(IPAddress.IPv6Any);
            }
            foreach (var networkInterface in networkInterfaces)
            {
                System.Net.NetworkInformation.IPInterfaceProperties properties = networkInterface.GetIPProperties();
                foreach (var address in properties.UnicastAddresses)
                {
                    if (!IPAddress.IsLoopback(address.Address))
                    {
                        if (IPv4)
                        {
                            if (address.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                ipAddresses.Add(address.Address);
                            }
                        }
                        if (IPv6)
                        {
                            if (address.Address.AddressFamily == AddressFamily.InterNetworkV6)
                            {
                                ipAddresses.Add(address.Address);
                            }
                        }
                    }
                }
            }

            return ipAddresses;
        }

        /// <summary>
        /// Returns loopback when no network is available. Otherwise returns the first IPv4 address
        /// DNS lists for this host name, or null when there is none.
        /// </summary>
        public static IPAddress GetLocalIPAddress()
        {
            if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
            {
                return IPAddress.Parse("127.0.0.1");
            }

            var host = Dns.GetHostEntry(Dns.GetHostName());
            return host.AddressList.FirstOrDefault(ip => ip.AddressFamily == AddressFamily.InterNetwork);
        }

        public static int GetIPAddressAsIntFromString(string ipString)
        {
            int testIpLong = 0;
            try
            {
                IPAddress testIp = IPAddress.Parse(ipString);
                testIpLong = NetworkTools.GetIntFromByteArray(testIp.GetAddressBytes());
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return testIpLong;
        }

        /// <summary>
        /// Reverses GetIPAddressAsIntFromString: the int's bytes are put back in big-endian order
        /// before formatting, so 0xC0A8010A gives 192.168.1.10.
        /// </summary>
        public static string GetIPAddressAsStringFromInt(int ip)
        {
            string ipString = string.Empty;
            try
            {
                byte[] bytes = BitConverter.GetBytes(ip);
                if (BitConverter.IsLittleEndian) Array.Reverse(bytes);

                ipString = string.Format("{0}.{1}.{2}.{3}", bytes[0], bytes[1], bytes[2], bytes[3]);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return ipString;
        }

        /// <summary>
        /// Tries to bind and listen on an IPv4 TCP socket at IP:Port, then closes it. A
        /// SocketException, such as from an address already in use, gives false.
        /// </summary>
        public static bool IsPortAvailableOnInterface(IPAddress IP, int Port)
        {
            bool available = false;
            Socket socket = null;
            try
            {
                IPEndPoint ep = new IPEndPoint(IP, Port);
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                socket.Bind(ep);
                //Server Socket is usable  
                socket.Listen(100);
                available = true;
            }
            catch (SocketException)
            {
                available = false;
            }
            finally
            {
                if (socket != null)
                {
                    socket.Close();
                }
            }
            return available;
        }

        /// <summary>
        /// Counts upward from port until no active TCP listener uses it. The listener snapshot is
        /// taken once, before the loop starts.
        /// </summary>
        public static int GetAvailableServerPort(int port)
        {
            System.Net.NetworkInformation.IPGlobalProperties properties = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties();
            System.Net.IPEndPoint[] tcpConnInfoArray = properties.GetActiveTcpListeners();
            while (!PortOk(port, tcpConnInfoArray) && port <= 65535)
            {
                port++;
            }
            return port;
        }

        /// <summary>
        /// Prüft ob der übergebene Port frei ist
        /// </summary>
        /// <param name="port">Port</param>
        /// <param name="tcpConnInfoArray">Inhalt eines mit vorher übergebenen IPProperty.GetActiveTcpListeners</param>
        /// <returns>Gibt true wenn Ok, false wenn schon im Gebrauch</returns>
        public static bool PortOk(int port, System.Net.IPEndPoint[] tcpConnInfoArray)
        {
            bool available = true;
            // Only port numbers are compared, so a listener on any local address marks the port as
            // taken.
            foreach (System.Net.IPEndPoint endpoint in tcpConnInfoArray)
            {
                if (endpoint.Port == port)
                {
                    available = false;
                    break;
                }
            }
            return available;
        }

        /// <summary>
        /// On little-endian machines bArray is reversed in place so that ToInt32 reads it as
        /// big-endian, which leaves the caller's array reversed. The array needs at least four
        /// bytes, and only the first four after reversing are used.
        /// </summary>
        public static int GetIntFromByteArray(byte[] bArray)
        {
            if (BitConverter.IsLittleEndian) Array.Reverse(bArray);
            int i = BitConverter.ToInt32(bArray, 0);
            return i;
        }

        public static bool IsValidUri(string url)
        {
            bool res = false;
            try
            {
                if (!string.IsNullOrEmpty(url))
                {
                    // RelativeOrAbsolute accepts most plain strings as relative URIs; null or
                    // empty input returns false without parsing.
                    res = Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out Uri incomingUri);
                }
                return res;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return res;
        }

    }
}
