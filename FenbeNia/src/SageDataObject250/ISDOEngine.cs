/*
 * Declares the dispatch-only COM engine interface: a Workspaces collection, a LastError object, an
 * IsRegistered flag, and a Register call taking four strings and an int.
 */
namespace SageDataObject250
{
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  /// <summary>
  /// TypeIdentifier marks this as an embedded interop type for type equivalence, keyed on the Guid.
  /// </summary>
  [ComImport, InterfaceType((short) 2), Guid("DE4DA901-EEF8-11D0-9E5F-008048AADD4E")]
  [TypeIdentifier]
  public interface ISDOEngine
  {
    [DispId(1)]
    Workspaces Workspaces { [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] set; }
    [DispId(2)]
    SDOError LastError { [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] set; }
    [DispId(3)]
    bool IsRegistered { [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] set; }

    /// <summary>
    /// Each string argument marshals as a BSTR and Type as a 32-bit int, and the bool result is the
    /// only outcome this declaration returns.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(5)]
    bool Register([MarshalAs(UnmanagedType.BStr)] string SerialNumber, [MarshalAs(UnmanagedType.BStr)] string Key, [MarshalAs(UnmanagedType.BStr)] string Product, [MarshalAs(UnmanagedType.BStr)] string Company, int Type);
  }
}
