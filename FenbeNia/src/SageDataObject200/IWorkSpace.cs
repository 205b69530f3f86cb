/*
 * Wraps a COM workspace: Connect takes a path, a user, a password and a further string,
 * CreateObject returns a named server object as IDispatch, and Disconnect ends the session.
 */
namespace SageDataObject200 {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("7075CC64-F056-11D0-A34B-000000000000"), CompilerGenerated, InterfaceType(ComInterfaceType.InterfaceIsDual), TypeIdentifier]
    public interface IWorkSpace {
        [DispId(4), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool Connect([MarshalAs(UnmanagedType.BStr)] string Path = "", [MarshalAs(UnmanagedType.BStr)] string Usr = "", [MarshalAs(UnmanagedType.BStr)] string Psw = "", [MarshalAs(UnmanagedType.BStr)] string Unique = "");
        /// <summary>
        /// The IDispatch return is typed as object, so callers cast it to a matching interface or
        /// use late binding before calling its members.
        /// </summary>
        [DispId(5), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)][return: MarshalAs(UnmanagedType.IDispatch)]
        object CreateObject([MarshalAs(UnmanagedType.BStr)] string Name);
        [DispId(6), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Disconnect();
    }
}
