using System;

namespace Zalronia.DataBase.SProcs
{
    /// <summary>
    /// One row of the material order search (spSearchMaterialOrders): the order, its account and
    /// delivery address, outlet, product and job counts.
    /// </summary>
    public class spSearchMaterialOrders
    {
        public System.Nullable<long> Id { get; set; }
        public string OrderNo { get; set; }
        public string AddressNo { get; set; }
        public string AccountNo { get; set; }
        public string AccountName { get; set; }
        public string DeliveryName { get; set; }
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string Line3 { get; set; }
        public string Town { get; set; }
        public string PostCode { get; set; }
        public string Outlet { get; set; }
        public System.Nullable<System.DateTime> Created { get; set; }
        public System.Nullable<int> JobCount { get; set; }
        public System.Nullable<int> JobCountComplete { get; set; }
        public string CompanyCode { get; set; }
        public string Product { get; set; }
    }
}
