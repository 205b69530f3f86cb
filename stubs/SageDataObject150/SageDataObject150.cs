// Stands for SageDataObject150, the COM type library of Sage 50's Data Objects (SDO) version
// 150 (a Windows host, not served; FenbeNia holds the other versions' interop types). The members are
// those the Sage50Version* classes call. No Sage 50 is installed here: creating an SDOEngine fails
// as it does on any machine without SDO 150, with COMException "Class not registered".
using System.Collections;
using System.Runtime.InteropServices;

namespace SageDataObject150
{
    public enum TransType
    {
        sdoSI = 1,
        sdoSC = 2,
        sdoSR = 3,
        sdoSA = 4,
        sdoSD = 5,
        sdoPI = 6,
        sdoPC = 7,
        sdoPP = 8,
        sdoPA = 9,
        sdoPD = 10,
        sdoBP = 11,
        sdoBR = 12,
        sdoCP = 13,
        sdoCR = 14,
        sdoJD = 15,
        sdoJC = 16
    }

    public enum OpenMode
    {
        sdoRead = 0,
        sdoWrite = 1,
        sdoReadWrite = 2
    }

    public interface Field
    {
        object Value { get; set; }
    }

    public interface Fields : IEnumerable
    {
        [System.Runtime.CompilerServices.IndexerName("Value")]
        Field this[object Index] { get; }
        Field Item(object Index);
        Field Item(ref object Index);
    }

    public interface SDOError
    {
        int Code { get; }
        string Text { get; }
    }

    public interface Workspaces
    {
        dynamic Add(string Name);
    }

    public interface WorkSpace
    {
        bool Connect(string Path = "", string Usr = "", string Psw = "", string Unique = "");
        dynamic CreateObject(string Name);
        void Disconnect();
    }

    public interface SalesRecord
    {
        Fields Fields { get; }
        int Count { get; }
        bool Find(bool Partial = false);
        bool AddNew();
        bool Edit();
        bool Update();
        bool Move(int lRows);
    }

    public interface PurchaseRecord
    {
        Fields Fields { get; }
        int Count { get; }
        bool Find(bool Partial = false);
        bool AddNew();
        bool Edit();
        bool Update();
        bool Move(int lRows);
    }

    public interface AccountStatusData
    {
        Fields Fields { get; }
        bool Open(OpenMode OpenMode);
        bool Read(int lRecNo);
        int Count();
    }

    public interface TransactionPost
    {
        dynamic Header { get; }
        dynamic Items { get; }
        bool Update();
    }

    public interface SplitData
    {
        Fields Fields { get; }
    }

    public class SDOEngine
    {
        private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        public SDOEngine()
        {
            throw new COMException("Retrieving the COM class factory for SageDataObject150.SDOEngine failed: Class not registered (Sage 50 Data Objects 150 is not installed).", REGDB_E_CLASSNOTREG);
        }

        /// <summary>
        /// Auto-properties left null and false in this stub, where Sage 50's engine fills them
        /// itself; here the constructor throws before any instance exists to read them.
        /// </summary>
        public Workspaces Workspaces { get; set; }
        public SDOError LastError { get; set; }
        public bool IsRegistered { get; set; }

        /// <summary>
        /// Returns false and ignores its arguments, where Sage 50's engine attempts the
        /// registration and reports whether it succeeded.
        /// </summary>
        public bool Register(string SerialNumber, string Key, string Product, string Company, int Type)
        {
            return false;
        }
    }
}
