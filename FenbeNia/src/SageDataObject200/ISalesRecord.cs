/*
 * Binds to a COM sales record set: Fields exposes its values, Count reports a number, and the
 * methods navigate, search, add, edit and save through dispatch IDs 0x2000a to 0x2000f.
 */
namespace SageDataObject200 {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Guid is the interface ID queried on the server object, so it must stay exactly as it is
    /// for the cast to succeed.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual), CompilerGenerated, Guid("C18182B6-F2D2-11D0-9E63-008048AADD4E"), TypeIdentifier, ComImport]
    public interface ISalesRecord {
        [DispId(0x20001)]
        Fields Fields { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x20001)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x20001)] set; }
        [DispId(0x20002)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x20002)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x20002)] set; }
        /// <summary>
        /// Each method here uses PreserveSig, so its bool is the server's own answer and callers
        /// must check it explicitly.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x2000a)]
        bool Update();
        [DispId(0x2000b), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool AddNew();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x2000c)]
        bool Find(bool Partial);
        /// <summary>
        /// lRows is a signed 32-bit count, so negative values can be passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x2000e)]
        bool Move(int lRows);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x2000f)]
        bool Edit();
    }
}
