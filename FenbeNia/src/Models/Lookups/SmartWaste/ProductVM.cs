/*
 * A view-model for a product mapped to SmartWaste. Its PopSearch properties give the search type,
 * sub-type and prompt text, chosen from the IsContainer and IsWasteType flags.
 */
using System.Collections.Generic;

namespace FenbeNia.Models.Lookups.SmartWaste
{
    public class ProductVM
    {
        public int Id { get; set; }
        public string SmartWasteId { get; set; }
        public string SmartWasteDescription { get; set; }
        public string SmartWasteVolume { get; set; }
        public string SmartWasteEWCCode { get; set; }
        public bool IsContainer { get; set; }
        public bool IsWasteType { get; set; }
        public List<string> CodeList { get; set; }
        public bool CodeListNeedsSave { get; set; }

        public string PopSearchType
        {
            get
            {
                return "product";
            }
        }

        public string PopSearchSubType
        {
            get
            {
                // IsContainer is checked first, so a product with both flags set is treated as a
                // container. With neither flag set, the sub-type is an empty string.
                return this.IsContainer ? "smartwaste_skipproduct" : this.IsWasteType  ? "smartwaste_materialproduct" : "";
            }
        }

        public string PopSearchText
        {
            get
            {
                // The prompt follows the same order as the sub-type. For example, IsContainer
                // false and IsWasteType true gives "Choose Waste Type".
                return this.IsContainer ? "Choose Container" : this.IsWasteType ? "Choose Waste Type" : "Choose Product";
            }
        }
    }

}
