using System.Collections.Generic;

namespace FenbeNia.Models.Modules.Trade.Suspensions
{
    /// <summary>
    /// What a bulk suspension run was asked to do: the filters that pick the contract items and
    /// the suspension to create for each. Stored serialised on the run tracker.
    /// </summary>
    public class SuspensionBulkCreateParams
    {
        public List<SuspensionBulkCreateFilter> Filters { get; set; }
        public SuspensionBulkCreateDetails SuspensionDetails { get; set; }

        public SuspensionBulkCreateParams()
        {
            Filters = new List<SuspensionBulkCreateFilter>();
            SuspensionDetails = new SuspensionBulkCreateDetails();
        }
    }

    /// <summary>
    /// One filter of a bulk suspension run: Type names what Values (a comma-separated list of
    /// codes) is matched against; Include false excludes the matches instead.
    /// </summary>
    public class SuspensionBulkCreateFilter
    {
        public string Type { get; set; }
        public string TypeDisplayName { get; set; }
        public string Values { get; set; }
        public bool Include { get; set; }
    }

    /// <summary>
    /// The suspension created for each target. SelectedSuspensionLevel is "account", "address",
    /// "contract" or "contract-item"; dates are short date strings.
    /// </summary>
    public class SuspensionBulkCreateDetails
    {
        public string SelectedSuspensionLevel { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string Reason { get; set; }
        public string Notes { get; set; }
        public bool DisableCollectionGeneration { get; set; }
        public bool InvoiceWhileSuspended { get; set; }
        public bool DeleteExistingCollections { get; set; }
    }

    /// <summary>
    /// One page of the contract items a bulk suspension run would cover; Count is the number of
    /// matches before paging.
    /// </summary>
    public class SuspensionBulkCreateDataVM
    {
        public int Count { get; set; }
        public SuspensionBulkCreateDataItemVM[] Data { get; set; }
    }

    public class SuspensionBulkCreateDataItemVM
    {
        public int? AccountId { get; set; }
        public string AccountNo { get; set; }
        public int? AddressId { get; set; }
        public string AddressName { get; set; }
        public int? TradeContractId { get; set; }
        public string TradeContractNo { get; set; }
        public int TradeContractItemId { get; set; }
        public string ProductCode { get; set; }
        public string WasteTypeCode { get; set; }
    }
}
