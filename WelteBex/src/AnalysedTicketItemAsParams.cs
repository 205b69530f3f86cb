/*
 * Wraps a copy of an analysed ticket item so it can serve as a load analysis item. The constructor
 * copies product, unit, container and weight fields from a source item and adds a weighbridge job
 * id and an operation job type. The two Use methods then replace the weights and quantity with the
 * values from a breakdown. The second of them also builds customer link data. The
 * iLoadAnalysisItemVM members map unit and container ids onto the item's own fields and expose
 * weights as text. Load must run before ContainerId can return a default container looked up by
 * code.
 */
using System;
using FenbeNia.Messaging;
using FenbeNia.Models.Modules.Weighbridge;
using Zalronia.Core;
using Zalronia.DataBase;
using FenbeNia;
using FenbeNia.Modules.Weighbridge.LoadAnalysis;

namespace Zalronia.MobileMessageServer
{
    public class AnalysedTicketItemAsParams : AnalysedTicketItem, iLoadAnalysisItemVM
    {
        public OperationJobType OperationJobType { get; set; }
        /// <summary>
        /// Set only by Load. When it has a value, the ContainerId getter returns it instead of
        /// ContainerProductId.
        /// </summary>
        int? _AssignedContainerId = null;


        /// <summary>
        /// Only the fields assigned here are taken from the source item. A null source throws
        /// NullReferenceException on the first line.
        /// </summary>
        public AnalysedTicketItemAsParams(long aWeighbridgeJobId, OperationJobType theOperationJobType, AnalysedTicketItem AnAnalysedTicketItem)
        {
            this.WasteToAnalyseTicketItemGuid = AnAnalysedTicketItem.WasteToAnalyseTicketItemGuid;

            this.ProductId = AnAnalysedTicketItem.ProductId;
            this.ContainerProductId = AnAnalysedTicketItem.ContainerProductId;
            this.UnitOfSaleId = AnAnalysedTicketItem.UnitOfSaleId;
            this.ProductDescription = AnAnalysedTicketItem.ProductDescription;
            this.ContainerProductDescription = AnAnalysedTicketItem.ContainerProductDescription;
            this.UnitOfSaleDescription = AnAnalysedTicketItem.UnitOfSaleDescription;
            this.Quantity = AnAnalysedTicketItem.Quantity;

            this.GrossWeight = AnAnalysedTicketItem.GrossWeight;
            this.TareWeight = AnAnalysedTicketItem.TareWeight;
            this.NetWeight = AnAnalysedTicketItem.NetWeight;

            this.WeighbridgeJobId = aWeighbridgeJobId;
            this.OperationJobType = theOperationJobType;
        }

        //output of the message must match the analysis message as closely as possible
        public iLoadAnalysisItemVM UseAnalysedTicketItemBreakdown1_ToSetWeighbridgeJobItemData(AnalysedTicketItemBreakdown thisAnalysedTicketItemBreakdown, ZalroniaDataContext dc)
        {
            // The weights are replaced outright, so a null weight on the breakdown clears the
            // copied weight.
            GrossWeight = thisAnalysedTicketItemBreakdown.GrossWeight;
            NetWeight = thisAnalysedTicketItemBreakdown.NetWeight;
            if (thisAnalysedTicketItemBreakdown.Quantity.HasValue)
            {
                // The quantity is formatted to text and parsed back through ParseHelper, so the
                // stored value is whatever that helper gives for the formatted number.
                Quantity = ParseHelper.TryParseDecimal(thisAnalysedTicketItemBreakdown.Quantity.Value.ToString());
            }
            else
            {
                // A breakdown without a quantity clears the quantity copied in the constructor
                // rather than keeping it.
                Quantity = null;
            }
            TareWeight = thisAnalysedTicketItemBreakdown.TareWeight;
            // Returns the same instance, so the caller reads the updated weights through the
            // interface's string properties.
            return this;
        }

        /// <summary>
        /// Builds the link data and also overwrites the weights and quantity, the same way the
        /// first Use method does. The address number is resolved from the breakdown's AddressId.
        /// The id is the job id given at construction, and the id string is the item id passed in
        /// here.
        /// </summary>
        public LoadAnalysisJobHelper.CustomerLinkData UseAnalysedTicketItemBreakdown2_ToSetCustomerLinkData(AnalysedTicketItemBreakdown thisAnalysedTicketItemBreakdown, long weighbridgeJobItemId, ZalroniaDataContext dc)
        {
            var returnVal = new LoadAnalysisJobHelper.CustomerLinkData();
            returnVal.addressno = AddressHelper.GetAddressNoFromAddressId(thisAnalysedTicketItemBreakdown.AddressId, dc);
            returnVal.id = WeighbridgeJobId;
            returnVal.idstring = weighbridgeJobItemId.ToString();

            // This block repeats the weight update of the first Use method, so the two have to be
            // changed together.
            GrossWeight = thisAnalysedTicketItemBreakdown.GrossWeight;
            NetWeight = thisAnalysedTicketItemBreakdown.NetWeight;
            if (thisAnalysedTicketItemBreakdown.Quantity.HasValue)
            {
                Quantity = ParseHelper.TryParseDecimal(thisAnalysedTicketItemBreakdown.Quantity.Value.ToString());
            }
            else
            {
                Quantity = null;
            }
            TareWeight = thisAnalysedTicketItemBreakdown.TareWeight;

            return returnVal;
        }

        #region Interface Implementation

        public iLoadAnalysisItemVM iLoadAnalysisItemVM
        {
            get { return this; }
        }

        long iLoadAnalysisItemVM.WeighbridgeJobId
        {
            get
            {
                return WeighbridgeJobId;
            }
        }

        long? iLoadAnalysisItemVM.WeighbridgeJobItemId { get; set; }

        int? iLoadAnalysisItemVM.ProductId
        {
            get
            {
                return ProductId;
            }
            set
            {
                ProductId = value;
            }
        }

        /// <summary>
        /// Explicit auto-properties such as this one have their own storage and are reachable only
        /// through the interface.
        /// </summary>
        int? iLoadAnalysisItemVM.EwcCodeId { get; set; }

        /// <summary>
        /// The interface's UnitId reads and writes UnitOfSaleId.
        /// </summary>
        int? iLoadAnalysisItemVM.UnitId
        {
            get
            {
                return UnitOfSaleId;
            }
            set
            {
                UnitOfSaleId = value;
            }
        }

        /// <summary>
        /// Takes ContainerProductId when it has a value. Otherwise it looks up a product id from
        /// the default container code. A blank code leaves the assigned id unchanged, which is null
        /// on a fresh instance.
        /// </summary>
        void iLoadAnalysisItemVM.Load(string defaultContainerCode, ZalroniaDataContext dc)
        {
            if (ContainerProductId.HasValue)
            {
                _AssignedContainerId = ContainerProductId;
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(defaultContainerCode))
                {
                    _AssignedContainerId = ProductHelper.GetProductIdFromCode(defaultContainerCode, dc);
                }
            }
        }

        /// <summary>
        /// The getter prefers the id assigned by Load. The setter writes only ContainerProductId.
        /// For example, after Load assigns 5, setting ContainerId to 7 still reads back 5.
        /// </summary>
        int? iLoadAnalysisItemVM.ContainerId
        {
            get
            {
                if (_AssignedContainerId.HasValue)
                {
                    return _AssignedContainerId;
                }

                return ContainerProductId;
            }
            set
            {
                ContainerProductId = value;
            }
        }

        decimal? iLoadAnalysisItemVM.Quantity
        {
            get { return Quantity; }
            set { Quantity = value; }
        }

        /// <summary>
        /// This has its own backing storage, separate from the public OperationJobType, so it does
        /// not return the value set in the constructor.
        /// </summary>
        Core.OperationJobType iLoadAnalysisItemVM.OperationJobType { get; set; }

        string iLoadAnalysisItemVM.GrossWeight
        {
            get
            {
                // A null weight is shown as an empty string.
                return GrossWeight.HasValue ? GrossWeight.ToString() : "";
            }
            set
            {
                // Blank or whitespace text clears the weight. Other text goes through
                // Convert.ToInt32, so "12.5" or non-numeric text throws FormatException and values
                // beyond the int range throw OverflowException.
                if(string.IsNullOrWhiteSpace(value))
                    GrossWeight = null;
                else
                    GrossWeight = Convert.ToInt32(value);
            }
        }

        string iLoadAnalysisItemVM.TareWeight
        {
            get
            {
                return TareWeight.HasValue ? TareWeight.ToString() : "";
            }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                    TareWeight = null;
                else
                    TareWeight = Convert.ToInt32(value);
            }
        }

        string iLoadAnalysisItemVM.NetWeight
        {
            get
            {
                return NetWeight.HasValue ? NetWeight.ToString() : "";
            }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                    NetWeight = null;
                else
                    NetWeight = Convert.ToInt32(value);
            }
        }

        /// <summary>
        /// Price per unit and net payment are always empty for this item.
        /// </summary>
        string iLoadAnalysisItemVM.PPU { get { return ""; } }
        string iLoadAnalysisItemVM.PaymentNet { get { return ""; } }

        /// <summary>
        /// Both weight inputs are always reported as Manual, and the direction below as In.
        /// </summary>
        Core.Modules.Weighbridge.WeightInputType iLoadAnalysisItemVM.InputTypeValue1 { get { return Core.Modules.Weighbridge.WeightInputType.Manual; } }
        Core.Modules.Weighbridge.WeightInputType iLoadAnalysisItemVM.InputTypeValue2 { get { return Core.Modules.Weighbridge.WeightInputType.Manual; } }

        Core.Modules.Weighbridge.Direction iLoadAnalysisItemVM.Direction { get { return Core.Modules.Weighbridge.Direction.In; } }

        /// <summary>
        /// These flags are stored only through the interface and are not read anywhere else in this
        /// class.
        /// </summary>
        bool iLoadAnalysisItemVM.HaulagePartLoadFromPrice { get; set; }
        bool iLoadAnalysisItemVM.GenerateWasteAnalysisTicket { get; set; }

        #endregion //Interface Implementation
    }
}
