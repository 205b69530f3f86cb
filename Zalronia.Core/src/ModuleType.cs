/*
 * Module kinds, from Skip (0) through HAZ (4).
 */
namespace Zalronia.Core
{
    public enum ModuleType
    {
        Skip = 0,
        Material = 1,
        Trade = 2,
        RMC = 3,
        HAZ = 4
    }
}
