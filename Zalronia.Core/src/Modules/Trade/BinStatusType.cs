/*
 * Bin states Active 0, Broken 1 and Deleted 2, so a default value reads as Active.
 */
namespace Zalronia.Core.Modules.Trade
{
    public enum BinStatusType
    {
        Active,
        Broken,
        Deleted
    }
}
