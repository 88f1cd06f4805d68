/*
 * Parses a raw byte stream into FT1.2 frames one byte at a time: a lone 0xE5 acknowledgement, a
 * four-byte fixed frame starting with 0x10, and a variable frame shaped 0x68 L L 0x68, then L
 * bytes, then a checksum and 0x16. Bytes collect in a buffer whose first entry is always the first
 * byte of the candidate frame. A failed check drops just that byte and rescans the rest, so
 * parsing picks up again at the next start byte. Accepted variable frames are compared with the
 * previous one, and new ones are queued for getNextFrameOnQueue. Fixed frames and acknowledgements
 * only raise events and set bcu_answer_received.
 */
namespace Sydefen.CYTEZA.FT12
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class LayerFT12StateMachine
    {
        public delegate void ACKHandler();

        public delegate void BCUResetHandler();

        public delegate void ft12Event();

        protected enum ft12States
        {
            BEGIN,
            FIXED_LENGTH_BEGIN,
            FIXED_LENGTH_1CHAR,
            FIXED_LENGTH_2CHAR,
            VAR_LENGTH_BEGIN,
            VAR_LENGTH_1CHAR,
            VAR_LENGTH_2CHAR,
            VAR_LENGTH_WTFCTRLFD,
            VAR_LENGTH_WTFUSRDTA,
            VAR_LENGTH_WTFCHKSUM,
            VAR_LENGTH_WTFENDCHR
        }

        public event ACKHandler ACKEvent;

        public event BCUResetHandler BCUResetEvent;

        public event genericEvent FT12ByteRejectedEvent;

        public event genericEvent FT12FrameReceivedEvent;

        /// <summary>
        /// Says which part of a frame the byte at byteToProcessIndex should be; every accept or
        /// reject returns it to BEGIN.
        /// </summary>
        protected ft12States state = ft12States.BEGIN;

        protected Queue detectedFrames = new Queue();

        /// <summary>
        /// Holds the last seen value of control bit 0x20, or -1 before any frame with bit 0x10 set
        /// has been checked.
        /// </summary>
        protected int alternatingBit = -1;

        protected bool discardRepeatingFrames = true;

        /// <summary>
        /// When false, which is the default, isControlFieldOk accepts every control byte and the
        /// bit is not tracked.
        /// </summary>
        protected bool discardFramesWithWrongAlternatingBit = false;

        /// <summary>
        /// Holds the unconsumed bytes; index 0 is always the first byte of the frame being parsed.
        /// </summary>
        protected ArrayList buffer = new ArrayList();

        /// <summary>
        /// Holds bytes 4 to 4+L-1 of the last accepted variable frame, used to spot repeats.
        /// </summary>
        protected ArrayList lastAcceptedFrame = new ArrayList();

        /// <summary>
        /// Position in buffer of the next byte to parse. Accept and reject handlers set it to -1,
        /// so the loop's increment restarts the scan at 0 on the shortened buffer.
        /// </summary>
        protected int byteToProcessIndex = 0;

        protected string frameData = string.Empty;

        /// <summary>
        /// Cleared at the start of every processIncomingByte call and set when that call accepts a
        /// fixed frame or an acknowledgement, so it reflects only the latest call.
        /// </summary>
        public bool bcu_answer_received = false;

        /// <summary>
        /// Counts variable frames dropped as repeats; gezaehlte counts the ones that were queued.
        /// </summary>
        public int verworfene = 0;

        public int gezaehlte = 0;

        /// <summary>
        /// Counts queued frames whose first payload byte is 0x2B.
        /// </summary>
        private int busmons = 0;

        /// <summary>
        /// Appends the byte, then parses every byte from byteToProcessIndex to the end, so one call
        /// can finish several frames. Example: with buffer 10 05 and the new byte 06, the check on
        /// 06 fails and 10 is dropped. Then 05 and 06 are rescanned from index 0 and each is
        /// rejected as a non-start byte, leaving the buffer empty.
        /// </summary>
        public void processIncomingByte(byte b)
        {
            this.bcu_answer_received = false;
            this.buffer.Add(b);
            do
            {
                this.process((byte)this.buffer[this.byteToProcessIndex]);
                this.byteToProcessIndex++;
            }
            while (this.byteToProcessIndex != this.buffer.Count);
        }

        /// <summary>
        /// Drops any partial frame. REJECT_ALL leaves the index at -1, which suits only the loop's
        /// increment; processIncomingByte reads buffer[byteToProcessIndex] before incrementing, so
        /// the next call needs 0.
        /// </summary>
        public void processTimeout()
        {
            this.REJECT_ALL();
            this.byteToProcessIndex = 0;
        }

        public bool framesOnQueue()
        {
            return this.detectedFrames.Count > 0;
        }

        /// <summary>
        /// Returns the payload of the oldest queued variable frame as an ArrayList of bytes, or
        /// null when the queue is empty.
        /// </summary>
        public object getNextFrameOnQueue()
        {
            if (this.detectedFrames.Count == 0)
            {
                return null;
            }

            return this.detectedFrames.Dequeue();
        }

        protected void process(byte b)
        {
            switch (this.state)
            {
                case ft12States.BEGIN:
                    // 0x10 begins a fixed frame and 0x68 a variable one, while a lone 0xE5 is
                    // already a complete acknowledgement.
                    if (b == 0x10)
                    {
                        this.state = ft12States.FIXED_LENGTH_BEGIN;
                    }
                    else if (b == 0x68)
                    {
                        this.state = ft12States.VAR_LENGTH_BEGIN;
                    }
                    else if (b == 0xe5)
                    {
                        this.ACCEPT_ACK();
                    }
                    else
                    {
                        this.REJECT_ONE();
                    }

                    break;

                // Byte 1 (the control byte) is taken as it is; byte 2 must repeat it and byte 3
                // must be 0x16, as in 10 C0 C0 16.
                case ft12States.FIXED_LENGTH_BEGIN:
                    this.state = ft12States.FIXED_LENGTH_1CHAR;
                    break;

                case ft12States.FIXED_LENGTH_1CHAR:
                    if ((byte)this.buffer[1] == b)
                    {
                        this.state = ft12States.FIXED_LENGTH_2CHAR;
                    }
                    else
                    {
                        this.REJECT_ONE();
                    }

                    break;

                case ft12States.FIXED_LENGTH_2CHAR:
                    if (b == 0x16)
                    {
                        this.ACCEPT_FIXED_LENGTH();
                    }
                    else
                    {
                        this.REJECT_ONE();
                    }

                    break;

                case ft12States.VAR_LENGTH_BEGIN:
                    this.state = ft12States.VAR_LENGTH_1CHAR;
                    break;

                // Byte 2 must repeat the length byte L at index 1, and byte 3 must be 0x68 again.
                case ft12States.VAR_LENGTH_1CHAR:
                    if ((byte)this.buffer[1] == b)
                    {
                        this.state = ft12States.VAR_LENGTH_2CHAR;
                    }
                    else
                    {
                        this.REJECT_ONE();
                    }

                    break;

                case ft12States.VAR_LENGTH_2CHAR:
                    if (b == 0x68)
                    {
                        this.state = ft12States.VAR_LENGTH_WTFCTRLFD;
                    }
                    else
                    {
                        this.REJECT_ONE();
                    }

                    break;

                // Index 4 is the control byte, the first byte counted by L and by the checksum.
                case ft12States.VAR_LENGTH_WTFCTRLFD:
                    if (this.isControlFieldOk())
                    {
                        this.state = ft12States.VAR_LENGTH_WTFUSRDTA;
                    }
                    else
                    {
                        this.REJECT_ONE();
                    }

                    break;

                // Consumes data bytes up to index L+3, the last byte counted by L; the byte after
                // it is the checksum. Example: with L = 3, the control byte is at 4, data at 5 and
                // 6, the checksum at 7 and 0x16 at 8.
                case ft12States.VAR_LENGTH_WTFUSRDTA:

                    if (this.byteToProcessIndex == ((byte)this.buffer[1] + 3))
                    {
                        this.state = ft12States.VAR_LENGTH_WTFCHKSUM;
                    }

                    break;

                case ft12States.VAR_LENGTH_WTFCHKSUM:
                    if (this.isCheckSumOk())
                    {
                        this.state = ft12States.VAR_LENGTH_WTFENDCHR;
                    }
                    else
                    {
                        this.REJECT_ONE();
                    }

                    break;

                case ft12States.VAR_LENGTH_WTFENDCHR:
                    if (b == 0x16)
                    {
                        this.ACCEPT_VAR_LENGTH();
                    }
                    else
                    {
                        this.REJECT_ONE();
                    }

                    break;
            }
        }

        /// <summary>
        /// Returns true unless discarding is on and a control byte with bit 0x10 set fails to flip
        /// bit 0x20 compared with the previous such byte. The stored bit is updated even when the
        /// frame is rejected. Example: with 1 stored, control 0x53 (bit 0x20 clear) passes and
        /// stores 0, and a second 0x53 then fails.
        /// </summary>
        protected bool isControlFieldOk()
        {
            if (!this.discardFramesWithWrongAlternatingBit)
            {
                return true;
            }

            byte controlByte;
            if ((byte)this.buffer[0] == 0x10)
            {
                controlByte = (byte)this.buffer[1];
            }
            else
            {
                controlByte = (byte)this.buffer[4];
            }

            if ((controlByte & 0x10) != 0)
            {
                if (this.alternatingBit == -1)
                {
                    this.alternatingBit = (controlByte & 0x20) == 0 ? 0 : 1;
                    return true;
                }
                else if (this.alternatingBit == 1)
                {
                    this.alternatingBit = (controlByte & 0x20) == 0 ? 0 : 1;
                    return (controlByte & 0x20) == 0;
                }
                else
                {
                    this.alternatingBit = (controlByte & 0x20) == 0 ? 0 : 1;
                    return (controlByte & 0x20) != 0;
                }
            }

            return true;
        }

        /// <summary>
        /// Adds bytes 4 to 3+L into a byte, so the sum wraps modulo 256, and compares it with byte
        /// 4+L, the byte now being processed. Example: with L = 2, bytes 0x80 and 0x90 sum to
        /// 0x110, which is kept as 0x10.
        /// </summary>
        protected bool isCheckSumOk()
        {
            int length = (byte)this.buffer[1];
            byte sum = 0;
            for (int i = 4; i < 4 + length; i++)
            {
                sum += (byte)this.buffer[i];
            }

            return sum == (byte)this.buffer[4 + length];
        }

        /// <summary>
        /// Drops only the first buffered byte, so the rescan can find a later start byte inside the
        /// discarded candidate.
        /// </summary>
        protected void REJECT_ONE()
        {
            this.buffer.RemoveAt(0);
            this.byteToProcessIndex = -1;
            this.state = ft12States.BEGIN;

            if (this.FT12ByteRejectedEvent != null)
            {
                this.FT12ByteRejectedEvent();
            }
        }

        /// <summary>
        /// Unlike REJECT_ONE, this raises no FT12ByteRejectedEvent.
        /// </summary>
        protected void REJECT_ALL()
        {
            this.buffer = new ArrayList();
            this.byteToProcessIndex = -1;
            this.state = ft12States.BEGIN;
        }

        /// <summary>
        /// A fixed frame whose repeated control byte is 0xC0 raises BCUResetEvent before its four
        /// bytes are removed.
        /// </summary>
        protected void ACCEPT_FIXED_LENGTH()
        {
            if ((byte)this.buffer[2] == 0xc0)
            {
                if (this.BCUResetEvent != null)
                {
                    this.BCUResetEvent();
                }
            }

            this.buffer.RemoveRange(0, 4);
            this.byteToProcessIndex = -1;
            this.state = ft12States.BEGIN;

            this.bcu_answer_received = true;
        }

        /// <summary>
        /// Stores the L user bytes from index 4, control byte included; a frame identical to the
        /// previous accepted one, frame count bit included, is counted as a repeat and not queued.
        /// </summary>
        protected void ACCEPT_VAR_LENGTH()
        {
            // Starts as a repeat and is cleared when the lengths or any byte differ. The stored
            // copy is replaced in either case, so only back-to-back identical frames count as
            // repeats.
            bool doubled = true;

            if ((byte)this.buffer[1] == this.lastAcceptedFrame.Count)
            {
                for (int i = 0; i < this.lastAcceptedFrame.Count; i++)
                {
                    if ((byte)this.buffer[4 + i] != (byte)this.lastAcceptedFrame[i])
                    {
                        doubled = false;
                        break;
                    }
                }
            }
            else
            {
                doubled = false;
            }

            this.lastAcceptedFrame.Clear();

            for (int i = 0; i < (byte)this.buffer[1]; i++)
            {
                this.lastAcceptedFrame.Add(this.buffer[4 + i]);
            }

            if (!doubled)
            {
                ArrayList def = new ArrayList();

                // Queues the L-1 bytes from index 5, leaving out the control byte; for example, L
                // = 3 queues indices 5 and 6.
                for (int i = 0; i < (byte)this.buffer[1] - 1; i++)
                {
                    def.Add(this.buffer[5 + i]);
                }

                this.detectedFrames.Enqueue(def);

                if ((byte)def[0] == 0x2B)
                {
                    this.busmons++;
                }

                this.gezaehlte++;
            }
            else
            {
                this.verworfene++;
            }

            // Removes the whole frame, L+6 bytes: the four header bytes, the L counted bytes, the
            // checksum and the end byte.
            this.buffer.RemoveRange(0, (byte)this.buffer[1] + 6);

            this.byteToProcessIndex = -1;
            this.state = ft12States.BEGIN;
        }

        protected void ACCEPT_ACK()
        {
            this.buffer.RemoveAt(0);
            this.byteToProcessIndex = -1;
            this.state = ft12States.BEGIN;

            if (this.ACKEvent != null)
            {
                this.ACKEvent();
            }

            this.bcu_answer_received = true;
        }

        protected void ACCEPT_NACK()
        {
        }
    }
}
