using System.Collections;

namespace Sydefen.CYTEZA.FT12
{
    /* FT1.2 data link layer delegate definitions */
    public delegate void VariableLengthFrameHandler(ArrayList bytes);

    /**
     * This interface contains all function the FT1.2 data link layer
     * implementation will provide for the BCU code layer
     */
    public interface ILayerFT12Upwards
    {
        /// <summary>
        /// Fed one received byte at a time; frames are assembled here and announced through
        /// VariableLengthFrameEvent.
        /// </summary>
        void processIncomingByte(byte b);
        /// <summary>
        /// Called by the driver when no byte arrives in time, so a partial frame or lost link can
        /// be handled.
        /// </summary>
        void processTimeout();

        event VariableLengthFrameHandler VariableLengthFrameEvent;
        event genericEvent BCUConnectionLostEvent;
        event genericEvent BCUConnectionGainedEvent;
        event genericEvent FT12ByteRejectedEvent;
        event genericEvent FT12FrameReceivedEvent;
    }

    /**
     * This interface contains all data link layer functionality
     * the BCU code layer will provide for the FT1.2 driver
     */
    public interface ILayerFT12Downwards
    {
        void Dispose();
        void outputFrame(byte[] bytes);
        /// <summary>
        /// Unlike outputFrame, reports through its result whether sending the frame succeeded.
        /// </summary>
        bool syncedOutputFrame(byte[] bytes);
        void outputReset();
        void outputKeepAlivePacket();
        void Start();
        void Stop();
        void Deactivate();
    }

    /**
     * The whole FT1.2 data link layer as the BCU code layer and the wrapper
     * hold it: both directions in one
     */
    public interface ILayerFT12 : ILayerFT12Upwards, ILayerFT12Downwards
    {
    }
}
