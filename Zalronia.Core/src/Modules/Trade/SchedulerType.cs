/*
 * Scheduler kinds, valued 0 (All) to 6 (UpdatedAddress) by position.
 */
namespace Zalronia.Core.Modules.Trade
{
    public enum SchedulerType
    {
        All,
        Contract,
        UpdatedContract,
        ActionEvent,
        TempRoundHasData,
        UnscheduledCollections,
        UpdatedAddress
    }
}
