/*
 * Declares the late-bound COM dispatch interfaces that a caller uses to drive SageDataObject230
 * objects. ISDOEngine exposes the workspace collection and error and registration state.
 * IWorkspaces.Add and IWorkSpace.CreateObject hand back untyped IDispatch objects that callers
 * cast to interfaces such as ISalesRecord or ITransactionPost. Their Fields collections (IFields,
 * IField) carry the values being read or written. Every interface is InterfaceIsIDispatch, so each
 * call is resolved through IDispatch by its DispId, not by vtable slot. ComImport with a Guid and
 * TypeIdentifier lets the runtime match each interface by its Guid.
 */
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SageDataObject230
{
    /// <summary>
    /// Read takes an int and reports success only through its bool result; Count is a method here,
    /// while ISalesRecord declares Count as a property, so the two are called differently.
    /// </summary>
    [ComImport]
    [Guid("2E71BC0A-C0CD-11D2-BC0E-00E029178D26")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IAccountStatusData
    {
        /// <summary>
        /// Typed as Fields rather than IFields; getter and setter share the same dispatch id.
        /// </summary>
        [DispId(65538)]
        Fields Fields { [DispId(65538), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(65538), MethodImpl(MethodImplOptions.InternalCall)] set; }

        /// <summary>
        /// PreserveSig keeps the signature exactly as declared, so the bool is the call's result
        /// and a false value must be tested by the caller.
        /// </summary>
        [DispId(65539)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool Read(int lRecNo);

        [DispId(65542)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int Count();

        /// <summary>
        /// The parameter carries the same name as its OpenMode type, which C# permits.
        /// </summary>
        [DispId(65545)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool Open(OpenMode OpenMode);
    }

    /// <summary>
    /// DefaultMember("_Value") lets .NET languages that honour default members read a field without
    /// naming a property, which lands on _Value.
    /// </summary>
    [ComImport]
    [Guid("7E8B84E0-EEFE-11D0-9E5F-008048AADD4E")]
    [DefaultMember("_Value")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IField
    {
        /// <summary>
        /// Value is the named property under id 6, separate from the default member.
        /// </summary>
        [DispId(6)]
        object Value { [DispId(6), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6), MethodImpl(MethodImplOptions.InternalCall)] set; }

        /// <summary>
        /// DispId 0 is the standard automation id for an object's default value, matching the
        /// DefaultMember attribute above.
        /// </summary>
        [DispId(0)]
        object _Value { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    /// <summary>
    /// Inheriting IEnumerable makes a Fields collection usable in foreach.
    /// </summary>
    [ComImport]
    [Guid("3D02C550-EEFE-11D0-9E5F-008048AADD4E")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IFields : IEnumerable
    {
        /// <summary>
        /// Index travels as a VARIANT passed by ref, so a C# caller must supply a variable of type
        /// object, not a literal; the result is marshalled as an interface pointer and typed as
        /// Field.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Field Item([MarshalAs(UnmanagedType.Struct)] ref object Index);
    }

    [ComImport]
    [Guid("DE4DA901-EEF8-11D0-9E5F-008048AADD4E")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISDOEngine
    {
        [DispId(1)]
        Workspaces Workspaces { [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(2)]
        SDOError LastError { [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(3)]
        bool IsRegistered { [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] set; }

        /// <summary>
        /// All four strings go out as BSTRs and Type as a 32-bit int; the bool is the only outcome
        /// this declaration exposes.
        /// </summary>
        [DispId(0x5)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool Register(
            [MarshalAs(UnmanagedType.BStr)] string SerialNumber,
            [MarshalAs(UnmanagedType.BStr)] string Key,
            [MarshalAs(UnmanagedType.BStr)] string Product,
            [MarshalAs(UnmanagedType.BStr)] string Company,
            int Type);
    }

    /// <summary>
    /// Code is typed by the ErrorCode enum and Text as a string, both readable and writable.
    /// </summary>
    [ComImport]
    [Guid("D29AAA10-F112-11D0-9E61-008048AADD4E")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISDOError
    {
        [DispId(1)]
        ErrorCode Code { [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(2)]
        string Text { [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    /// <summary>
    /// Each record operation below returns a bool instead of a value, so callers must check it
    /// after every call.
    /// </summary>
    [ComImport]
    [Guid("C18182B6-F2D2-11D0-9E63-008048AADD4E")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISalesRecord
    {
        [DispId(131073)]
        Fields Fields { [DispId(131073), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(131073), MethodImpl(MethodImplOptions.InternalCall)] set; }

        /// <summary>
        /// Count is a settable property here, not a method.
        /// </summary>
        [DispId(131074)]
        int Count { [DispId(131074), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(131074), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(131082)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool Update();

        [DispId(131083)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool AddNew();

        /// <summary>
        /// Only a bool flag is passed; no search value travels in this call.
        /// </summary>
        [DispId(131084)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool Find(bool Partial);

        /// <summary>
        /// lRows is a signed int, so negative row counts can be expressed.
        /// </summary>
        [DispId(131086)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool Move(int lRows);

        [DispId(131087)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        bool Edit();
    }

    /// <summary>
    /// Header and Items are typed object, so callers receive untyped dispatch objects and must cast
    /// or bind late before using them; Update is a separate call under DispId 2.
    /// </summary>
    [TypeIdentifier]
    [Guid("79CFE843-F7A0-11D0-9715-0080489E4153")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITransactionPost
    {
        [DispId(65537)]
        object Header { [DispId(65537), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(65537), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(65538)]
        object Items { [DispId(65538), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(65538), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        bool Update();
    }

    /// <summary>
    /// CreateObject returns an IDispatch pointer as object, which callers cast to the interface
    /// they expect; Disconnect returns void, so its signature reports no failure.
    /// </summary>
    [ComImport]
    [Guid("7075CC64-F056-11D0-A34B-000000000000")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeIdentifier]
    public interface IWorkSpace
    {
        /// <summary>
        /// Every argument defaults to an empty string, so callers may omit trailing ones; each is
        /// sent as a BSTR.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool Connect([MarshalAs(UnmanagedType.BStr)] string Path = "", [MarshalAs(UnmanagedType.BStr)] string Usr = "", [MarshalAs(UnmanagedType.BStr)] string Psw = "", [MarshalAs(UnmanagedType.BStr)] string Unique = "");

        [DispId(5)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object CreateObject([MarshalAs(UnmanagedType.BStr)] string Name);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(6)]
        void Disconnect();
    }

    [ComImport]
    [Guid("7075CC61-F056-11D0-A34B-000000000000")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeIdentifier]
    public interface IWorkspaces
    {
        /// <summary>
        /// Add takes a name and returns an untyped IDispatch object that callers cast before use.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Add([MarshalAs(UnmanagedType.BStr)] string Name);
    }
}
