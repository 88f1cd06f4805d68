/*
 * Declares late-bound COM interfaces for the Windows Installer automation objects StringList and
 * View, plus enums for mail options. The interfaces have no managed bodies: each call is
 * dispatched through IDispatch by its DispId. TypeIdentifier lets these local declarations be
 * treated as equivalent to the installer's own COM types. A View is used by calling Execute before
 * Fetch.
 */
namespace WindowsInstaller {
    using System.Runtime.InteropServices;

    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("000C1095-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface StringList : System.Collections.IEnumerable
    {
        #region ZusÙtzliche Typen, Attribute und Importe

        #region StringList-Methoden

        /// <summary>
        /// DispId 0 is the dispatch default member, so indexing the list invokes it, and the
        /// returned BSTR is marshalled into a managed string.
        /// </summary>
        [DispId(0)]
        string this[int Index]
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = System.Runtime.CompilerServices.MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(0)]
            get;
        }

        #endregion
        #region StringList-Eigenschaften

        [DispId(1)]
        int Count
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = System.Runtime.CompilerServices.MethodCodeType.Runtime)]
            [DispId(1)]
            get;
        }

        #endregion
        #endregion

    }
}
namespace WindowsInstaller {
    using System.Runtime.InteropServices;
    
    [TypeIdentifier()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("000C109C-0000-0000-C000-000000000046")]
    [ComImport()]
    public interface View
    {
        #region Interface View
        #region View-Methoden

        /// <summary>
        /// Params defaults to null, so callers can execute without a parameter record.
        /// </summary>
        [DispId(1)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void Execute([In, MarshalAs(UnmanagedType.Interface)] Record Params = null);

        /// <summary>
        /// Returns the next row of the executed query, and Windows Installer returns null once the
        /// rows run out, which is what ends a fetch loop.
        /// </summary>
        [DispId(2)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Record Fetch();

        #endregion
        #endregion
    }
}
namespace net.scan.ace.SecureMail {
    using System;

    /// <summary>
    /// Members combine as bits, so OnSuccess | OnFailure is 3. Never is bit 0x08000000, which does
    /// not overlap the low bits.
    /// </summary>
    [Flags()]
    public enum SecureDeliveryNotificationOptions
    {
        None = 0,
        Never = 134217728,
        OnSuccess = 1,
        OnFailure = 2,
        Delay = 4,
    }
}
namespace net.scan.ace.SecureMail {
    using System;
    
    /// <summary>
    /// The explicit values keep each encoding's number fixed even if the members are reordered.
    /// </summary>
    internal enum SecureTransferEncoding
    {
        QuotedPrintable = 0,

        Base64 = 1,

        SevenBit = 2,
    }
}
namespace net.scan.ace.SecureMail {

    /// <summary>
    /// The values are implicit (Normal 0, Low 1, High 2), so an unset field reads as Normal, and
    /// reordering the members changes the stored numbers.
    /// </summary>
    public enum SecureMailPriority
    {
        Normal,

        Low,

        High,
    }
}
