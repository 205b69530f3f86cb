/*
 * Looks up the id of a non-deleted invoice category by exact name, giving null for a null, empty
 * or unmatched name.
 */
namespace FenbeNia.Finance.Invoice
{
    using System.Linq;
    using System.Web;

    using Zalronia.DataBase;

    public class InvoiceCategoryHelper
    {

        public static int? GetInvoiceCategoryIdFromName(string name, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(name))
            {
                // When several live rows share the name, whichever the query returns first wins.
                var category = dc.InvoiceCategories.FirstOrDefault(a => a.Name == name && a.Deleted == false);
                if (category != null)
                {
                    return category.Id;
                }
                return null;
            }
            return null;
        }



    }
}
