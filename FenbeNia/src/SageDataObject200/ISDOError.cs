/*
 * Carries an error reported by the COM server as a typed Code and a descriptive Text string.
 */
namespace SageDataObject200 {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [CompilerGenerated, Guid("D29AAA10-F112-11D0-9E61-008048AADD4E"), InterfaceType(ComInterfaceType.InterfaceIsDual), ComImport, TypeIdentifier]
    public interface ISDOError {
        [DispId(1)]
        ErrorCode Code { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)] set; }
        /// <summary>
        /// Text, like Code, has both a getter and a setter on the interface. Because PreserveSig is
        /// absent, a failed call on either raises an exception.
        /// </summary>
        [DispId(2)]
        string Text { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)] set; }
    }
}
