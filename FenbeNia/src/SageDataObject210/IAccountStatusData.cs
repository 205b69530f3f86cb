/*
 * Maps a COM account-status record set: Open takes an OpenMode, Count and Read work by record
 * number, and Fields holds the values of the record that was read.
 */
namespace SageDataObject210 {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Guid names the COM interface the runtime queries for, and TypeIdentifier marks the
    /// interface for type equivalence, so the IID must stay unchanged.
    /// </summary>
    [ComImport, CompilerGenerated, TypeIdentifier, InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("2E71BC0A-C0CD-11D2-BC0E-00E029178D26")]
    public interface IAccountStatusData {
        [DispId(0x10002)]
        Fields Fields { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10002)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10002)] set; }
        [DispId(0x10003), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool Read(int lRecNo);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10006)]
        int Count();
        [DispId(0x10009), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool Open(OpenMode OpenMode);
    }
}
