/*
 * Holds the EVIS reader constants: command codes, framing control bytes, control bit values, LED
 * modes, reader data modes and value type codes, plus delegates for debug, port-closed and state
 * events. Most values are written out explicitly, so reordering members keeps their codes. LED is
 * the exception: it numbers implicitly from 0, and there insertion shifts every later value.
 */
using System;

namespace Sydefen.Utils.EVIS
{
    /// <summary>
    /// Each member carries its command code explicitly, so reordering does not change what is sent.
    /// </summary>
    public enum Commands : int
    {
        Sync = 0x47,
        ReadStatus = 0x55,
        ReadValues = 0x5d,
        Control = 0x56,
        SummerControl = 0x40,
        DisplayControl = 0x3f,
        SetParameter = 0x60,
        ReadReaderData = 0x63
    }

    /// <summary>
    /// These three values are the framing bytes Sof, Eof and Dle.
    /// </summary>
    public enum Control : int
    {
        Sof = 0x11,
        Eof = 0x12,
        Dle = 0x10
    }

    /// <summary>
    /// Every member except the alias is a single bit, so values can be combined with bitwise OR.
    /// For example, LedRot | Einzug gives 0x10 | 0x40 = 0x50.
    /// </summary>
    public enum ControlValues : int
    {
        EVIS_Passive = 0x01,
        Auswurf = 0x02,
        DatentraegerGesperrt = 0x04,
        DatentraegerUngueltig = 0x08,
        LedRot = 0x10,
        LedGreen = 0x20,
        Einzug = 0x40,
        NochmalLesen = 0x80,
        // The EVIS component's name of bit 1: the reader's time access data are taken.
        Bit1_AcknowledgeTimeAccessData = 0x02,
    }

    /// <summary>
    /// The members number implicitly: RedOnly 0, OrangeOnly 1, GreenOnly 2, Red 3, Orange 4, Green
    /// 5 and Off 6. The aliases therefore give LEDRed = 3 and LEDGreen = 5.
    /// </summary>
    public enum LED : int
    {
        RedOnly = 0x0,
        OrangeOnly,
        GreenOnly,
        Red,
        Orange,
        Green,
        Off,
        // the EVIS component's names
        LEDRed = Red,
        LEDGreen = Green
    }

    /// <summary>
    /// Implicit numbering from 0; the suffix shows the intended code, and ResetStatistics_255
    /// is set explicitly to 0xff.
    /// </summary>
    public enum ReaderDataMode : int
    {
        /// <summary>
        /// Implicit numbering makes SellStatistics_1 = 1 up to AlarmStrings_5 = 5, which matches
        /// each suffix only as long as the order stays.
        /// </summary>
        ReaderId_0 = 0x0,
        SellStatistics_1,
        BalanceStatistics_2,
        PressedButtons_3,
        OutputBuffer_4,
        AlarmStrings_5,
        ResetStatistics_255 = 0xff
    }

    /// <summary>
    /// Codes run without gaps from 0x00 to 0x0f, one per member.
    /// </summary>
    public enum ValueTypes : int
    {
        UniqueIdOld = 0x00,
        SerialNumber = 0x01,
        UserNumber = 0x02,
        Kostenstelle = 0x03,
        ZeitZutrittApplication_Anlagennummer = 0x04,
        ZeitZutrittApplication_Filiale = 0x05,
        ZeitZutrittApplication_Benutzernummer = 0x06,
        ZeitZutrittApplication_Version = 0x07,
        ZeitZutrittApplication_Flags = 0x08,
        Waehrung = 0x09,
        UniqueIdAdvant = 0x0a,
        DatentraegerSuchkriterium = 0x0b,
        CashTransaktionszähler = 0x0c,
        Info = 0x0d,
        Group = 0x0e,
        SubGroup = 0x0f
    }

    public delegate void DebugDelegate(DebugEventArgs Args);

    public delegate void PortClosedDelegate(EventArgs Args);

    public delegate void StateDelegate(StateEventArgs Args);
}
