/*
 * Declares a dispatch-only collection whose Add call sends a name as a BSTR and hands back an
 * IDispatch pointer as object, matching the SageDataObject240 declaration.
 */
namespace SageDataObject250
{
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [ComImport, Guid("7075CC61-F056-11D0-A34B-000000000000"), InterfaceType((short) 2)]
  [TypeIdentifier]
  public interface IWorkspaces
  {
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2)]
    [return: MarshalAs(UnmanagedType.IDispatch)]
    object Add([MarshalAs(UnmanagedType.BStr)] string Name);
  }
}
