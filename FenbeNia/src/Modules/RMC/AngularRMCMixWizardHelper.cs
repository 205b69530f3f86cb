using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Modules.RMC
{
    /// <summary>
    /// Product search for the RMC mix wizard: lists the mix products made under a parent product.
    /// </summary>
    public class AngularRMCMixWizardHelper
    {
        public class SearchParamaters
        {
            public int? ParentProductId { get; set; }
        }

        public class SearchResults
        {
            public int Id { get; set; }
            public string Code { get; set; }
            public string Description { get; set; }
        }

        /// <summary>
        /// Products whose mix has the given parent product, by code. With includeCodeInSearch the
        /// code is shown before the description.
        /// </summary>
        public static List<SearchResults> Search(SearchParamaters param, bool includeCodeInSearch, ZalroniaDataContext dc)
        {
            var products = dc.Products.Where(p => p.Deleted == false && p.RMCProductId != null && p.RMCProduct.ParentProductId == param.ParentProductId)
                .OrderBy(p => p.Code).ToList();

            return products.Select(p => new SearchResults
            {
                Id = p.Id,
                Code = p.Code,
                Description = includeCodeInSearch ? p.Code + " - " + p.Description : p.Description
            }).ToList();
        }
    }
}
