/*
 * Declares a dispatch-only posting interface that has the same GUID and DispIds as the
 * SageDataObject240 one: two object-typed properties and an Update call returning bool.
 */
namespace SageDataObject250
{
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [ComImport, InterfaceType((short) 2), Guid("79CFE843-F7A0-11D0-9715-0080489E4153")]
  [TypeIdentifier]
  public interface ITransactionPost
  {
    /// <summary>
    /// Both properties are untyped, so the caller must know what each holds before casting it.
    /// </summary>
    [DispId(0x10001)]
    object Header { [DispId(0x10001), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0x10001), MethodImpl(MethodImplOptions.InternalCall)] set; }
    [DispId(0x10002)]
    object Items { [DispId(0x10002), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0x10002), MethodImpl(MethodImplOptions.InternalCall)] set; }

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2)]
    bool Update();
  }
}
