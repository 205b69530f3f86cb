/*
 * Holds one row as five plain auto-properties; three of them, contractItemId, firstDate and name,
 * are spelled in lower camel case.
 */
using System;

namespace Zalronia.DataBase.SProcs
{
    public partial class GetTradeFirstCollectionsResult
    {
        public string Code { get; set; }
        public string Type { get; set; }
        public System.Nullable<int> contractItemId { get; set; }
        public System.Nullable<System.DateTime> firstDate { get; set; }
        public string name { get; set; }
    }
}
