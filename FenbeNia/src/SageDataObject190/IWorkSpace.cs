/*
 * Wraps a COM workspace: Connect opens it using path and credential strings, CreateObject asks it
 * for a named object returned as IDispatch, and Disconnect releases the connection.
 */
namespace SageDataObject190 {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [CompilerGenerated, Guid("7075CC64-F056-11D0-A34B-000000000000"), InterfaceType(ComInterfaceType.InterfaceIsDual), TypeIdentifier, ComImport]
    public interface IWorkSpace {
        /// <summary>
        /// Every string is marshalled as a BSTR, and the defaults let callers pass only the
        /// arguments they need. PreserveSig makes the bool come back unconverted.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        bool Connect([MarshalAs(UnmanagedType.BStr)] string Path = "", [MarshalAs(UnmanagedType.BStr)] string Usr = "", [MarshalAs(UnmanagedType.BStr)] string Psw = "", [MarshalAs(UnmanagedType.BStr)] string Unique = "");
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)][return: MarshalAs(UnmanagedType.IDispatch)]
        object CreateObject([MarshalAs(UnmanagedType.BStr)] string Name);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)]
        void Disconnect();
    }
}
