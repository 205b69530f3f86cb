/*
 * Lets managed code enumerate a COM field collection through IEnumerable and look up one field
 * with Item.
 */
namespace SageDataObject200 {
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [InterfaceType(ComInterfaceType.InterfaceIsDual), TypeIdentifier, ComImport, Guid("3D02C550-EEFE-11D0-9E5F-008048AADD4E"), CompilerGenerated]
    public interface IFields : IEnumerable {
        /// <summary>
        /// The index travels as a VARIANT by reference, so it needs a variable, not a literal.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)][return: MarshalAs(UnmanagedType.Interface)]
        Field Item([MarshalAs(UnmanagedType.Struct)] ref object Index);
    }
}
