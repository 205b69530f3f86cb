namespace Zalronia.Core
{
    /// <summary>
    /// Where a weighbridge ticket's waste carrier registration was taken from: the vehicle, the
    /// haulier (supplier) or the account. Haulier and Account name the same sources as Suppliers
    /// and Accounts.
    /// </summary>
    public enum CarrierIdFrom
    {
        NotFilled = -1,
        Unknown = 0,
        Vehicles = 1,
        Suppliers = 2,
        Accounts = 3,

        Haulier = Suppliers,
        Account = Accounts
    }
}
