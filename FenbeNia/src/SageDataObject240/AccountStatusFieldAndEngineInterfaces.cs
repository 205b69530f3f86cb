/*
 * Declares the SageDataObject240 dispatch interfaces for account status, fields and the engine.
 * They use the same Guids, DispIds and member signatures as the same-named declarations in
 * SageDataObject230, so code using either set calls the same server ids. Every member is resolved
 * at run time through IDispatch by its DispId. InternalCall marks each accessor and method as
 * having no managed body.
 */
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SageDataObject240
{
    /// <summary>
    /// Fields is a property, while Read and Count are methods whose results come straight back as
    /// bool and int.
    /// </summary>
    [ComImport]
    [Guid("2E71BC0A-C0CD-11D2-BC0E-00E029178D26")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IAccountStatusData
    {
        [DispId(65538)]
        Fields Fields
        {
            // Both accessors carry the same DispId as the property, so a get and a set reach one
            // dispatch member.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(65538)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(65538)]
            set;
        }

        /// <summary>
        /// Success is visible only as the returned bool, so it must be checked.
        /// </summary>
        [DispId(65539)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool Read(int lRecNo);

        [DispId(65542)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int Count();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(65545)]
        bool Open(OpenMode OpenMode);
    }

    /// <summary>
    /// _Value on DispId 0 is the automation default member, and DefaultMember points .NET languages
    /// at it; Value under id 6 is the named form.
    /// </summary>
    [ComImport]
    [Guid("7E8B84E0-EEFE-11D0-9E5F-008048AADD4E")]
    [DefaultMember("_Value")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IField
    {
        [DispId(6)]
        object Value
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(6)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(6)]
            set;
        }

        [DispId(0)]
        object _Value
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            get;
            [DispId(0)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }
    }

    /// <summary>
    /// Enumerable through foreach via IEnumerable; Item looks up one Field.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("3D02C550-EEFE-11D0-9E5F-008048AADD4E")]
    [TypeIdentifier]
    public interface IFields : IEnumerable
    {
        /// <summary>
        /// Index is marshalled as a VARIANT by ref, so the caller must pass an object variable.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Field Item([MarshalAs(UnmanagedType.Struct)] ref object Index);
    }

    [ComImport]
    [Guid("DE4DA901-EEF8-11D0-9E5F-008048AADD4E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeIdentifier]
    public interface ISDOEngine
    {
        /// <summary>
        /// Workspaces, LastError and IsRegistered are all settable as declared, each through its
        /// own DispId.
        /// </summary>
        [DispId(1)]
        Workspaces Workspaces
        {
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [DispId(2)]
        SDOError LastError
        {
            [DispId(2)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(2)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [DispId(3)]
        bool IsRegistered
        {
            [DispId(3)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(3)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// Each string is sent as a BSTR and Type as an int; the result is a bool.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool Register([MarshalAs(UnmanagedType.BStr)] string SerialNumber, [MarshalAs(UnmanagedType.BStr)] string Key, [MarshalAs(UnmanagedType.BStr)] string Product, [MarshalAs(UnmanagedType.BStr)] string Company, int Type);
    }
}
