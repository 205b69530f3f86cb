using System;
using Zalronia.Core.Invoice;

namespace Zalronia.Core.Finance
{
    /// <summary>
    /// Settings for posting invoices to a third-party finance system.
    /// </summary>
    public class ThirdPartyFinanceSettings
    {
        public DateTime? StartDate { get; set; }
        public Invoice3rdPartyPostMethod? Type { get; set; }
        public int? XmlPostingTemplateId { get; set; }
        public bool AllAccountsEnabled { get; set; }
        public string DefaultContractNo { get; set; }
    }
}
