/*
 * Declares a dispatch-only COM posting interface with untyped Header and Items properties and an
 * Update call that returns bool.
 */
namespace SageDataObject240
{
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [ComImport, InterfaceType((short) 2), Guid("79CFE843-F7A0-11D0-9715-0080489E4153")]
  [TypeIdentifier]
  public interface ITransactionPost
  {
    /// <summary>
    /// Whatever the COM property returns arrives as object, so the caller decides how to treat it;
    /// nothing here checks its type.
    /// </summary>
    [DispId(0x10001)]
    object Header { [DispId(0x10001), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0x10001), MethodImpl(MethodImplOptions.InternalCall)] set; }
    [DispId(0x10002)]
    object Items { [DispId(0x10002), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0x10002), MethodImpl(MethodImplOptions.InternalCall)] set; }

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2)]
    bool Update();
  }
}
