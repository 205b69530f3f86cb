/*
 * Describes one COM field with a Value property at dispatch ID 6 and a _Value property at dispatch
 * ID 0.
 */
namespace SageDataObject210 {
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// DefaultMember points late-bound callers at _Value, which matches dispatch ID 0, the COM
    /// default-value slot. Value stays reachable by name.
    /// </summary>
    [ComImport, TypeIdentifier, CompilerGenerated, Guid("7E8B84E0-EEFE-11D0-9E5F-008048AADD4E"), InterfaceType(ComInterfaceType.InterfaceIsDual), DefaultMember("_Value")]
    public interface IField {
        [DispId(6)]
        object Value { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)] set; }
        [DispId(0)]
        object _Value { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0)] set; }
    }
}
