/*
 * Carries a sort expression, a paging start index and row limit, and a list of outlet ids with a
 * flag.
 */
using System.Collections.Generic;


namespace Zalronia.Core
{
    public class GridParams
    {
        public string SortExpression { get; set; }
        public int StartIndex { get; set; }
        public int MaxRows { get; set; }
        public bool HasUserOutlets { get; set; }
        public List<int> UserOutlets{get;set;}
    }
}
