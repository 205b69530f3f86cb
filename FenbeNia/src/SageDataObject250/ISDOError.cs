/*
 * Declares the same dispatch-only error interface, GUID and DispIds as the SageDataObject240
 * namespace: a read-write ErrorCode and a read-write message string.
 */
namespace SageDataObject250
{
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [ComImport, Guid("D29AAA10-F112-11D0-9E61-008048AADD4E"), InterfaceType((short) 2)]
  [TypeIdentifier]
  public interface ISDOError
  {
    [DispId(1)]
    ErrorCode Code { [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] set; }
    [DispId(2)]
    string Text { [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] set; }
  }
}
