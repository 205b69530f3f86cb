/*
 * Declares the same dispatch-only record interface, GUID and DispIds as the SageDataObject240
 * copy, so code written against either makes the same IDispatch calls.
 */
namespace SageDataObject250
{
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [ComImport, InterfaceType((short) 2), Guid("C18182B6-F2D2-11D0-9E63-008048AADD4E")]
  [TypeIdentifier]
  public interface ISalesRecord
  {
    [DispId(0x20001)]
    Fields Fields { [DispId(0x20001), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0x20001), MethodImpl(MethodImplOptions.InternalCall)] set; }
    /// <summary>
    /// Count is a settable property here, dispatched as a property get or put, unlike
    /// IAccountStatusData where Count is a method.
    /// </summary>
    [DispId(0x20002)]
    int Count { [DispId(0x20002), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0x20002), MethodImpl(MethodImplOptions.InternalCall)] set; }

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2000a)]
    bool Update();
    [DispId(0x2000b), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    bool AddNew();
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2000c)]
    bool Find(bool Partial);
    /// <summary>
    /// lRows crosses as a 32-bit VARIANT integer.
    /// </summary>
    [DispId(0x2000e), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    bool Move(int lRows);
    [DispId(0x2000f), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    bool Edit();
  }
}
