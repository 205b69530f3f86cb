/*
 * Status codes with explicit values 1 to 4; 0 names no status.
 */
namespace Zalronia.Core.Solderia
{
    public enum SolderiaStatusCode
    {
        AllocatedToDriver = 1,
        EnRoute = 2,
        WeightRequired = 3,
        ServiceComplete = 4,
    }
}
