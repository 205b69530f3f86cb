/*
 * Looks up one UN number record by id, ignoring rows flagged Deleted, and copies its code,
 * description, three ADR labels, packing group and shipping name into a flat UnDetails object.
 */
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Modules.Haz
{
    public class HazUnNumberHelper
    {
        /// <summary>
        /// Always returns a UnDetails instance. When no live row has the id, the instance keeps its
        /// defaults: Id is 0 and the strings are null. The anonymous projection limits the query to
        /// the listed columns.
        /// </summary>
        public static UnDetails GetUnDetails(int id, ZalroniaDataContext dc)
        {
            var result = new UnDetails();
            var item = dc.UNNumbers.Where(a => !a.Deleted && a.Id == id).Select(a => new
            {
                Id = a.Id,
                Code = a.Code,
                Description = a.Description,
                Label1 = a.ADR_Label1,
                Label2 = a.ADR_Label2,
                Label3 = a.ADR_Label3,
                PackingGroup = a.Packing_group,
                SN = a.SHIPPINGNAME
            }).FirstOrDefault();
            if (item != null)
            {
                result.Id = item.Id;
                result.Code = item.Code;
                result.Description = item.Description;
                // The three ADR label columns are exposed as ImageCode1 to ImageCode3, in the same
                // order.
                result.ImageCode1 = item.Label1;
                result.ImageCode2 = item.Label2;
                result.ImageCode3 = item.Label3;
                result.PackingGroup = item.PackingGroup;
                result.ShippingName = item.SN;
            }
            return result;
        }

        public class UnDetails
        {
            public int Id { get; set; }
            public string Code { get; set; }
            public string Description { get; set; }
            public string ImageCode1 { get; set; }
            public string ImageCode2 { get; set; }
            public string ImageCode3 { get; set; }
            public string PackingGroup { get; set; }
            public string ShippingName { get; set; }
        }
    }
}
