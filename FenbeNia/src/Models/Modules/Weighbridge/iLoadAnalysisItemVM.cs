using Zalronia.Core;
using Zalronia.Core.Modules.Weighbridge;
using Zalronia.DataBase;

namespace FenbeNia.Models.Modules.Weighbridge
{
    /// <summary>
    /// One item of a load analysis as the weighbridge job item editor takes it: weights and
    /// prices as text, the ids of the product, unit, EWC code and container.
    /// </summary>
    public interface iLoadAnalysisItemVM
    {
        long WeighbridgeJobId { get; }

        /// <summary>
        /// Null for a new item; set to the saved item's id once it is added.
        /// </summary>
        long? WeighbridgeJobItemId { get; set; }

        int? ProductId { get; set; }

        int? EwcCodeId { get; set; }

        int? UnitId { get; set; }

        int? ContainerId { get; set; }

        decimal? Quantity { get; set; }

        OperationJobType OperationJobType { get; set; }

        string GrossWeight { get; set; }

        string TareWeight { get; set; }

        string NetWeight { get; set; }

        string PPU { get; }

        string PaymentNet { get; }

        WeightInputType InputTypeValue1 { get; }

        WeightInputType InputTypeValue2 { get; }

        Direction Direction { get; }

        bool HaulagePartLoadFromPrice { get; set; }

        bool GenerateWasteAnalysisTicket { get; set; }

        /// <summary>
        /// Fills what the item lacks before it is saved (the container from the default code).
        /// </summary>
        void Load(string defaultContainerCode, ZalroniaDataContext dc);
    }
}
