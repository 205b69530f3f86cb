namespace FenbeNia
{
    public partial class WeighbridgeHelper
    {
    }
}
