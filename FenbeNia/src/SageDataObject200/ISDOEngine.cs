/*
 * Represents the root of the COM engine, from which callers reach the workspace collection and the
 * most recent error.
 */
namespace SageDataObject200 {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("DE4DA901-EEF8-11D0-9E5F-008048AADD4E"), InterfaceType(ComInterfaceType.InterfaceIsDual), TypeIdentifier, CompilerGenerated]
    public interface ISDOEngine {
        [DispId(1)]
        Workspaces Workspaces { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)] set; }
        /// <summary>
        /// Neither property uses PreserveSig, so a failing HRESULT on either accessor is raised as
        /// a managed exception rather than returned.
        /// </summary>
        [DispId(2)]
        SDOError LastError { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)] set; }
    }
}
