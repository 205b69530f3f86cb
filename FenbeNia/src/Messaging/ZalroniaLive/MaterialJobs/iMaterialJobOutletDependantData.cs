/*
 * Defines the job data that a material job carries: ticket and job identity, the vehicle, both
 * ends of the journey, and per-end rules for signatures, screens and weighing. Every member is a
 * read-write property, so an implementer both fills and exposes each value. Loading and unloading
 * members come as parallel groups, one for each end of the journey.
 */
namespace FenbeNia.Messaging.ZalroniaLive.MaterialJobs
{
    public interface iMaterialJobOutletDependantData
    {
        /// <summary>
        /// Both ids are nullable, so an implementer may hold the record with neither set.
        /// </summary>
        long? MaterialJobId { get; set; }
        long? TransactionId { get; set; }
        string TicketNumber { get; set; }
        System.DateTime? MaterialJobLastModified { get; set; }
        string MaterialJobLastModifiedBy { get; set; }
        /// <summary>
        /// TicketDate is a non-nullable DateTime, so it always has a value, unlike the
        /// last-modified time above.
        /// </summary>
        System.DateTime TicketDate { get; set; }
        string OutletCode { get; set; }
        string OutletName { get; set; }
        string ActivityCode { get; set; }
        /// <summary>
        /// Direction of the journey as one flag: true for outbound, false otherwise.
        /// </summary>
        bool JourneyIsOutbound { get; set; }
        bool IsMerchant { get; set; }
        /// <summary>
        /// VehicleId is a plain int and always has a value, while the tare weight and its timestamp
        /// below are nullable and may be missing independently.
        /// </summary>
        int VehicleId { get; set; }
        string VehicleRegistration { get; set; }
        string VehicleTypeCode { get; set; }
        string VehicleTypeDescription { get; set; }
        int? VehicleTareWeight { get; set; }
        System.DateTime? VehicleTareWeightDateTime { get; set; }
        /// <summary>
        /// Loading-end address group; its id and coordinates are nullable value types, and the text
        /// fields are strings that may also be null.
        /// </summary>
        int? LoadingAddressId { get; set; }
        string LoadingAddressCode { get; set; }
        string LoadingAddressName { get; set; }
        /// <summary>
        /// Coordinates are decimal rather than double, so stored values keep their exact decimal
        /// digits.
        /// </summary>
        decimal? LoadingAddressLatitude { get; set; }
        decimal? LoadingAddressLongitude { get; set; }
        string LoadingAddress1 { get; set; }
        string LoadingAddress2 { get; set; }
        string LoadingAddress3 { get; set; }
        string LoadingAddress4 { get; set; }
        string LoadingAddressTown { get; set; }
        string LoadingAddressPostCode { get; set; }
        string LoadingAddressTelephone { get; set; }
        string LoadingAddressContactName { get; set; }
        /// <summary>
        /// Loading-stop behaviour flags; the matching unloading-stop flags follow the unloading
        /// address group.
        /// </summary>
        bool OnLoadingRequireDriverSignature { get; set; }
        bool OnLoadingRequiredSiteSignature { get; set; }
        bool HideProductAndWeightsScreenOnLoading { get; set; }
        string MaterialOrderAddressExternalReference1 { get; set; }
        string MaterialOrderAddressExternalReference2 { get; set; }
        string MaterialOrderAddressExternalReference3 { get; set; }
        string MaterialOrderAddressExternalReference4 { get; set; }
        /// <summary>
        /// Unloading-end address group with the same nullable id and coordinates as the loading
        /// group.
        /// </summary>
        int? UnloadingAddressId { get; set; }
        string UnloadingAddressCode { get; set; }
        string UnloadingAddressName { get; set; }
        decimal? UnloadingAddressLatitude { get; set; }
        decimal? UnloadingAddressLongitude { get; set; }
        string UnloadingAddress1 { get; set; }
        string UnloadingAddress2 { get; set; }
        string UnloadingAddress3 { get; set; }
        string UnloadingAddress4 { get; set; }
        string UnloadingAddressPostCode { get; set; }
        string UnloadingAddressTelephone { get; set; }
        string UnloadingAddressContactName { get; set; }
        bool OnUnloadingRequireDriverSignature { get; set; }
	    bool OnUnLoadingRequiredSiteSignature { get; set; }
        bool HideProductAndWeightsScreenOnUnLoading { get; set; }
        /// <summary>
        /// Weighbridge and weigh flags are set separately for each end of the journey.
        /// </summary>
        bool WeighbridgeOnLoading { get; set; }
        bool WeighbridgeOnUnloading { get; set; }
        bool WeighOnLoading { get; set; }
        bool WeighOnUnloading { get; set; }
    }
}
