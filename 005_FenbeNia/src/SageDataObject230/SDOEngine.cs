using System.Collections;
using System.Runtime.InteropServices;

namespace SageDataObject230
{
    public enum TransType
    {
        sdoSI = 1,
        sdoSC = 2,
        sdoSR = 3,
        sdoSA = 4,
        sdoPI = 6,
        sdoPC = 7,
        sdoJD = 15,
        sdoJC = 16
    }

    public enum OpenMode
    {
        sdoRead = 0
    }

    public enum ErrorCode
    {
    }

    [ComImport, Guid("7E8B84E0-EEFE-11D0-9E5F-008048AADD4E"), InterfaceType(ComInterfaceType.InterfaceIsDual), TypeIdentifier]
    public interface Field : IField
    {
    }

    [ComImport, Guid("3D02C550-EEFE-11D0-9E5F-008048AADD4E"), InterfaceType(ComInterfaceType.InterfaceIsDual), TypeIdentifier]
    public interface Fields : IFields
    {
    }

    [ComImport, Guid("D29AAA10-F112-11D0-9E61-008048AADD4E"), InterfaceType(ComInterfaceType.InterfaceIsDual), TypeIdentifier]
    public interface SDOError : ISDOError
    {
    }

    [ComImport, Guid("7075CC61-F056-11D0-A34B-000000000000"), InterfaceType(ComInterfaceType.InterfaceIsDual), TypeIdentifier]
    public interface Workspaces : IWorkspaces
    {
    }

    [ComImport, Guid("7075CC64-F056-11D0-A34B-000000000000"), InterfaceType(ComInterfaceType.InterfaceIsDual), TypeIdentifier]
    public interface WorkSpace : IWorkSpace
    {
    }

    [ComImport, Guid("C18182B6-F2D2-11D0-9E63-008048AADD4E"), InterfaceType(ComInterfaceType.InterfaceIsDual), TypeIdentifier]
    public interface SalesRecord : ISalesRecord
    {
    }

    public interface PurchaseRecord
    {
        Fields Fields { get; }
        int Count { get; }
        bool Find(bool Partial);
        bool AddNew();
        bool Edit();
        bool Update();
        bool Move(int lRows);
    }

    [ComImport, Guid("2E71BC0A-C0CD-11D2-BC0E-00E029178D26"), InterfaceType(ComInterfaceType.InterfaceIsDual), TypeIdentifier]
    public interface AccountStatusData : IAccountStatusData
    {
    }

    [ComImport, Guid("79CFE843-F7A0-11D0-9715-0080489E4153"), InterfaceType(ComInterfaceType.InterfaceIsDual), TypeIdentifier]
    public interface TransactionPost : ITransactionPost
    {
    }

    public interface SplitData
    {
        Fields Fields { get; }
    }

    /// <summary>
    /// Stands for the Sage 50 Data Objects 230 engine, a COM server of the Sage 50 host program. No
    /// Sage 50 is installed here, so creating one fails as it does on any machine without SDO 230.
    /// </summary>
    public class SDOEngine
    {
        private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        public SDOEngine()
        {
            throw new COMException("Retrieving the COM class factory for SageDataObject230.SDOEngine failed: Class not registered (Sage 50 Data Objects 230 is not installed).", REGDB_E_CLASSNOTREG);
        }

        public Workspaces Workspaces { get; set; }
        public SDOError LastError { get; set; }
        public bool IsRegistered { get; set; }

        public bool Register(string SerialNumber, string Key, string Product, string Company, int Type)
        {
            return false;
        }
    }
}
