
namespace FenbeNia.Settings.Objects
{
    /// <summary>
    /// Jobs section of the settings; the job flags themselves sit on AppConfig
    /// (PostingRunInProgress, AccountingSyncInProgress).
    /// </summary>
    public class JobsObject
    {
    }
}
