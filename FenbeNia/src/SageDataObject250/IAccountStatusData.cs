/*
 * Declares a dispatch-only COM interface exposing a Fields property, an Open call taking an
 * OpenMode, a Read call taking an int, and a Count call.
 */
namespace SageDataObject250
{
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [ComImport, InterfaceType((short) 2), Guid("2E71BC0A-C0CD-11D2-BC0E-00E029178D26")]
  [TypeIdentifier]
  public interface IAccountStatusData
  {
    [DispId(0x10002)]
    Fields Fields { [DispId(0x10002), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0x10002), MethodImpl(MethodImplOptions.InternalCall)] set; }

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x10003)]
    bool Read(int lRecNo);
    /// <summary>
    /// Unlike ISalesRecord, Count here is a method rather than a property, so it is invoked instead
    /// of read.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x10006)]
    int Count();
    [DispId(0x10009), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    bool Open(OpenMode OpenMode);
  }
}
