/*
 * Declares a dispatch-only COM collection that callers can enumerate with foreach and index
 * through Item.
 */
namespace SageDataObject250
{
  using System;
  using System.Collections;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [ComImport, InterfaceType((short) 2), Guid("3D02C550-EEFE-11D0-9E5F-008048AADD4E")]
  [TypeIdentifier]
  public interface IFields : IEnumerable
  {
    /// <summary>
    /// UnmanagedType.Struct sends Index as a VARIANT by reference, so the caller passes a variable,
    /// for example object i = 1; Item(ref i).
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2)]
    [return: MarshalAs(UnmanagedType.Interface)]
    Field Item([MarshalAs(UnmanagedType.Struct)] ref object Index);
  }
}
