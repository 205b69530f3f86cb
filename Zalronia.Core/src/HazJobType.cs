/*
 * Job kinds with StringValue labels; no member takes 4, so the numbers jump from Offshore (3) to
 * LabSmalls (5).
 */
namespace Zalronia.Core
{
    public enum HazJobType
    {
        [StringValue("Bulk")] Bulk = 0,
        [StringValue("Drums")] Drums = 1,
        [StringValue("Service")] Service = 2,
        [StringValue("Offshore")] Offshore = 3,
        [StringValue("Lab Smalls")] LabSmalls = 5,
    }
}
