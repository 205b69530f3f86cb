/*
 * Maps a COM account-status record set: Open works in a given mode, Count gives a number of
 * records, Read takes one by number, and Fields exposes the values.
 */
namespace SageDataObject200 {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("2E71BC0A-C0CD-11D2-BC0E-00E029178D26"), InterfaceType(ComInterfaceType.InterfaceIsDual), CompilerGenerated, TypeIdentifier]
    public interface IAccountStatusData {
        [DispId(0x10002)]
        Fields Fields { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10002)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10002)] set; }
        /// <summary>
        /// The record number is passed as a 32-bit int, and success comes back as the raw bool, so
        /// a false result needs an explicit check.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10003)]
        bool Read(int lRecNo);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10006)]
        int Count();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10009)]
        bool Open(OpenMode OpenMode);
    }
}
