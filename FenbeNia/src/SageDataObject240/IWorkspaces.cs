/*
 * Declares a dispatch-only COM collection whose one call, Add, takes a name as a BSTR and returns
 * an IDispatch pointer wrapped as a plain object for the caller to cast.
 */
namespace SageDataObject240
{
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [ComImport, Guid("7075CC61-F056-11D0-A34B-000000000000"), InterfaceType((short) 2)]
  [TypeIdentifier]
  public interface IWorkspaces
  {
    [DispId(2), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.IDispatch)]
    object Add([MarshalAs(UnmanagedType.BStr)] string Name);
  }
}
