/*
 * Waste management routes numbered 1 to 5, each with a short label and a longer description held
 * in attributes; 0 matches no member.
 */
namespace Zalronia.Core.SmartWaste
{
    public enum WasteManagementRoute
    {
        [StringValue("Reuse"), DescriptionStringValue("Product resused for the same purpose")]
        Reuse = 1,
        [StringValue("Direct recycle"), DescriptionStringValue("Product is 100% recycled (does not allow for energy recovery")]
        DirectRecycle = 2,
        /// <summary>
        /// Unlike DirectRecycle and EnergyRecovery, whose descriptions state a 100% figure,
        /// Recovery's description says it uses recycle and energy recovery rates.
        /// </summary>
        [StringValue("Recovery"), DescriptionStringValue("Product is recycled and/or energy recovered. This will use recycle/energy recovery rates")]
        Recovery = 3,
        [StringValue("Landfilled/Disposal"), DescriptionStringValue("Product is landfilled (anything other than recovery)")]
        LandfilledOrDisposal = 4,
        [StringValue("Energy Recovery"), DescriptionStringValue("Product is 100% energy recovered")]
        EnergyRecovery = 5
    }
}
