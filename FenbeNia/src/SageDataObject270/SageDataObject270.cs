/*
 * Declares late-bound COM interfaces for an external accounting data-object library, each matched
 * to its COM counterpart by Guid and marked TypeIdentifier so it is treated as equivalent to the
 * library's own definition. Calls go through IDispatch, and each member's DispId is the dispatch
 * number sent to the COM object, so changing one routes the call to a different member. The engine
 * exposes Workspaces; a workspace connects, creates named objects and disconnects, and those
 * objects come back as plain object values that callers cast to interfaces such as ISalesRecord or
 * ITransactionPost.
 */
namespace SageDataObject270
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Posting object: Header and Items are untyped, so their contents are reached through further
    /// late-bound calls, and Update's bool result is the only outcome the signature reports.
    /// </summary>
    [ComImport, Guid("79CFE843-F7A0-11D0-9715-0080489E4153"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeIdentifier]
    public interface ITransactionPost
    {
        [DispId(0x10001)]
        object Header { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x10001)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x10001)] set; }
        [DispId(0x10002)]
        object Items { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x10002)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x10002)] set; }
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall), PreserveSig]
        bool Update();
    }

    /// <summary>
    /// Engine root: registration state and Register, the Workspaces collection, and LastError
    /// holding an SDOError.
    /// </summary>
    [TypeIdentifier, Guid("DE4DA901-EEF8-11D0-9E5F-008048AADD4E"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISDOEngine
    {
        [DispId(3)]
        bool IsRegistered { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(3)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(3)] set; }
        [DispId(1)]
        Workspaces Workspaces { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1)] set; }
        [DispId(2)]
        SDOError LastError { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2)] set; }
        /// <summary>
        /// All four strings are marshalled as BSTR, the COM string type; Type goes as a 32-bit int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5), PreserveSig]
        bool Register([MarshalAs(UnmanagedType.BStr)] string SerialNumber, [MarshalAs(UnmanagedType.BStr)] string Key, [MarshalAs(UnmanagedType.BStr)] string Product, [MarshalAs(UnmanagedType.BStr)] string Company, int Type);
    }

    [Guid("D29AAA10-F112-11D0-9E61-008048AADD4E"), TypeIdentifier, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComImport]
    public interface ISDOError
    {
        [DispId(1)]
        ErrorCode Code { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1)] set; }
        [DispId(2)]
        string Text { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2)] set; }
    }

    /// <summary>
    /// Each method returns a bool rather than the record, so callers check it before reading
    /// Fields.
    /// </summary>
    [Guid("C18182B6-F2D2-11D0-9E63-008048AADD4E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComImport, TypeIdentifier]
    public interface ISalesRecord
    {
        [DispId(0x20001)]
        Fields Fields { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x20001)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x20001)] set; }
        [MethodImpl(MethodImplOptions.InternalCall), PreserveSig, DispId(0x2000E)]
        bool Move(int lRows);
        [DispId(0x20002)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x20002)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x20002)] set; }
        [MethodImpl(MethodImplOptions.InternalCall), PreserveSig, DispId(0x2000A)]
        bool Update();
        [MethodImpl(MethodImplOptions.InternalCall), PreserveSig, DispId(0x2000B)]
        bool AddNew();
        [MethodImpl(MethodImplOptions.InternalCall), PreserveSig, DispId(0x2000C)]
        bool Find(bool Partial);
        [MethodImpl(MethodImplOptions.InternalCall), PreserveSig, DispId(0x2000F)]
        bool Edit();
    }

    [Guid("7075CC64-F056-11D0-A34B-000000000000"), TypeIdentifier, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComImport]
    public interface IWorkSpace
    {
        /// <summary>
        /// All four parameters default to empty strings, so Connect() with no arguments sends four
        /// empty BSTRs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4), PreserveSig]
        bool Connect([MarshalAs(UnmanagedType.BStr)] string Path = "", [MarshalAs(UnmanagedType.BStr)] string Usr = "", [MarshalAs(UnmanagedType.BStr)] string Psw = "", [MarshalAs(UnmanagedType.BStr)] string Unique = "");
        /// <summary>
        /// The created object is returned as an IDispatch-marshalled object chosen by the Name
        /// string.
        /// </summary>
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall), PreserveSig]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object CreateObject([MarshalAs(UnmanagedType.BStr)] string Name);
        [PreserveSig, MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        void Disconnect();
    }

    [TypeIdentifier, Guid("7075CC61-F056-11D0-A34B-000000000000"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWorkspaces
    {
        /// <summary>
        /// Takes a name and returns an IDispatch-marshalled object for it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), PreserveSig, DispId(2)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Add([MarshalAs(UnmanagedType.BStr)] string Name);
    }
}
