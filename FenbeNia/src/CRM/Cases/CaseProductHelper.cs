/*
 * Loads the products that are not deleted and whose activity code is not C, sorted by product
 * Code, as selectable items.
 */
using Zalronia.DataBase;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace FenbeNia.CRM.Cases
{
    public class CaseProductHelper
    {
        public class SelectedProduct
        {
            public int Id { get; set; }
            public string Code { get; set; }
            public bool Selected { get; set; }
        }
        public static List<SelectedProduct> GetProducts(ZalroniaDataContext dc)
        {
         
            // Products with no activity code are kept, because the conditional yields true when
            // ActivityCode is null and compares the code only when one exists.
            return dc.Products.Where(a => a.Deleted == false && (a.ActivityCode==null?true:a.ActivityCode.Code!="C")).OrderBy(a => a.Code).Select(a => new SelectedProduct
            {
                Id = a.Id,
                Code = a.Code
            }).ToList();
        }
    }
}
