/*
 * Gives managed code an early-bound view of a COM posting object. Header and Items return untyped
 * COM objects that callers cast or late-bind, and Update runs the post.
 */
namespace SageDataObject190 {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [CompilerGenerated, Guid("79CFE843-F7A0-11D0-9715-0080489E4153"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), TypeIdentifier]
    public interface ITransactionPost {
        [DispId(0x10001)]
        object Header { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10001)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10001)] set; }
        [DispId(0x10002)]
        object Items { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10002)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10002)] set; }
        /// <summary>
        /// PreserveSig hands the native return straight back as the bool, so callers must test that
        /// value instead of expecting an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        bool Update();
    }
}
