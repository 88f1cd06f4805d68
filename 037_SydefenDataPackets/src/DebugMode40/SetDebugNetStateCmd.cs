/*
 * Defines a serializable command packet naming two page IDs and a point in time. It has only the
 * implicit parameterless constructor, so the command's own ID is never set here and must be
 * assigned by the caller.
 */
using Sydefen.Definitions.IDs;
using System;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.DebugMode40
{
    [DataContractAttribute()]
    public class SetDebugNetStateCmd : SydefenCommandPacket
    {
        /// <summary>
        /// Each new instance gets a fresh value from PPCID.Create(), and the same holds for
        /// MsPageID below.
        /// </summary>
        private PPCID _PageID = PPCID.Create();
        [DataMemberAttribute()]
        public PPCID PageID
        {
            get
            {
                return this._PageID;
            }
            set
            {
                this._PageID = value;
            }
        }

        private PPCID _MsPageID = PPCID.Create();
        [DataMemberAttribute()]
        public PPCID MsPageID
        {
            get
            {
                return this._MsPageID;
            }
            set
            {
                this._MsPageID = value;
            }
        }

        /// <summary>
        /// Defaults to DateTime.MaxValue until a caller sets a real point in time.
        /// </summary>
        private DateTime _DateTimePoint = DateTime.MaxValue;
        [DataMemberAttribute()]
        public DateTime DateTimePoint
        {
            get
            {
                return this._DateTimePoint;
            }
            set
            {
                this._DateTimePoint = value;
            }
        }



    }
}
