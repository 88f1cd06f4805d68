using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Flags enum, so values can be OR-ed; for example MainPage | AutoLockPage gives 0x09.
    /// </summary>
    [Flags]
    public enum EnumSwitchPageType : int
	{
		/// <summary>
		/// Each member owns one bit up to 0x10000 (the page selector's ways below), so a new flag needs the next free bit, 0x20000.
		/// </summary>
		MainPage = 0x01, ClosePage = 0x02, RemoveFromPageStack = 0x04,
		AutoLockPage = 0x08, CloseTopMostModalPage = 0x10, CloseAllModalPages = 0x20,
		PopUpPage = 0x40, PopUpCalendar = 0x80, PopUpColorMixer = 0x100,
		PopUpChangePassword = 0x200, OpenPPCOverlayInfo = 0x400,
		PopUpUserControlledFavorites = 0x800, PopUpControlListeditor = 0x1000,
        PopUpPlotterViewer = 0x2000, AlarmSwitchPage = 0x4000,

        /// <summary>
        /// SwitchPage and PopUpPlotPrintPreviewPage are both 0, the value with no flag set, so a
        /// bit test such as HasFlag cannot tell them apart.
        /// </summary>
        SwitchPage = 0,
        PopUpPlotPrintPreviewPage = 0,

        /// <summary>
        /// Alias with the same value as MainPage, so the two compare equal.
        /// </summary>
        MainPageAndNasHome = MainPage,

        /// <summary>
        /// The page selector's ways (SwitchPageBySpCommandPacket): by name (no flag, like
        /// SwitchPage), to the next or the previous page; spNext/spPrevious are the component's
        /// names, NextPage/PrevPage the view model's.
        /// </summary>
        SwitchPageByPageName = SwitchPage,
        spNext = 0x8000, NextPage = spNext,
        spPrevious = 0x10000, PrevPage = spPrevious,

        /// <summary>
        /// The switch page view's names of the same ways.
        /// </summary>
        PageName = SwitchPageByPageName, PageForward = spNext, PageBackward = spPrevious,
    }

    [DataContract]
    public class SwitchPageCommandPacket : SydefenCommandPacket
    {
        [DataMember]
        public PPCID PageID { get; set; }

        [DataMember]
        public EnumSwitchPageType SwitchPageType { get; set; }

        [DataMember]
        public String PageName { get; set; } = string.Empty;

        /// <summary>
        /// Defaults to true, so a packet built in code asks for the login dialog unless told
        /// otherwise.
        /// </summary>
        bool _WithLoginDialog = true;

        [DataMember]
        public bool WithLoginDialog
        {
            get { return _WithLoginDialog; }
            set { _WithLoginDialog = value; }
        }
    }
}
