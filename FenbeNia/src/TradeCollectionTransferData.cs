/*
 * Holds a source round id plus pending and completed collection ids; both arrays default to empty.
 */
namespace FenbeNia
{
    public class TradeCollectionTransferData
    {
        public int FromRoundId;
        public long[] PendingCollectionIds = new long[0];
        public long[] CompletedCollectionIds = new long[0];
    }
}
