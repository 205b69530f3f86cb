/*
 * Holds one loaded item as a plain data holder with no behaviour.
 */
namespace FenbeNia.Messaging.ZalroniaLive.Banksman
{
    public class LoadedItemData
    {
        public string LoadingItemGuid { get; set; }
        public decimal? LoadedQuantity { get; set; }
        public string Notes { get; set; }
        public string UnitOfMeasure { get; set; }
        public decimal? OrderedQuantity { get; set; }
        public int? ProductId { get; set; }
        public string ProductDescription { get; set; }
        public int? WeighbridgeItemId { get; set; }
        public int? MaterialItemId { get; set; }
        public int LoadedItemId { get; set; }
        public int? LoadingExceptionId { get; set; }
        public long LoadingItemId { get; set; }

        /// <summary>
        /// The empty constructor leaves every property at its default. Nullable fields read null,
        /// and the non-nullable LoadedItemId and LoadingItemId read zero rather than null when
        /// unset.
        /// </summary>
        public LoadedItemData()
        {
            
        }
    }
}
