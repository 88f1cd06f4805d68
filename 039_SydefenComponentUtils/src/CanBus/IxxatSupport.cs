/*
 * Drives a CAN interface through the IXXAT VCI3 .NET library. Init finds the device whose hardware
 * id text equals the given serial number and opens a channel socket with a reader, a writer and a
 * receive event. It then opens a control socket that sets the bit rate and starts the line, and
 * starts a background receive thread. That thread waits on the event, drains queued frames into
 * one reused args object and raises OnCanMessage per frame; info and error frames also become
 * OnDebug text. SendMessage and RequestMessage share the writer, and Close sets the quit flag and
 * disposes the VCI objects.
 */
using System;
using System.Collections.Generic;
using Sydefen.ComponentUtils.CAN;

using Ixxat;
using Ixxat.Vci3;
using Ixxat.Vci3.Bal;
using Ixxat.Vci3.Bal.Can;
using System.Threading;

namespace Sydefen.ComponentUtils.CanBus
{
    public class IxxatSupport : CAN.CanWrapperInterface
    {
        /// <summary>
        /// Set by SelectDevice to the enumerated device; it outlives the device manager and list
        /// that SelectDevice disposes, and is disposed in Close.
        /// </summary>
        private Ixxat.Vci3.IVciDevice mDevice;
        /// <summary>
        /// Control socket that sets operating mode and bit rate and starts the line; InitSocket
        /// opens it after the channel has been activated.
        /// </summary>
        private ICanControl mCanCtl;
        /// <summary>
        /// Channel socket that the reader and writer come from; ChannelStateOk reads its activation
        /// state.
        /// </summary>
        private ICanChannel mCanChn;
        private ICanMessageWriter mWriter;
        /// <summary>
        /// Used only by the receive thread; its threshold of 1 makes the reader signal mRxEvent as
        /// soon as one frame is queued.
        /// </summary>
        private ICanMessageReader mReader;

        public event EventHandler OnCanMessage;
        public event DebugEventDelegate OnDebug;
        private Thread rxThread = null;
        /// <summary>
        /// Checked by the receive loop after each wait; because the wait times out after 100 ms,
        /// the thread sees a Close within about that time even on a silent bus.
        /// </summary>
        private bool mMustQuit = false;

        /// <summary>
        /// Auto-reset, so one successful WaitOne consumes the signal and the inner loop must then
        /// drain everything queued before waiting again.
        /// </summary>
        private AutoResetEvent mRxEvent;

        /// <summary>
        /// Copied from Init and applied to every frame built by SendMessage and RequestMessage;
        /// received frames are not filtered by it.
        /// </summary>
        private bool ExtendedFrameFormat;

        /// <summary>
        /// Returns true only when the device was found and both sockets came up; on failure message
        /// holds the text from SelectDevice or InitSocket and no receive thread is started.
        /// </summary>
        public bool Init(string serialNumber, byte channel, bool extendedFrameFormat, CanBaudRates baudRate, out string message)
        {
            bool ret = false;
            ExtendedFrameFormat = extendedFrameFormat;
            message = "";

            // 125 kbit/s stays selected if baudRate holds a value that none of the cases below
            // matches.
            CanBitrate targetBitrate = Ixxat.Vci3.Bal.Can.CanBitrate.Cia125KBit;

            switch (baudRate)
            {
                case CanBaudRates.Baud10K:
                    targetBitrate = CanBitrate.Cia10KBit;
                    break;
                case CanBaudRates.Baud20K:
                    targetBitrate = CanBitrate.Cia20KBit;
                    break;
                case CanBaudRates.Baud50K:
                    targetBitrate = CanBitrate.Cia50KBit;
                    break;
                case CanBaudRates.Baud125K:
                    targetBitrate = CanBitrate.Cia125KBit;
                    break;
                case CanBaudRates.Baud250K:
                    targetBitrate = CanBitrate.Cia250KBit;
                    break;
                case CanBaudRates.Baud500K:
                    targetBitrate = CanBitrate.Cia500KBit;
                    break;
                case CanBaudRates.Baud1M:
                    targetBitrate = CanBitrate.Cia1000KBit;
                    break;
            }

            // SelectDevice leaves mDevice pointing at the matched device, which InitSocket needs
            // to open the bus access layer.
            bool result = SelectDevice(serialNumber, out message);
            if (result)
            {
                if (!InitSocket(channel, targetBitrate, out message))
                {
                    return ret;
                }
            }
            else
            {
                return ret;
            }

            // Started last, so the thread only runs once mRxEvent and mReader exist; it runs at
            // below-normal priority.
            rxThread = new Thread(new ThreadStart(ReceiveThreadFunc));
            rxThread.Priority = ThreadPriority.BelowNormal;
            rxThread.Start();

            return true;
        }

        /// <summary>
        /// True only while a channel exists and reports itself activated; any exception while
        /// reading the status counts as not ok.
        /// </summary>
        public bool ChannelStateOk()
        {
            bool result = false;

            try
            {
                if (mCanChn != null)
                {
                    if (mCanChn.ChannelStatus.IsActivated)
                    {
                        result = true;
                    }
                }
            }
            catch
            {

            }

            return result;
        }

        private bool InitSocket(byte canNo, CanBitrate bitrate, out string error)
        {
            error = "";
            IBalObject bal = null;
            bool ret = false;

            try
            {
                // The bus access layer is only needed to open the two sockets; the finally block
                // disposes it while the sockets stay in the fields.
                bal = mDevice.OpenBusAccessLayer();

                mCanChn = bal.OpenSocket(canNo, typeof(ICanChannel)) as ICanChannel;
                mCanChn.Initialize(1024, 128, false);

                mReader = mCanChn.GetMessageReader();
                mReader.Threshold = 1;
                // The reader signals this event when frames arrive, and ReceiveThreadFunc blocks
                // on it instead of polling the reader.
                mRxEvent = new AutoResetEvent(false);

                mReader.AssignEvent(mRxEvent);

                mWriter = mCanChn.GetMessageWriter();
                mWriter.Threshold = 1;

                mCanChn.Activate();

                mCanCtl = bal.OpenSocket(canNo, typeof(ICanControl)) as ICanControl;

                // Extended mode lets the controller handle 29-bit identifiers, and ErrFrame lets
                // bus errors arrive as Error frames, which the receive thread turns into OnDebug
                // text.
                mCanCtl.InitLine(CanOperatingModes.Extended | CanOperatingModes.ErrFrame, bitrate);
                mCanCtl.SetAccFilter(CanFilter.Std, 0x00000000, 0x00000000);

                mCanCtl.StartLine();

                ret = true;


            }
            catch (Exception e)
            {
                // Any step above that throws ends up here; sockets opened before the failing step
                // remain in their fields and are disposed by Close.
                error = "Error: Initializing socket failed: " + e.Message;
            }
            finally
            {
                DisposeVciObject(bal);
            }

            return ret;
        }

        public void Close()
        {
            // The receive thread is not joined; it leaves its loop at the next check, and
            // exceptions it raises from the disposed objects meanwhile are caught inside the loop.
            mMustQuit = true;
            DisposeVciObject(mReader);
            DisposeVciObject(mWriter);
            DisposeVciObject(mCanChn);
            DisposeVciObject(mCanCtl);
            DisposeVciObject(mDevice);
        }

        /// <summary>
        /// Disposes obj when it implements IDisposable; null and non-disposable values are passed
        /// over without error.
        /// </summary>
        private static void DisposeVciObject(object obj)
        {
            if (obj != null)
            {
                IDisposable objAsDisposable = obj as IDisposable;

                if (objAsDisposable != null)
                {

                    objAsDisposable.Dispose();
                    obj = null;
                }
            }
        }

        /// <summary>
        /// Needs a non-null data array and a prior successful Init, since mWriter is used directly;
        /// exceptions from the writer reach the caller, unlike in RequestMessage.
        /// </summary>
        public void SendMessage(uint id, byte[] data)
        {

            CanMessage msg = new CanMessage();
            msg.ExtendedFrameFormat = ExtendedFrameFormat;
            msg.TimeStamp = 0;
            msg.Identifier = id;
            msg.FrameType = CanMsgFrameType.Data;
            // The length is cast to a byte; a CAN 2.0 data frame carries at most 8 data bytes.
            msg.DataLength = (byte)data.Length;
            msg.SelfReceptionRequest = false;
            // Only non-zero bytes are written, so positions holding zero keep whatever value the
            // newly created message already has there.
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] != 0)
                {
                    msg[i] = data[i];
                }
            }

            mWriter.SendMessage(msg);
        }

        /// <summary>
        /// Sends a remote frame for this identifier; nothing is sent before Init has set mWriter,
        /// and any failure is swallowed.
        /// </summary>
        public void RequestMessage(uint id)
        {
            try
            {
                CanMessage msg = new CanMessage();
                msg.ExtendedFrameFormat = ExtendedFrameFormat;
                msg.TimeStamp = 0;
                msg.Identifier = id;
                msg.FrameType = CanMsgFrameType.Data;
                // The RTR bit turns the frame into a request, so its data length is zero and no
                // payload is sent.
                msg.RemoteTransmissionRequest = true;
                msg.DataLength = 0;
                msg.SelfReceptionRequest = false;


                if (mWriter != null)
                {
                    mWriter.SendMessage(msg);
                }
            }
            catch
            {
            }


        }

        /// <summary>
        /// Runs on rxThread until mMustQuit is set; each wake-up reads every queued frame and
        /// raises OnCanMessage once per frame on this thread, so handlers run off the caller's
        /// thread.
        /// </summary>
        private void ReceiveThreadFunc()
        {

            try
            {


                CanMessage msg;

                // One args object serves every frame, so handlers always receive the same
                // instance. Fields that a frame type does not set, such as Identifier and Data
                // after an Info or Error frame, keep the previous frame's values.
                CanMessageReceiveArgs args = new CanMessageReceiveArgs();
                do
                {
                    try
                    {
                        // Returns false after 100 ms without a signal, which just loops back to
                        // the quit check.
                        if (mRxEvent.WaitOne(100, false))
                        {
                            while (mReader.ReadMessage(out msg))
                            {
                                // The frame type is cast by its number into MsgFrameType, which
                                // declares 0, 1 and 2 for data, info and error.
                                args.FrameType = (MsgFrameType)msg.FrameType;

                                switch (msg.FrameType)
                                {
                                    case CanMsgFrameType.Data:    // CAN 2.0 frame with up to 8 data bytes

                                        // read time stamp, message id and data
                                        if (!msg.RemoteTransmissionRequest)
                                        {
                                            args.TimeStamp = msg.TimeStamp;
                                            args.Identifier = msg.Identifier;
                                            // A new array for each frame, sized by DataLength, so
                                            // a handler that keeps Data is not affected by later
                                            // frames.
                                            args.Data = new byte[msg.DataLength];
                                            for (int i = 0; i < msg.DataLength; i++)
                                            {
                                                args.Data[i] = msg[i];
                                            }
                                        }
                                        else
                                        {
                                            args.TimeStamp = msg.TimeStamp;
                                            args.Identifier = msg.Identifier;
                                            // A remote request carries no payload, so this array
                                            // stays all zero: an RTR frame with DataLength 2
                                            // reaches handlers as two zero bytes.
                                            args.Data = new byte[msg.DataLength];
                                        }
                                        break;

                                    case CanMsgFrameType.Info:            // reports changes in the CAN line	
                                        {
                                            // Stays empty for any info code other than start, stop
                                            // and reset, and the empty text is still passed to
                                            // OnDebug.
                                            string info = "";

                                            // get information event code
                                            switch ((CanMsgInfoValue)msg[0])
                                            {
                                                // start of CAN communicator
                                                case CanMsgInfoValue.Start:
                                                    info = "CAN started.";
                                                    break;

                                                // stop of CAN communicator
                                                case CanMsgInfoValue.Stop:
                                                    info = "CAN stopped.";
                                                    break;

                                                // reset of CAN communicator
                                                case CanMsgInfoValue.Reset:
                                                    info = "CAN reseted.";
                                                    break;
                                            }

                                            // Info text goes out as non-verbose and error text
                                            // below as verbose, so listeners can tell the two
                                            // apart.
                                            OnDebug?.Invoke(new DebugEventArgs() { message = info, verbose = false });
                                            break;
                                        }

                                    case CanMsgFrameType.Error:           // error message received from CAN
                                        {
                                            // Remains empty when the first data byte holds an
                                            // error code not listed here; the event fires anyway.
                                            string error = "";

                                            // get error code
                                            switch ((CanMsgError)msg[0])
                                            {
                                                case CanMsgError.Stuff:
                                                    error = "stuff error.";
                                                    break;

                                                case CanMsgError.Form:
                                                    error = "form error.";
                                                    break;

                                                case CanMsgError.Acknowledge:
                                                    error = "acknowledgment error.";
                                                    break;

                                                case CanMsgError.Bit:
                                                    error = "bit error.";
                                                    break;

                                                case CanMsgError.Crc:
                                                    error = "CRC error.";
                                                    break;

                                                case CanMsgError.Other:
                                                    error = "other error.";
                                                    break;
                                            }

                                            OnDebug?.Invoke(new DebugEventArgs() { message = error, verbose = true });
                                            break;
                                        }

                                }

                                // Every frame, info and error frames included, reaches
                                // OnCanMessage with a null sender.
                                if (OnCanMessage != null)
                                {
                                    OnCanMessage.Invoke(null, args);
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                while (!mMustQuit);

            }
            catch
            {

            }
        }

        /// <summary>
        /// Builds a map from "serial (index)" to the device description, with one key per entry in
        /// the device's Equipment array. A device with serial text AB12 and two entries gives "AB12
        /// (0)" and "AB12 (1)". Duplicate keys keep the first description, and after an exception
        /// the map holds what was gathered so far, with error set.
        /// </summary>
        public static Dictionary<string, string> GetAllDevices(out string error)
        {
            Dictionary<string, string> list = new Dictionary<string, string>();

            error = "";

            Ixxat.Vci3.IVciDeviceManager devManager = null;
            Ixxat.Vci3.IVciDeviceList deviceList = null;
            System.Collections.IEnumerator deviceEnumerator = null;

            try
            {

                devManager = Ixxat.Vci3.VciServer.GetDeviceManager();

                deviceList = devManager.GetDeviceList();
                deviceList = devManager.GetDeviceList();
                deviceEnumerator = deviceList.GetEnumerator();

                while (deviceEnumerator.MoveNext())
                {
                    IVciDevice iVciDevice = deviceEnumerator.Current as IVciDevice;

                    string deviceDescription = iVciDevice.Description;

                    object obj = iVciDevice.UniqueHardwareId;
                    // The same conversion that SelectDevice uses, so the text before " (" is what
                    // Init expects as its serial number.
                    string result = GetSerialNumberText(ref obj);

                    for (int i = 0; i < iVciDevice.Equipment.Length; i++)
                    {
                        string channel = result + " (" + i + ")";
                        if (!list.ContainsKey(channel))
                        {
                            list.Add(channel, deviceDescription);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                error = "Error: No VCI device installed: " + e.Message;
            }
            finally
            {
                DisposeVciObject(devManager);
                DisposeVciObject(deviceList);
                DisposeVciObject(deviceEnumerator);
            }

            return list;
        }

        // -----------------------------------------------------------------------------
        /// <summary> Selects the VCI Device in the list of VCI Devices. </summary>
        private bool SelectDevice(string serialNumber, out string error)
        {
            // Returns true only when some device's id text equals serialNumber under a
            // case-sensitive == with no channel suffix. Without a match, mDevice is left at the
            // last enumerated device, or unchanged if the list is empty.
            error = "";
            bool ret = false;
            Ixxat.Vci3.IVciDeviceManager devManager = null;
            Ixxat.Vci3.IVciDeviceList deviceList = null;
            System.Collections.IEnumerator deviceEnumerator = null;

            try
            {

                devManager = Ixxat.Vci3.VciServer.GetDeviceManager();

                deviceList = devManager.GetDeviceList();
                deviceList = devManager.GetDeviceList();
                deviceEnumerator = deviceList.GetEnumerator();

                while (deviceEnumerator.MoveNext())
                {
                    // mDevice is overwritten on each step, and the break on a match leaves it set
                    // to that device.
                    mDevice = deviceEnumerator.Current as IVciDevice;

                    object serialNumberInObj = mDevice.UniqueHardwareId;
                    string foundDevice = GetSerialNumberText(ref serialNumberInObj);

                    if (serialNumber == foundDevice)
                    {
                        ret = true;
                        break;
                    }

                }

            }
            catch (Exception e)
            {
                error = "Error: No VCI device installed: " + e.Message;
            }
            finally
            {
                DisposeVciObject(devManager);
                DisposeVciObject(deviceList);
                DisposeVciObject(deviceEnumerator);
            }

            return ret;
        }

        // -----------------------------------------------------------------------------
        /// <summary> Gets the serial number or MAC-id of the device. </summary>
        private static string GetSerialNumberText(ref object serialNumberGuid)
        {
            // A Guid whose first two bytes are ASCII H and W is read as ASCII up to the first zero
            // byte or the end of its 16 bytes. Any other Guid uses Guid.ToString, and any other
            // value must be a string and is cut at its first NUL character.
            string result;

            // check if in the UniqueHardwareId member of IVciDevice-interface a Guid 
            // is stored instead of a Mac-id the framework converts the Mac-id automatically 
            // into a Guid because Mac ids are normally not longer than 48 Bit

            if (serialNumberGuid.GetType() == typeof(Guid))
            {
                // UniqueHardwareId is a Guid -> may be the optic interface (CompactVCI)
                Guid opticInterfaceGuid = (Guid)serialNumberGuid;
                // ToByteArray gives 16 bytes; for bytes H, W, 1, 2 followed by zeros, the loop
                // below yields "HW12".
                byte[] guidBytes = opticInterfaceGuid.ToByteArray();

                // char coded in ascii for optical module
                if (guidBytes[0] == (byte)'H' && guidBytes[1] == (byte)'W')
                {
                    // Works only for Compact-LAN. Read the serial no from the guid. 
                    result = ""; // clear return value 
                    // The second check inside the loop stops after the last byte when no zero byte
                    // ends the text, keeping the index within the 16-byte array.
                    for (int i = 0; ; i++)
                    {
                        if (guidBytes[i] == 0)
                            break;
                        result += ((char)guidBytes[i]);
                        if (i + 1 == guidBytes.Length)
                            break;
                    }
                }
                else // UniqueHardwareId is a Guid that is no serial number
                {
                    result = serialNumberGuid.ToString();
                }
            }
            else // UniqueHardwareId is not Guid -> may be serial number
            {
                // Seems to be a serial number or a none MAC based Guid
                string serialNumberString = (string)serialNumberGuid;
                result = ""; // clear return value 
                // Characters after an embedded NUL are dropped, so "ABC\0XYZ" gives "ABC".
                for (int i = 0; i < serialNumberString.Length; i++)
                {
                    if (serialNumberString[i] == 0)
                        break;
                    result += (serialNumberString[i]);
                }
            }

            return result;
        }

    }
}
