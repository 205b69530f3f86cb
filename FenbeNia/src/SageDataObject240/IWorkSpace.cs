/*
 * Declares a dispatch-only COM interface that connects with four string arguments, creates further
 * objects by name, and disconnects.
 */
namespace SageDataObject240
{
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [ComImport, InterfaceType((short) 2), Guid("7075CC64-F056-11D0-A34B-000000000000")]
  [TypeIdentifier]
  public interface IWorkSpace
  {
    /// <summary>
    /// Each argument marshals as a BSTR, and omitted ones default to empty strings, so
    /// Connect(path) also sends Usr, Psw and Unique as empty BSTRs.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(4)]
    bool Connect([MarshalAs(UnmanagedType.BStr)] string Path = "", [MarshalAs(UnmanagedType.BStr)] string Usr = "", [MarshalAs(UnmanagedType.BStr)] string Psw = "", [MarshalAs(UnmanagedType.BStr)] string Unique = "");
    [DispId(5), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.IDispatch)]
    object CreateObject([MarshalAs(UnmanagedType.BStr)] string Name);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(6)]
    void Disconnect();
  }
}
