/*
 * Binds to a COM purchase record set that exposes its Fields and a Find call taking a Partial
 * flag.
 */
namespace SageDataObject210 {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [InterfaceType(ComInterfaceType.InterfaceIsDual), TypeIdentifier, ComImport, Guid("715B272C-FC1F-11D0-9718-0080489E4153"), CompilerGenerated]
    public interface IPurchaseRecord {
        [DispId(0x20001)]
        Fields Fields { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x20001)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x20001)] set; }
        /// <summary>
        /// PreserveSig returns Find's bool exactly as the server produced it, so a false result is
        /// a value to check, not an exception.
        /// </summary>
        [DispId(0x2000c), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool Find(bool Partial);
    }
}
