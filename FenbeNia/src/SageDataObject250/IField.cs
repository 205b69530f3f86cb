/*
 * Declares a dispatch-only COM interface with two read-write object properties, Value and _Value.
 */
namespace SageDataObject250
{
  using System;
  using System.Reflection;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  /// <summary>
  /// DefaultMember points at _Value, whose DispId 0 is the dispatch ID that COM treats as an
  /// object's default member.
  /// </summary>
  [ComImport, Guid("7E8B84E0-EEFE-11D0-9E5F-008048AADD4E"), DefaultMember("_Value"), InterfaceType((short) 2)]
  [TypeIdentifier]
  public interface IField
  {
    [DispId(6)]
    object Value { [DispId(6), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6), MethodImpl(MethodImplOptions.InternalCall)] set; }
    [DispId(0)]
    object _Value { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] set; }
  }
}
