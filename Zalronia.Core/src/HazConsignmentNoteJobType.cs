/*
 * Consignment note job kinds; LoadAndHaul shares Material's value, 1.
 */
namespace Zalronia.Core
{
    public enum HazConsignmentNoteJobType
    {
        Skip = 0,
        Material = 1,
        Collection = 2,
        LoadAndHaul = Material
    }
}
