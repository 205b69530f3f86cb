/*
 * Duty-of-care kinds; Trade and Site are aliases that share the values of Contract (0) and Address
 * (2).
 */
namespace Zalronia.Core
{
    public enum DutyOfCareType
    {
        Contract = 0,
        Skip = 1,
        Address = 2,
        ContractGeneratedCharge = 3,
        SiteHazardChargeRecurring = 4,
        Trade = Contract,
        Site = Address,
    }
}
