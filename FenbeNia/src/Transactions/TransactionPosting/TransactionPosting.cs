/*
 * These types form an XML-serializable model whose root element is DBData. It holds Column
 * descriptions and Conn entries, which pair DB1 and DB2 with a Join string. GroupedColumns is
 * computed from Columns on every read and is not stored.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;

namespace FenbeNia.Transactions.TransactionPosting
{
    [XmlRoot("DBData")]
    [XmlType("DBData")]
    public class DBData
    {
        public DBData()
        {
            // Both lists start empty, so GroupedColumns does not hit a null Columns unless a
            // caller assigns null.
            this.Columns = new List<Column>();
            this.Conns = new List<Conn>();            
        }

        public List<Column> Columns { get; set; }
        public List<Conn> Conns { get; set; }

        public List<GroupedColumn> GroupedColumns
        {
            get
            {                
                // GroupBy keeps first-seen key order: Columns with table names A, B, A give groups
                // A (two columns) and B. A null TableUIName forms its own group.
                return Columns.GroupBy(a => a.TableUIName).Select(a => new GroupedColumn { TableUIName = a.Key, Columns = a.ToList() }).ToList();
            }
        }
    }

    public class Column
    {
        public string Name { get; set; }
        public string DBName { get; set; }
        public string Table { get; set; }
        public string TableUIName { get; set; }
        public string TableCode { get; set; }
        public string Type { get; set; }
        public int Index { get; set; }
        public string Format { get; set; }
    }

    public class Conn
    {
        public string DB1 { get; set; }
        public string DB2 { get; set; }
        public string Join { get; set; }
        public int Index { get; set; }

    }

    public class GroupedColumn
    {
        public string TableUIName { get; set;  }
        public List<Column> Columns { get; set; }
    }    
}
