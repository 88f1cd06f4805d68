/*
 * Declares a few Windows Installer automation members for creating records, opening a database and
 * a view on it, listing related products by upgrade code, and reading a feature's install state.
 * Installer.OpenDatabase yields a Database, and Database.OpenView yields a View.
 * Installer.CreateRecord supplies a Record whose string fields can be set. TypeIdentifier on each
 * type lets the runtime treat these declarations as equivalent to the same COM types declared in
 * other assemblies. Interfaces match by GUID, and enums match by type-library scope and name.
 */
#pragma warning disable CS1591

namespace WindowsInstaller
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// *********** MSI INTERFACES ***********
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("000C1090-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface Installer
    {

        /// <summary>
        /// A new record of Count fields (the parameters of a view's query).
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        WindowsInstaller.Record CreateRecord([System.Runtime.InteropServices.In()] int Count);
        
        /// <summary>
        /// OpenMode is typed object and marshalled as a VARIANT, so an MsiOpenDatabaseMode value
        /// goes in boxed, while the path goes over as a BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        WindowsInstaller.Database OpenDatabase([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string DatabasePath, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object OpenMode);
        
        /// <summary>
        /// SpecialName marks this as the getter of a parameterized property, but C# sees a plain
        /// method, so callers write get_RelatedProducts(upgradeCode) and get a StringList back.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(40)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        WindowsInstaller.StringList get_RelatedProducts([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string UpgradeCode);

        /// <summary>
        /// IndexerName gives this two-argument indexer the metadata name FeatureState instead of
        /// Item; C# reads it as installer[product, feature], and it has no setter.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("FeatureState")]
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        WindowsInstaller.MsiInstallState this[[System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Product, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Feature] {
            [System.Runtime.InteropServices.DispIdAttribute(24)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
    }
    
    /// <summary>
    /// Returned by Installer.OpenDatabase; only OpenView is declared, and it takes the SQL text as
    /// a BSTR.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("000C109D-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface Database
    {
        
        /// <summary>
        /// Returns a view object used as a handle, or reference to the View object
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        WindowsInstaller.View OpenView([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Sql);
    }
    
    /// <summary>
    /// Specifies the types of MSI databases that can be opened.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("000c1092-0000-0000-c000-000000000046", "WindowsInstaller.MsiOpenDatabaseMode")]
    public enum MsiOpenDatabaseMode {
        
        /// <summary>
        /// Zero, so a default MsiOpenDatabaseMode value means read-only.
        /// </summary>
        msiOpenDatabaseModeReadOnly = 0,
        
        msiOpenDatabaseModeTransact = 1,
        
        msiOpenDatabaseModeDirect = 2,
        
        msiOpenDatabaseModeCreate = 3,
        
        msiOpenDatabaseModeCreateDirect = 4,

        /// <summary>
        /// 32 stands apart from the consecutive 0 to 4 modes, so code must not treat the values as
        /// a contiguous range.
        /// </summary>
        msiOpenDatabaseModePatchFile = 32,
    }
    
    /// <summary>
    /// *********** MSI ENUMERATIONS ***********
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("000c1092-0000-0000-c000-000000000046", "WindowsInstaller.MsiInstallState")]
    public enum MsiInstallState {
        
        /// <summary>
        /// Casting -3 to this enum gives a value with no name, because the negative members skip
        /// it.
        /// </summary>
        msiInstallStateNotUsed = -7,
        
        msiInstallStateBadConfig = -6,
        
        msiInstallStateIncomplete = -5,
        
        msiInstallStateSourceAbsent = -4,
        
        msiInstallStateInvalidArg = -2,
        
        msiInstallStateUnknown = -1,
        
        /// <summary>
        /// Zero, so an unset MsiInstallState reads as Broken, not Unknown.
        /// </summary>
        msiInstallStateBroken = 0,
        
        msiInstallStateAdvertised = 1,
        
        /// <summary>
        /// Shares the value 1 with msiInstallStateAdvertised, so a switch cannot use both as case
        /// labels, and ToString of 1 may print either name.
        /// </summary>
        msiInstallStateRemoved = 1,
        
        msiInstallStateAbsent = 2,
        
        msiInstallStateLocal = 3,
        
        msiInstallStateSource = 4,

        msiInstallStateDefault = 5,
    }
    
    /// <summary>
    /// Record from Installer.CreateRecord; fields are read and written as strings through the
    /// StringData indexer, and FieldCount sits at dispatch ID 0, the default member.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("000C1093-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface Record
    {
        
        [System.Runtime.InteropServices.DispIdAttribute(0)]
        int FieldCount {
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }

        /// <summary>
        /// Gets or sets a value for the field.
        /// </summary>
        /// <param name="Field">1-based blob or string parameter</param>
        [System.Runtime.CompilerServices.IndexerName("StringData")]
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        string this[[System.Runtime.InteropServices.In()] int Field] {
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
    }
}
#pragma warning restore CS1591
