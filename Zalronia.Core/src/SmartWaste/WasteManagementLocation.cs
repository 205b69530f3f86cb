/*
 * On-site and off-site locations with string labels, valued 1 and 2; 0 matches no member.
 */
namespace Zalronia.Core.SmartWaste
{
    public enum WasteManagementLocation
    {
        [StringValue("On site")]
        OnSite = 1,
        [StringValue("Offsite")]
        OffSite = 2
    }
}
