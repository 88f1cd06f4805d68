/*
 * Holds the Honeywell MB-Secure enums for alarm types, block, bypass, latch, macro, omit,
 * partition and release states, together with four event delegates. Every enum starts at 0x0 and
 * numbers implicitly. The alias members reuse existing values, so parsing either spelling gives
 * the same number, while ToString on a shared value may return either name.
 */
using System.Net.Sockets;

namespace Sydefen.Utils.HoneywellMbSecure
{
    /// <summary>
    /// Always is 0 and All is 6; the types in between run 1 to 5.
    /// </summary>
    public enum AlarmTypes
    {
      Always  = 0x0,
      Fire,
      Intruder,
      Panic,
      Tamper,
      Technical,
      All
    }

    /// <summary>
    /// Block = 0, Unblock = UnBlock = 1.
    /// </summary>
    public enum BlockState
    {
       Block        = 0x0,
       Unblock,
       // the component's name of the same value
       UnBlock = Unblock
    }

    /// <summary>
    /// Normal = 0, Bypass = Bypassed = 1.
    /// </summary>
    public enum BypassState
    {
       Normal       = 0x0,
       Bypass,
       // the component's name of the same value
       Bypassed = Bypass
    }
    /// <summary>
    /// These four delegates carry connection state, debug text, out-of-order data and reconnection
    /// events.
    /// </summary>
    public delegate void HoneywellMbSecureConnectionStateReceivedDelegate(HoneywellMbSecureConnectionStateReceivedEventArgs Args);
    public delegate void HoneywellMbSecureDebugMessageReceivedDelegate(HoneywellMbSecureDebugMessageReceivedEventArgs Args);
    public delegate void HoneywellMbSecureOutOfOrderDataReceivedDelegate(HoneywellMbSecureOutOfOrderDataReceivedEventArgs Args);
    public delegate void HoneywellMbSecureReconnectionDelegate(HoneywellMbSecureReconnectionEventArgs Args);

    /// <summary>
    /// The values run Latch 0, Unlatch 1, PermanentLatch 2 and PermanentUnlatch 3; the aliases map
    /// to 1 and 3.
    /// </summary>
    public enum LatchState
    {
        Latch       = 0x0,
        Unlatch,
        PermanentLatch,
        PermanentUnlatch,
        // the component's names of the same values
        UnLatch = Unlatch,
        PermanentUnLatch = PermanentUnlatch
    }

    /// <summary>
    /// Disable is 0, EnableUser 1 and EnableUserAndPRocesses 2, and each alias matches one of
    /// these.
    /// </summary>
    public enum MacroState
    {
       Disable      = 0x0,
        EnableUser,
        EnableUserAndPRocesses,
        // the component's names of the same values
        MacroDisable = Disable,
        MacroEnableForUser = EnableUser,
        MacroEnableForUserAndProcesses = EnableUserAndPRocesses
    }

    /// <summary>
    /// The values run Omit 0 to OmitWhenFullSet 6. The aliases give Off = 0 and On = 1,
    /// NoOmitOverride = 3, OmitWhenUnsetOrPartial = 5 and OmitWhenFullset = 6.
    /// </summary>
    public enum OmitState
    {
        Omit        = 0x0,
        Unomit,
        OmitOverride,
        OmitNoOverride,
        OmitWhenUnset,
        OmitWhenPartSet,
        OmitWhenFullSet,
        // the component's names of the same values (an omitted zone is switched off)
        UnOmit = Unomit,
        NoOmitOverride = OmitNoOverride,
        OmitWhenFullset = OmitWhenFullSet,
        OmitWhenUnsetOrPartial = OmitWhenPartSet,
        Off = Omit,
        On = Unomit
    }

    /// <summary>
    /// Disarmed is 0 through PartSetNight 5.
    /// </summary>
    public enum PartitionStates
    {
      Disarmed      = 0x0,
      FullSet,
      FullSetMax,
      PartSet,
      PartSetInstant,
      PartSetNight 
    }

    /// <summary>
    /// Normal = 0, Release = 1.
    /// </summary>
    public enum ReleaseState
    {
        Normal      = 0x0,
        Release
    }
}
