/*
 * Loads the case categories that are not deleted, sorted by their Order value, as selectable items
 * whose Selected flag starts false.
 */
using Zalronia.DataBase;
using System.Linq;
using System.Collections.Generic;

namespace FenbeNia.CRM.Cases
{
    public class CaseCategoryHelper
    {
        public class SelectedCategoryType
        {
            public int CategoryId { get; set; }
            public string Name { get; set; }
            public bool Selected { get; set; }
        }
        public static List<SelectedCategoryType> GetCategories(ZalroniaDataContext dc)
        {

            // Name is filled from the category's Code column, so callers show the code.
            return dc.CaseCategories.Where(a => a.Deleted == false).OrderBy(a => a.Order).Select(a => new SelectedCategoryType
            {
                CategoryId = a.Id,
                Name = a.Code
            }).ToList();
        }
    }
}
