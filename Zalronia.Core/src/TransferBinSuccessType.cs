/*
 * Lists bin transfer outcomes; CollectionMoved and CouldNotBeMoved are aliases of Yes and No.
 */
namespace Zalronia.Core
{
    public enum TransferBinSuccessType
    {
        Yes,
        No,
        NoBinExisted,
        NothingChanged,

        CollectionMoved = Yes,
        CouldNotBeMoved = No
    }
}
