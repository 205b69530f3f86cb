/*
 * Presents a COM posting object early-bound. Header and Items are returned as untyped COM objects,
 * and Update reports its outcome as a bool.
 */
namespace SageDataObject200 {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Member order sets the vtable slot used by early-bound calls, so reordering Header, Items or
    /// Update would invoke the wrong native method.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("79CFE843-F7A0-11D0-9715-0080489E4153"), ComImport, TypeIdentifier, CompilerGenerated]
    public interface ITransactionPost {
        [DispId(0x10001)]
        object Header { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10001)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10001)] set; }
        [DispId(0x10002)]
        object Items { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10002)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10002)] set; }
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        bool Update();
    }
}
