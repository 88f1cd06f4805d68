/*
 * Talks to a networked kettle through short TCP exchanges and can poll its status on a background
 * thread. Each command opens a new connection, writes a byte frame and reads the reply up to a
 * 0x7E terminator. Heat and interrupt commands succeed only on the exact reply 03 00. A poll sends
 * no bytes, decodes the reply into Details using the sensor bounds given to StartStatusThread, and
 * raises OnStatus. StopStatusThread, also called by Dispose, ends polling through a volatile flag.
 */
namespace Sydefen.ComponentUtils.iKettle
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.IO;
    using global::System.Linq;
    using global::System.Net.Sockets;
    using global::System.Threading;
    using global::System.Threading.Tasks;
    using global::Sydefen.Utils;

    public class Details
    {
        public KettleStatus Status { get; set; }
        public int Temperature { get; set; }
        /// <summary>
        /// A temperature byte of 127 is taken to mean the kettle is off its base.
        /// </summary>
        public bool OnBase => Temperature != 127;
        public int WaterSensor { get; set; }
        /// <summary>
        /// calculated from (WaterSensor - WaterSensorMin) / (WaterSensorMax - WaterSensorMin), rounded to two decimals; negative results give 0
        /// </summary>
        public decimal WaterPercent { get; set; }
    }
    public class StatusEventArgs : EventArgs
    {
        public Details Details;
    }
    public class DebugEventArgs : EventArgs
    {
        public string Message;
    }

    public class iKettleWrapper : IDisposable
    {
        #region Constants
#pragma warning disable IDE0049 // Typereferenzen vereinfachen
        private const System.Byte HeatCommand = 0x15;
        private const System.Byte HeatFormulaCommand = 0x19;
        private const System.Byte InterruptCommand = 0x16;
#pragma warning restore IDE0049 // Typereferenzen vereinfachen
        #endregion
        #region Data
        /// <summary>
        /// OnDebug receives exception messages from SendAndGetResponse. OnStatus fires once per
        /// poll, with null Details when the reply was not a status frame.
        /// </summary>
        public DebugEventArgsDelegate OnDebug = null;
        public StatusEventArgsDelegate OnStatus = null;

        string _ip;
        int _port;
        int _interval;
        int _waterSensorMaxValue;
        int _waterSensorMinValue;

        Thread _UpdateThread;
        bool _UpdateThreadWorking = false;
        /// <summary>
        /// Set by StopStatusThread and read by the poll thread. It is never cleared, so a later
        /// StartStatusThread on the same instance starts a thread that exits at once.
        /// </summary>
        volatile bool _StopRequested = false;
        #endregion

        #region Construction and Destruction
        public iKettleWrapper(string ip, int port)
        {
            _ip = ip;
            _port = port;
        }
        /// <summary>
        /// interval is in seconds: below zero no thread starts, zero polls back to back, and larger
        /// values pause between polls. The bounds are stored first because every poll uses them.
        /// </summary>
        public void StartStatusThread(int interval, int waterSensorMaxValue, int waterSensorMinValue)
        {
            _interval = interval;
            _waterSensorMaxValue = waterSensorMaxValue;
            _waterSensorMinValue = waterSensorMinValue;
            if (interval > -1)
            {
                _UpdateThread = new(UpdateThreadFunction)
                {
                    Priority = ThreadPriority.Lowest
                };
                _UpdateThread.Start();
            }
        }
        /// <summary>
        /// Waits up to two seconds, in 100 ms sleeps, for the loop to clear _UpdateThreadWorking.
        /// It aborts the thread only if it is still running after that.
        /// </summary>
        public void StopStatusThread()
        {
            _StopRequested = true;
            if (_UpdateThread != null)
            {
                int ticksStart = Environment.TickCount;
                while ((_UpdateThreadWorking) && (!TimeFunctions.IsTimeoutEllapsed(ticksStart, 2 * 1000)))
                {
                    System.Threading.Thread.Sleep(100);
                }
                if (_UpdateThreadWorking)
                {
                    _UpdateThread.Abort();
                }
                _UpdateThread = null;
            }
        }

        public void Dispose()
        {
            StopStatusThread();
        }
        /// <summary>
        /// The pause between polls does not check _StopRequested, so a stop is noticed only after
        /// the current interval ends. An exception from a poll or an OnStatus handler skips the
        /// pause.
        /// </summary>
        private void UpdateThreadFunction()
        {
            _UpdateThreadWorking = true;

            while (!_StopRequested)
            {
                try
                {
                    Details details = this.SendCommand_Status().GetAwaiter().GetResult();
                    OnStatus?.Invoke(new StatusEventArgs() { Details = details });

                    int ticksStart = Environment.TickCount;
                    if (_interval > 0)
                    {
                        while (!TimeFunctions.IsTimeoutEllapsed(ticksStart, _interval * 1000))
                        {
                            System.Threading.Thread.Sleep(100);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            _UpdateThreadWorking = false;
        }
        #endregion


        #region Properties and Fields
        #endregion


        #region Methods

        /// <summary>
        /// Heats to 100 with zero keep-warm minutes and, like every command here, blocks the caller
        /// until the reply is read.
        /// </summary>
        public bool Boil()
        {
            return this.SendCommand_Heat(100, 0).GetAwaiter().GetResult();
        }
        public bool Heat(Byte temperature, Byte keepWarmMinutes)
        {
            return this.SendCommand_Heat(temperature, keepWarmMinutes).GetAwaiter().GetResult();
        }
        public bool HeatFormular(Byte temperature)
        {
            return this.SendCommand_HeatFormular(temperature).GetAwaiter().GetResult();
        }
        public bool Interrupt()
        {
            return this.SendCommand_Interrupt().GetAwaiter().GetResult();
        }

        private async Task<bool> SendCommand_HeatFormular(byte temperature)
        {
            byte[] result = await SendAndGetResponse(new byte[] { HeatFormulaCommand, temperature, 0x00});
            return EnsureSuccessResponse(result);
        }
        private async Task<bool> SendCommand_Heat(byte temperature, byte keepWarmMinutes)
        {
            byte[] result = await SendAndGetResponse(new byte[] { HeatCommand, temperature, keepWarmMinutes });
            return EnsureSuccessResponse(result);
        }
        private async Task<bool> SendCommand_Interrupt()
        {
            byte[] result = await SendAndGetResponse(new byte[] { InterruptCommand });
            return EnsureSuccessResponse(result);
        }
        private async Task<Details> SendCommand_Status()
        {
            byte[] result = await this.SendAndGetResponse();
            // A status frame needs at least five bytes and must start with 0x14. An empty reply
            // from a failed connection also returns null here.
            if (result.Length < 5 || result.First() != 0x14)
            {
                return null;
            }

            byte[] response = result.ToArray();

            // Bytes 3 and 4 form a big-endian value: 0x07 and 0xD0 give 7 * 256 + 208 = 2000.
            int waterSensorValue = (response[3] << 8) + response[4];

            Details details = new()
            {
                Status = (KettleStatus)response[1],
                Temperature = response[2],
                WaterSensor = waterSensorValue,
                WaterPercent = CalculateWaterPercentage(waterSensorValue, _waterSensorMaxValue, _waterSensorMinValue)
            };

            return details;
        }

        /// <summary>
        /// Returns (current - min) / (max - min) as a fraction: max 2000, min 1000 and current 1500
        /// give 1 - 500/1000 = 0.50. A reading of 900 gives -0.1 and returns 0. A reading above max
        /// is not capped, so 2200 gives 1.2. Equal bounds throw DivideByZeroException.
        /// </summary>
        public static decimal CalculateWaterPercentage(int currentWaterSensor, int waterSensorMax, int waterSensorMin)
        {
            int numerator = waterSensorMax - currentWaterSensor;
            int denominator = waterSensorMax - waterSensorMin;

            decimal ratio = 1.0M - Decimal.Divide(numerator, denominator);
            if (ratio >= 0M)
            {
                return (decimal)Decimal.Round(ratio, 2);
            }
            return 0M;
        }

        /// <summary>
        /// Writes command only when it has bytes, then collects bytes until 0x7E, which is dropped.
        /// If the connection fails or closes before the terminator, the message goes to OnDebug and
        /// the bytes read so far are returned, possibly none.
        /// </summary>
        private async Task<byte[]> SendAndGetResponse(byte[] command = null)
        {
            List<byte> response = new();

            try
            {
                using (TcpClient kettle = new(_ip, _port))
                {
                    using (NetworkStream networkStream = kettle.GetStream())
                    {
                        using (BinaryReader binaryReader = new(networkStream))
                        {
                            //write data if any was provided
                            if (command != null && command.Length > 0)
                            {
                                networkStream.Write(command, 0, command.Length);
                            }

                            //loop and read until end of message
                            while (true)
                            {
                                byte nextByte = binaryReader.ReadByte();

                                if (nextByte == 0x7E)
                                {
                                    break;
                                }

                                response.Add(nextByte);
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                this.OnDebug?.Invoke(new DebugEventArgs() { Message = ex.Message });
            }

            return response.ToArray();
        }

        /// <summary>
        /// Anything other than exactly 03 00 is false, including the empty reply of a failed
        /// connection.
        /// </summary>
        private static bool EnsureSuccessResponse(IEnumerable<byte> response)
        {
            return response.SequenceEqual(new byte[] { 0x03, 0x00 });
        }
        #endregion

    }
}
