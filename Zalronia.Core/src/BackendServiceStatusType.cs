namespace Zalronia.Core
{
    /// <summary>
    /// Background service whose last run is kept in BackendServiceStatus; the member name is the
    /// row's key.
    /// </summary>
    public enum BackendServiceStatusType
    {
        Request,
        CreditControlStatus,
        Kheops
    }
}
