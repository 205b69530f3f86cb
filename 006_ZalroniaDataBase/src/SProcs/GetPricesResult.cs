using System;

namespace Zalronia.DataBase.SProcs
{
    public partial class GetPricesResult
    {
        public bool ProductDeleted { get; set; }
    }
}
