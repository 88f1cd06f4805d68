/*
 * Wrapper contract extending EIBRequestable. It offers events for bus monitor packets, BCU state,
 * EIS data, debug text, value requests and confirmations, link-layer data and FT1.2 notices, plus
 * start, stop, dispose, send and memory-read methods. Its send and read signatures match
 * EIBComponentBackend's.
 */
using Sydefen.Definitions;
using Sydefen.CYTEZA.BusMonitor;
using Sydefen.CYTEZA.Configuration;
using Sydefen.CYTEZA.DatabaseObjects;
using Sydefen.Utils;
using System.Collections;
using System.IO.Ports;
using System.Runtime.CompilerServices;

namespace Sydefen.CYTEZA
{
    public interface SimpleEIBWrapperInterface : EIBRequestable
    {
        event BusmonPacketHandler BusmonPacketEvent;
        event BCUStateChangedHandler BCUStateChangedEvent;
        event eisDataHandler eisDataEvent;
        event EIBDebugMessageHandler OnDebugMessage;
        event EIBRequestValueExecutedHandler RequestValueExecutedEvent;

        event EIBValueConfirmedHandler EIBValueConfirmedEvent;
        event EIBValueNotConfirmedHandler EIBValueNotConfirmedEvent;

        event L_Data_Handler L_Data_reqEvent;
        event L_Data_Handler L_Data_conEvent;
        event L_Data_Handler L_Data_indEvent;

        event ft12Event FT12ByteRejectedEvent;
        event ft12Event FT12FrameReceivedEvent;

        CYTEZAInterfaceConfigurationData ConfigurationData
        {
            set;
        }
        void Dispose();
        void Start(bool bReconnect = false);
        void Stop();

        string EISSendData(byte[] grpAddr, EISData data);
        bool EISSendDataAndWaitForEIBConfirmation(byte[] srcAddr, byte[] grpAddr, EISData data, int nTelegramDelay, ref string RawTelegram);
        byte[] ReadDeviceMemory(byte[] physAddr, byte[] memoryPos, byte length);
    }

    /// <summary>
    /// The FT12 namespace declares its own VariableLengthFrameHandler, and ILayerFT12 resolves to
    /// that one, which is a distinct type from this.
    /// </summary>
    public delegate void VariableLengthFrameHandler(ArrayList bytes);
    /// <summary>
    /// eventType may be left out when the delegate is invoked, and handlers then receive null.
    /// </summary>
    public delegate void eisDataHandler(byte[] pa, EISData data, byte[] destGroupAddr, bool bIntern, string RawTelegram, string eventType = null);
    public delegate void ft12Event();
    /// <summary>
    /// ILayerFT12's connection and FT1.2 events use this type, found through the enclosing
    /// namespace.
    /// </summary>
    public delegate void genericEvent();
}
