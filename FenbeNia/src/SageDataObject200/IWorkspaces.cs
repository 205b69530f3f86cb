/*
 * Exposes a COM workspace collection. Add takes a name as a BSTR and returns the new member as
 * IDispatch, typed as object for casting.
 */
namespace SageDataObject200 {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("7075CC61-F056-11D0-A34B-000000000000"), ComImport, CompilerGenerated, TypeIdentifier]
    public interface IWorkspaces {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)][return: MarshalAs(UnmanagedType.IDispatch)]
        object Add([MarshalAs(UnmanagedType.BStr)] string Name);
    }
}
