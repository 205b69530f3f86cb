
namespace FenbeNia.Settings.Objects.Trade
{
    /// <summary>
    /// Trade disposals section of the trade settings.
    /// </summary>
    public class DisposalsObject
    {
    }
}
