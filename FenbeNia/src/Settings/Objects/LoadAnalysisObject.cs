
namespace FenbeNia.Settings.Objects
{
    /// <summary>
    /// Load analysis section; AppConfig and its weighbridge settings each hold one.
    /// </summary>
    public class LoadAnalysisObject
    {
    }
}
