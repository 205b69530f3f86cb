/*
 * Declares a dispatch-only COM record interface: a Fields collection, an int Count and five calls
 * that return bool. Each is reached through IDispatch by the DispId on it rather than by position.
 */
namespace SageDataObject240
{
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [ComImport, InterfaceType((short) 2), Guid("C18182B6-F2D2-11D0-9E63-008048AADD4E")]
  [TypeIdentifier]
  public interface ISalesRecord
  {
    /// <summary>
    /// Getter and setter carry the same DispId, so both dispatch to one COM property, as a get and
    /// a put.
    /// </summary>
    [DispId(0x20001)]
    Fields Fields { [DispId(0x20001), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0x20001), MethodImpl(MethodImplOptions.InternalCall)] set; }
    [DispId(0x20002)]
    int Count { [DispId(0x20002), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0x20002), MethodImpl(MethodImplOptions.InternalCall)] set; }

    [DispId(0x2000a), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    bool Update();
    [DispId(0x2000b), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    bool AddNew();
    /// <summary>
    /// Partial goes across as a VARIANT boolean.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2000c)]
    bool Find(bool Partial);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2000e)]
    bool Move(int lRows);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2000f)]
    bool Edit();
  }
}
