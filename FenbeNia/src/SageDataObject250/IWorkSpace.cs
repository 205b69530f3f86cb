/*
 * Declares a dispatch-only workspace interface matching the SageDataObject240 declaration: a
 * four-string Connect, a CreateObject that returns an IDispatch for a name, and Disconnect.
 */
namespace SageDataObject250
{
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [ComImport, InterfaceType((short) 2), Guid("7075CC64-F056-11D0-A34B-000000000000")]
  [TypeIdentifier]
  public interface IWorkSpace
  {
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(4)]
    bool Connect([MarshalAs(UnmanagedType.BStr)] string Path = "", [MarshalAs(UnmanagedType.BStr)] string Usr = "", [MarshalAs(UnmanagedType.BStr)] string Psw = "", [MarshalAs(UnmanagedType.BStr)] string Unique = "");
    /// <summary>
    /// The IDispatch return surfaces as object, so the caller casts it to whichever interface it
    /// expects.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(5)]
    [return: MarshalAs(UnmanagedType.IDispatch)]
    object CreateObject([MarshalAs(UnmanagedType.BStr)] string Name);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(6)]
    void Disconnect();
  }
}
